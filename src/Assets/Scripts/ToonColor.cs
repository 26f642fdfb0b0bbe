using UnityEngine;

// The colour of a toon material (its "_BaseColor"), kept by UpgradeMonument (lightColor, darkColor).
[System.Serializable]
public class ToonColor
{
    public Color baseColor = Color.white;

    public ToonColor()
    {
    }

    public ToonColor(Material material)
    {
        baseColor = material.GetColor("_BaseColor");
    }

    public static void Set(ToonColor toonColor, Material material)
    {
        material.SetColor("_BaseColor", toonColor.baseColor);
    }
}
