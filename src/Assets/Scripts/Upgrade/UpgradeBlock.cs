/*
 * Block carrying an upgrade taken from its UpgradeTile, whose name and description fill the
 * block's tooltip. The tooltip collider is turned off in Start, on activation and on deactivation,
 * and turned on in PlaySpawnAnimation.
 */
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UpgradeBlock : Block {
    public override void Start() {
        base.Start();
        if (tooltipTrigger != null) {
            tooltipTrigger.SetText(GetUpgrade().upgradeName, GetUpgrade().GetDescription());
            if (GetUpgrade() is RelicUpgrade relicUpgrade)
            {
                if (relicUpgrade.relicType == RelicType.TITANIUM_DICE &&
                    GameManager.GetRelicEntry(RelicType.REFRESH_TILE) == null) {
                    tooltipTrigger.SetText("??", "You do not hold the right power to take this artifact.");
                    isDisabled = true;
                }
            }
            tooltipTrigger.GetComponent<Collider>().enabled = false;
        }
    }

    public override void OnClick() {
        base.OnClick();
        CanClick();
    }
    
    public virtual Upgrade GetUpgrade() {
        // The cast requires the block's tile to be an UpgradeTile.
        return ((UpgradeTile) GetTile()).upgrade;
    }
    
    public override void ActivateBlock() {
        base.ActivateBlock();
        // Raised after the base activation completes.
        GameEvents.instance.UpgradeBlockActivated(this);
        if (tooltipTrigger != null) {
            tooltipTrigger.gameObject.GetComponent<Collider>().enabled = false;
        }
    }

    public override void DeactivateBlock() {
        base.DeactivateBlock();
        if (tooltipTrigger != null)
        {
            tooltipTrigger.gameObject.GetComponent<Collider>().enabled = false;
        }
    }

    public override void PlaySpawnAnimation() {
        base.PlaySpawnAnimation();
        if (tooltipTrigger != null)
        {
            tooltipTrigger.GetComponent<Collider>().enabled = true;
        }
    }
}
