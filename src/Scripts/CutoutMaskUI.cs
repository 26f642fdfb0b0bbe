/*
 * Image that draws with a copy of its material whose stencil test is NotEqual, so it renders where
 * a mask's stencil does not match and cuts the masked shape out.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutoutMaskUI : Image
{
    private Material baseMaterial;
    private Material cutoutMaterial;

    public override Material materialForRendering
    {
        get
        {
            return GetCutoutMaterial(base.materialForRendering, ref baseMaterial, ref cutoutMaterial);
        }
    }

    public static Material GetCutoutMaterial(Material materialForRendering, ref Material baseMaterial, ref Material cutoutMaterial)
    {
        // The copy is rebuilt only when none exists or the base material has changed, and the old
        // copy is destroyed first.
        if (cutoutMaterial == null || baseMaterial != materialForRendering)
        {
            if (cutoutMaterial != null) Destroy(cutoutMaterial);
            baseMaterial = materialForRendering;
            cutoutMaterial = new Material(baseMaterial);
            cutoutMaterial.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);
        }
        return cutoutMaterial;
    }
}
