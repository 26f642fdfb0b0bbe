/*
 * Gives TextMeshPro text the same stencil cutout as CutoutMaskUI, keeping its own cached base and
 * cutout materials.
 */
using TMPro;
using UnityEngine;

public class CutoutMaskUIText : TextMeshProUGUI
{
    private Material baseMaterial;
    private Material cutoutMaterial;

    public override Material materialForRendering
    {
        get
        {
            return CutoutMaskUI.GetCutoutMaterial(base.materialForRendering, ref baseMaterial, ref cutoutMaterial);
        }
    }
}
