/*
 * A tooltip trigger that also gives a plank a sideways impulse when hovered. Before it pushes
 * again, the hover must have ended and the cooldown must have run out.
 */
using UnityEngine;

public class TooltipTriggerSplitMonument : TooltipTrigger
{
    public GameObject plank;

    public float cooldown;
    private float cooldownTimer = 0f;

    private bool canRotate = true;
    public override void Update()
    {
        base.Update();
        if(cooldownTimer > 0)
            cooldownTimer -= Time.deltaTime;
        // Clamps any overshoot so the timer rests at exactly zero.
        if(cooldownTimer < 0)
            cooldownTimer = 0;

        // Ending the hover re-arms the push.
        if(!isHovering && !canRotate)
            canRotate = true;
    }

    public override void OnMouseHovers()
    {
        base.OnMouseHovers();

        if(cooldownTimer > 0 || !canRotate)
            return;

        // A fixed impulse of 1.5 along the plank's local right axis.
        plank.GetComponent<Rigidbody>().AddForce(plank.transform.right * 1.5f, ForceMode.Impulse);
        cooldownTimer = cooldown;
        canRotate = false;
    }
}
