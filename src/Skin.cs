/*
 * Base skin component holding display data. Subclasses override GetSkinType, which reports ERROR
 * here.
 */
using UnityEngine;

public class Skin : MonoBehaviour
{
    public string skinName;

    public Sprite icon;

    public string source;
    public bool useDarkColor;

    public virtual SkinType GetSkinType()
    {
        return SkinType.ERROR;
    }
}
