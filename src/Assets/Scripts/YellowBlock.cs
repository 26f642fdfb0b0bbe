/*
 * An upgrade block that starts invisible with a pulsing outline and a hidden icon showing its
 * upgrade, turns to the unlockable material when its spawn animation plays, and on activation
 * picks a material by monument rarity, shrinks away the outline and reveals the icon.
 */
using UnityEngine;
using TMPro;
using Unity.VisualScripting;

public class YellowBlock : UpgradeBlock
{

    public GameObject outline;

    public YellowTile yellowTile;
    public override void Start() {
        base.Start();

        SetMaterial(GameManager.instance.blockManager.invisibleBlockMaterial);

        originalOutlineScale = outline.transform.localScale;
        // Outline grows to 1.05 times and back, 0.7 s each way, looping until activation cancels
        // it.
        LeanTween.scale(outline, originalOutlineScale * 1.05f, 0.7f).setEaseInOutSine().setLoopPingPong();

        iconPlane.SetActive(false);

        Material material = new Material(iconPlane.GetComponent<Renderer>().material);
        material.mainTexture = GetUpgrade().icon.texture;
        iconPlane.GetComponent<MeshRenderer>().material = material;

    }

    public override Tile GetTile() {
        return yellowTile;
    }

    Vector3 originalOutlineScale;
    public Monument monument;

    public override void OnClick() {
        base.OnClick();
    }

    public override void ActivateBlock() {

        // UNACCESSIBLE monuments get the final material and keep the icon hidden; all others get
        // the unlocked material and show it.
        if(monument.rarity == Rarity.UNACCESSIBLE) {
            SetMaterial(GameManager.instance.blockManager.finalYellowBlockMaterial);
        } else {
            SetMaterial(GameManager.instance.blockManager.yellowUnlockedMaterial);
        }
        LeanTween.cancel(outline);
        LeanTween.scale(outline, Vector3.zero, 0.2f).setEaseInOutSine().setOnComplete(() => {
            outline.SetActive(false);
        });

        if(monument.rarity != Rarity.UNACCESSIBLE) {
            iconPlane.SetActive(true);
        }
        base.ActivateBlock();
    }

    public override void PlaySpawnAnimation() {
        base.PlaySpawnAnimation();
        SetMaterial(GameManager.instance.blockManager.yellowUnlockableMaterial);
    }

    public override void DeactivateBlock() {
        base.DeactivateBlock();
        SetMaterial(GameManager.instance.blockManager.yellowLockedMaterial);
    }
}
