/*
 * Each frame, casts a ray from the main camera through the mouse to find the block or tooltip
 * under the pointer, then shows that tooltip and passes left clicks to the block.
 */
using UnityEngine;

// Unity's OnMouseOver / OnMouseDown: the tooltip and the click of what the mouse is on.
public class BlockPointer : MonoBehaviour
{
    public void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit))
        {
            return;
        }

        GameObject hitObject = hit.collider.gameObject;
        Block block = hitObject.GetComponentInParent<Block>();

        // The trigger on the hit object or one of its parents wins; otherwise the block's own
        // trigger is used, so a hit on a block part still shows that block's tooltip.
        TooltipTrigger tooltipTrigger = hitObject.GetComponentInParent<TooltipTrigger>();
        if (tooltipTrigger == null && block != null)
        {
            tooltipTrigger = block.tooltipTrigger;
        }
        if (tooltipTrigger != null && tooltipTrigger.isActiveAndEnabled && tooltipTrigger.GetComponent<Collider>().enabled)
        {
            tooltipTrigger.OnMouseHovers();
        }

        // GetMouseButtonDown is true only in the frame the button goes down, so one press gives
        // one OnClick; clicks are dropped while the game is paused.
        if (Input.GetMouseButtonDown(0) && block != null && !GameManager.instance.isPaused)
        {
            block.OnClick();
        }
    }
}
