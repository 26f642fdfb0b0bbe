/*
 * Builds two game-scene prefabs: purple blocks taken from GameData are set to activate on their
 * own, with a scale curve only for energy blocks, and relic entries are put together under a fresh
 * Host.NewPrefab object.
 */
using UnityEngine;

// The game scene's prefabs (assets: Host.NewPrefab).
public static partial class GameScene
{
    // Purple blocks give their reward as soon as they land.
    static GameObject PurpleBlockPrefab<T>(string name) where T : PurpleBlock
    {
        T block = GameData.BlockPrefab<T>(name);
        block.autoActivate = true;
        // Only EnergyBlock gets this curve; other purple block types keep what
        // GameData.BlockPrefab returned.
        if (block is EnergyBlock energyBlock) energyBlock.scaleCurve = Curve(0f, 0f, 0.5f, 1.2f, 1f, 1f);
        return block.gameObject;
    }

    static GameObject RelicEntryPrefab()
    {
        GameObject prefab = Host.NewPrefab("Relic Entry");
        prefab.AddComponent<RectTransform>();
        RelicEntry entry = prefab.AddComponent<RelicEntry>();
        // Tip adds only a TooltipTrigger with a wrap limit of 60.
        Tip(prefab);
        entry.animationHolder = UI.Rect("Relic Animation Holder", prefab.transform);
        // The icon hangs under the animation holder so anything that moves or scales the holder
        // carries the icon with it; the status text sits beside the holder under the prefab root.
        entry.icon = UI.Image("Relic Icon", entry.animationHolder.transform);
        entry.statusText = UI.GroupText("Relic Status Text", prefab.transform);
        entry.triggerColor = new Color(1f, 0.85f, 0.3f);
        entry.darkColor = new Color(0.35f, 0.35f, 0.45f);
        return prefab;
    }
}
