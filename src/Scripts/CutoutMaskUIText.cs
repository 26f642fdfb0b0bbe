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
            if (cutoutMaterial == null || baseMaterial != base.materialForRendering)
            {
                if (cutoutMaterial != null) Destroy(cutoutMaterial);
                baseMaterial = base.materialForRendering;
                cutoutMaterial = new Material(baseMaterial);
                cutoutMaterial.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);
            }
            return cutoutMaterial;
        }
    }
}
