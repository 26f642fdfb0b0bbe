using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The game scene's prefabs (assets: Host.NewPrefab): BlockManager's blocks, the relic bar's entry, particle effects.
public static partial class GameScene
{
    static GameObject NormalBlockPrefab()
    {
        NormalBlock block = GameData.BlockPrefab<NormalBlock>("Normal Block");
        return block.gameObject;
    }

    // Purple blocks give their reward as soon as they land (autoActivate: UpgradeBlock.ActivateBlock).
    static GameObject PurpleBlockPrefab<T>(string name) where T : PurpleBlock
    {
        T block = GameData.BlockPrefab<T>(name);
        block.autoActivate = true;
        if (block is EnergyBlock energyBlock) energyBlock.scaleCurve = Curve(0f, 0f, 0.5f, 1.2f, 1f, 1f);
        return block.gameObject;
    }

    static ParticleController ParticlePrefab(string name)
    {
        GameObject prefab = Host.NewPrefab(name);
        return prefab.AddComponent<ParticleController>();
    }

    // One relic in the relic bar: its icon (tooltip: name and description) and its status text.
    static GameObject RelicEntryPrefab()
    {
        GameObject prefab = Host.NewPrefab("Relic Entry");
        prefab.AddComponent<RectTransform>();
        RelicEntry entry = prefab.AddComponent<RelicEntry>();
        Tip(prefab);
        entry.animationHolder = Rect("Relic Animation Holder", prefab.transform);
        entry.icon = UI.Image("Relic Icon", entry.animationHolder.transform);
        entry.statusText = UI.Text("Relic Status Text", prefab.transform, "");
        entry.statusText.gameObject.AddComponent<CanvasGroup>();
        entry.triggerColor = new Color(1f, 0.85f, 0.3f);
        entry.darkColor = new Color(0.35f, 0.35f, 0.45f);
        return prefab;
    }
}
