/*
 * Shows tile entries as their upgrades come in: every new upgrade unlocks the entry whose tile
 * type matches it, and only if that entry is still locked, by activating its GameObject and
 * calling Unlock.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TilesBar : MonoBehaviour
{
	public List<TileEntry> allTileEntries = new List<TileEntry>();

	public void Start()
	{
		GameEvents.instance.OnNewUpgrade += OnNewUpgrade;
	}

	public void UnlockTileEntry(TileEntry tileEntry)
	{
		tileEntry.gameObject.SetActive(true);
		tileEntry.Unlock();
	}

	/// <summary>
	/// Returns the first entry whose type matches, or null when none does; the caller skips null.
	/// </summary>
	public TileEntry GetTileEntry(TileType tileType)
	{
		foreach (var tileEntry in allTileEntries)
		{
			if (tileEntry.tileType == tileType)
			{
				return tileEntry;
			}
		}

		return null;
	}

	public void OnNewUpgrade(Upgrade upgrade)
	{
		TileEntry tileEntry = GetTileEntry(upgrade.tileType);

		if (tileEntry != null && !tileEntry.isUnlocked)
			UnlockTileEntry(tileEntry);
	}
}
