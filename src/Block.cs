/*
 * Base behaviour for blocks on the path: spawn state flags, click handling and activation. A click
 * acts only on a block that has finished spawning, is enabled and can be chosen, and whose tile is
 * the sequence's current tile. Decision blocks first take the last place in the sequence and the
 * block list, and activation then raises the BlockActivated event. Subclasses supply the tile
 * through GetTile and SetTile.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[SelectionBase]
public class Block : MonoBehaviour
{
    public bool isSpawning;
    public bool isSpawned;
    public bool canBeChosen;
    public bool autoActivate;
    public GameObject model;
    public GameObject groundModel;
    public bool isDecision;
    public GameObject iconPlane;
    [HideInInspector] public TooltipTrigger tooltipTrigger;
    public bool isDisabled = false;

    /// <summary>
    /// The base returns null. OnClick and IsLastBlock dereference the result, so clickable
    /// subclasses override this along with SetTile.
    /// </summary>
    public virtual Tile GetTile()
    {
        return null;
    }

    public virtual void SetTile(Tile tile)
    {

    }

    public virtual void OnClick()
    {
        // Clicks are ignored while the block is rising, before its spawn tween completes and while
        // it is disabled.
        if (CanClick() == false) return;

        if (canBeChosen)
        {
            // canBeChosen is cleared before anything else, so a second click on the same block
            // does nothing.
            if (GetTile().sequenceNumber == GameManager.instance.sequence.currentTile)
            {
                canBeChosen = false;

                if (isDecision)
                {
                    MakeDecision();
                }

                ActivateBlock();
            }
        }
    }

    /// <summary>
    /// Order: the sequence and the block list replace their last entry with this block, the block
    /// leaves futureBlocks, and then the spawn event announces it.
    /// </summary>
    public virtual void MakeDecision()
    {
        GameManager.instance.sequence.ReplaceLastTile(GetTile());
        GameManager.instance.blockManager.ReplaceLastBlock(this);
        GameManager.instance.blockManager.futureBlocks.Remove(this);
        GameEvents.instance.SpawnBlock(this);
    }

    public virtual void ActivateBlock()
    {
        GameEvents.instance.BlockActivated(this);
    }

    public bool CanClick()
    {
        return isSpawning == false && isSpawned && isDisabled == false;
    }

    public bool IsLastBlock()
    {
        return GetTile().sequenceNumber == GameManager.instance.sequence.currentTile;
    }

    public virtual void Start()
    {
        tooltipTrigger = GetComponentInChildren<TooltipTrigger>();
    }

    public virtual void PlaySpawnAnimation()
    {
        isSpawning = true;

            // Raises the model from local y 0.234 to 0.312 over 0.08 s, so at half progress y is
            // 0.273. isSpawned turns true only when the tween completes.
            LeanTween.value(0f, 1f, 0.08f).setEaseInOutSine()
            .setOnUpdate((float value) =>
            {
                float yValue = Mathf.Lerp(0.234f, 0.312f, value);
                model.transform.localPosition = new Vector3(0, yValue, 0);
            })
            .setOnComplete(() =>
            {
                OnSpawnFinished();
            });

        // Auto-activation happens when the animation starts, not when it ends.
        if (autoActivate)
        {
            ActivateBlock();
        }
    }

    public void OnSpawnFinished()
    {
        isSpawning = false;
        isSpawned = true;
    }

    public void SetMaterial(Material material)
    {
        model.GetComponent<MeshRenderer>().material = material;
    }

    public virtual void DeactivateBlock()
    {
        canBeChosen = false;
    }
}
