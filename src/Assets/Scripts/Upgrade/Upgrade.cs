/*
 * Data asset describing an upgrade, created from the asset menu. It holds display text, rarity,
 * cost, a numeric value, target tile type, probability, categories and linked upgrades. Both
 * description methods run the same formatting chain on different source text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[CreateAssetMenu]
[Serializable]
public class Upgrade : ScriptableObject {
    [SerializeField]
    public string upgradeName;

    [SerializeField]
    [TextArea]
    public string description;

    [SerializeField]
    public string valueDescription;

    [SerializeField]
    public Sprite icon;

    [SerializeField]
    public UpgradeType upgradeType;

    [SerializeField]
    public Rarity rarity;

    [SerializeField]
    public int cost;

    [SerializeField]
    public float value;
    
    [SerializeField]
    public TileType tileType = TileType.ALL;
    
    [SerializeField]
    public float probability = 1f;
    
    [SerializeField]
    public bool reactivateOnLoadGame = true;

    [SerializeField]
    public List<UpgradeCategory> upgradeCategories = new List<UpgradeCategory>();

    [SerializeField]
    public List<Upgrade> linkedUpgrades = new List<Upgrade>();

    [SerializeField]
    public UpgradeSource upgradeSource;

    /// <summary>
    /// Both default to -1. The relic manager treats a deduction curse with currentInt -1 as a
    /// separate case.
    /// </summary>
    [SerializeField] 
    public int currentInt = -1;

    [SerializeField] 
    public float currentFloat = -1f;
    
    [SerializeField] 
    public int shopLevel;

    public virtual string GetDescription() {
        // Formatting runs inside out: rarity, then tile type, then the "val" placeholder, then
        // "prob". Subclasses format this result further.
        return StringUtils.FormatDescription(StringUtils.FormatDescription(StringUtils.FormatTileType(StringUtils.FormatRarity(description, rarity), tileType), value, "val"), probability, "prob");
    }

    public virtual string GetValueDescription() {
        return StringUtils.FormatDescription(StringUtils.FormatDescription(StringUtils.FormatTileType(StringUtils.FormatRarity(valueDescription, rarity), tileType), value, "val"), probability, "prob");
    }
}
