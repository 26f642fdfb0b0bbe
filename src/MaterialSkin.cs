/*
 * A block-material skin: SkinManager builds the dark block material from a copy of its material.
 */
using UnityEngine;

public class MaterialSkin : Skin
{
    public Material material;

    public override SkinType GetSkinType()
    {
        return SkinType.MATERIAL;
    }
}
