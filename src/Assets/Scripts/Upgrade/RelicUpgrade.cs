/*
 * Upgrade asset for relics, adding a relic type and a condition value. The condition value also
 * fills the "cond" placeholder in both description texts, after the base class formatting.
 */
using System;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

[CreateAssetMenu]
[Serializable]
public class RelicUpgrade : Upgrade
{
    [SerializeField]
    public RelicType relicType;
    
    [SerializeField]
    public float conditionValue;
    
    [SerializeField]
    public float conditionValuePulse;

    [SerializeField]
    public bool autoPulse = true;

    public override string GetDescription()
    {
        return StringUtils.FormatDescription(base.GetDescription(), conditionValue, "cond");
    }

    public override string GetValueDescription()
    {
        return StringUtils.FormatDescription(base.GetValueDescription(), conditionValue, "cond");
    }
}
