/*
 * TMP dropdown whose pointer-enter override just forwards to the base handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class BetterDropdown : TMP_Dropdown
{
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
    }
}
