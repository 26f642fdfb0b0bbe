using UnityEngine;

// The pointer on the 3D world: each frame a ray from the main camera under the mouse shows the tooltip of what it
// hits (TooltipTrigger.OnMouseHovers) and a left click clicks the block hit (Block.OnClick).
public class BlockPointer : MonoBehaviour
{
    public void Update()
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            return;
        }

        Ray ray = camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit))
        {
            return;
        }

        GameObject hitObject = hit.collider.gameObject;
        Block block = hitObject.GetComponentInParent<Block>();

        TooltipTrigger tooltipTrigger = hitObject.GetComponentInParent<TooltipTrigger>();
        if (tooltipTrigger == null && block != null)
        {
            tooltipTrigger = block.tooltipTrigger;
        }
        if (tooltipTrigger != null && tooltipTrigger.isActiveAndEnabled && ColliderEnabled(tooltipTrigger))
        {
            tooltipTrigger.OnMouseHovers();
        }

        if (Input.GetMouseButtonDown(0) && block != null)
        {
            if (GameManager.instance != null && GameManager.instance.isPaused)
            {
                return;
            }
            block.OnClick();
        }
    }

    private static bool ColliderEnabled(TooltipTrigger tooltipTrigger)
    {
        Collider collider = tooltipTrigger.GetComponent<Collider>();
        return collider == null || collider.enabled;
    }
}
