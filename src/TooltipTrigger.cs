/*
 * Shows the shared tooltip for the object it is attached to. UI elements, which have a
 * RectTransform, use pointer enter and exit events directly. Other objects rely on OnMouseHovers
 * being called repeatedly while hovered: it sets isHovering and clears it shortly afterwards.
 * Update turns changes in that flag into one Show and one Hide.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class TooltipTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public string header;
    [Multiline]
    public string content;

    protected bool isHovering = false;
    private bool isShown = false;

    public int chararacterWrapLimit;

    public int customWidth;
    private bool isUI = false;

    public void Awake()
    {
        if(GetComponent<RectTransform>() != null)
        {
            isUI = true;
        }
    }

    /// <summary>
    /// Hides the tooltip only if this trigger is currently showing it.
    /// </summary>
    public void Disable()
    {
        if(isHovering)
        {
            TooltipSystem.Hide();
            isHovering = false;
        }
        enabled = false;
    }


    public void SetText(string header, string content)
    {
        this.header = header;
        this.content = content;
        // Refreshes the visible tooltip so text changes appear while hovering.
        if(isHovering)
        {
            TooltipSystem.UpdateText(header, content, chararacterWrapLimit, customWidth);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        TooltipSystem.Show(header, content, chararacterWrapLimit, customWidth);
        isHovering = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipSystem.Hide();
        isHovering = false;
    }

    public virtual void Update()
    {
        // UI elements are fully handled by the pointer events.
        if(isUI)
            return;

        if(isHovering)
        {
            if(!isShown)
            {
                isShown = true;
                TooltipSystem.Show(header, content, chararacterWrapLimit, customWidth);
            }
        }
        else
        {
            if(isShown)
            {
                isShown = false;
                TooltipSystem.Hide();
            }
        }
    }

    public virtual void OnMouseHovers()
    {
        isHovering = true;
        // Cancels the previous pending reset, so isHovering clears only 0.01 s after the last
        // call.
        LeanTween.cancel(TooltipSystem.instance.gameObject);
        TooltipSystem.Show(header, content, chararacterWrapLimit, customWidth);
        // If no further call arrives within 0.01 s, isHovering drops and Update hides the tooltip.
        LeanTween.delayedCall(TooltipSystem.instance.gameObject, 0.01f, () =>{isHovering = false;});

    }
}
