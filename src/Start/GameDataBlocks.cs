/*
 * Builds the visible and clickable parts of a block under its GameObject and stores each one in
 * the matching Block field. BlockPrefab makes a new prefab object and MonumentBlock places a block
 * under a monument at a local position, and both then run AddBlockParts. Every block gets a
 * collider, a model, a ground piece and an icon. The tooltip, value text or outline is added only
 * for the block types checked below.
 */
using TMPro;
using UnityEngine;

// The parts of a block object, shared by the monuments' blocks (here) and BlockManager's block prefabs (GameScene).
public static partial class GameData
{
    // Gives a Block object its parts and sets the Block's fields to them.
    public static void AddBlockParts(Block block)
    {
        GameObject go = block.gameObject;
        go.AddComponent<BoxCollider>();

        GameObject model = UI.Obj("Model", go.transform);
        model.transform.localPosition = new Vector3(0f, 0.234f, 0f);
        model.AddComponent<MeshRenderer>().material = UI.Material("Block");
        block.model = model;

        GameObject ground = UI.Obj("Ground", go.transform);
        ground.AddComponent<MeshRenderer>().material = UI.Material("Ground");
        block.groundModel = ground;

        // The icon is a child of the model, not of the block root, so its 0.51 height is measured
        // from the model's own 0.234 offset and it moves with the model.
        GameObject icon = UI.Obj("Icon", model.transform);
        icon.transform.localPosition = new Vector3(0f, 0.51f, 0f);
        icon.transform.localScale = Vector3.one * 0.2f;
        icon.AddComponent<MeshRenderer>().material = UI.Material("Icon");
        block.iconPlane = icon;

        // Every block type except NormalBlock gets a tooltip child. Only SplitBlock gets header
        // and content text; every other type gets empty strings.
        if (!(block is NormalBlock))
        {
            GameObject tooltip = UI.Obj("Tooltip", go.transform);
            TooltipTrigger trigger = tooltip.AddComponent<TooltipTrigger>();
            trigger.header = block is SplitBlock ? "Path" : "";
            trigger.content = block is SplitBlock ? "Leads to the monument shown on this block." : "";
            tooltip.AddComponent<BoxCollider>();
        }

        // NormalBlock and PurpleBlock get a value label and YellowBlock gets an outline. Any other
        // block type gets neither.
        if (block is NormalBlock normalBlock)
        {
            normalBlock.valueText = ValueText(model.transform);
        }
        else if (block is PurpleBlock purpleBlock)
        {
            purpleBlock.valueText = ValueText(model.transform);
        }
        else if (block is YellowBlock yellowBlock)
        {
            GameObject outline = UI.Obj("Outline", go.transform);
            outline.AddComponent<MeshRenderer>().material = UI.Material("Outline");
            yellowBlock.outline = outline;
        }
    }

    static TextMeshPro ValueText(Transform parent)
    {
        TextMeshPro text = UI.Add<TextMeshPro>("Value", parent);
        // The label is placed at 0.52 on the model, just above the icon plane at 0.51, so the text
        // draws over the icon.
        text.transform.localPosition = new Vector3(0f, 0.52f, 0f);
        return text;
    }

    public static T BlockPrefab<T>(string name) where T : Block
    {
        GameObject prefab = Host.NewPrefab(name);
        T block = prefab.AddComponent<T>();
        AddBlockParts(block);
        return block;
    }

    static T MonumentBlock<T>(string name, Transform parent, Vector3 localPosition) where T : Block
    {
        T block = UI.Add<T>(name, parent);
        block.transform.localPosition = localPosition;
        AddBlockParts(block);
        return block;
    }
}
