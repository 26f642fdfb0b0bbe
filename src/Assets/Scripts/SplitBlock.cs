/*
 * A block tied to a monument: its icon and tooltip stay hidden until the spawn animation enables
 * the tooltip, and activation tints a light material with the monument's light color, shows the
 * icon and raises a SplitBlockActivated event. Deactivation switches to the yellow locked
 * material.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplitBlock : Block
{

    public Monument monument;
    public YellowTile normalTile;
    public override void Start() {
        base.Start();
        iconPlane.SetActive(false);
        tooltipTrigger.enabled = false;
    }

    public void SetMonument(Monument monument) {
        this.monument = monument;
        // Copies the icon material so the monument texture lands on this block's renderer alone.
        Material material = new Material(iconPlane.GetComponent<Renderer>().material);
        material.mainTexture = monument.icon.texture;
        iconPlane.GetComponent<MeshRenderer>().material = material;
    }

    public override void OnClick() {
        base.OnClick();
        CanClick();
    }

    public override void PlaySpawnAnimation() {
        base.PlaySpawnAnimation();
        tooltipTrigger.enabled = true;
        model.GetComponent<MeshRenderer>().material.SetInt("_Flicker", 1);
    }

    public override void ActivateBlock() {
        base.ActivateBlock();

        Material material = new Material(GameManager.instance.blockManager.lightMaterial);
        // Requires the monument to be an UpgradeMonument; any other type makes the cast throw.
        ToonColor.Set(((UpgradeMonument)monument).lightColor, material);
        SetMaterial(material);

        iconPlane.SetActive(true);

        GameEvents.instance.SplitBlockActivated(this);
    }

    public override void DeactivateBlock() {
        base.DeactivateBlock();
        SetMaterial(GameManager.instance.blockManager.yellowLockedMaterial);
    }

    public override Tile GetTile() {
        return normalTile;
    }
}
