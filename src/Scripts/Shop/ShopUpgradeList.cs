/*
 * Serializable pairing of a cost with a list of upgrades.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ShopUpgradeList
{
    public int cost;
    [SerializeField]
    public List<Upgrade> upgrades = new List<Upgrade>();
}
