/*
 * Builds the tooltip for one tile type: its chance to be rolled and, for some types, the min,
 * expected and max outcome drawn from the current upgrades. UpdateToolTip runs on Start, on every
 * upgrade added or removed, and when the Left Alt detail view changes. It calls BuildStrings,
 * which turns the three upgrade categories (add, multiply, multiply-multiply) into value/text
 * triples with CalculateValuePairs. BuildOutcomeString then joins them for each outcome and stores
 * minValue, expectedValue and maxValue as a side effect. The chance is worked out per tile type
 * and passed, with the details text, to the TooltipTrigger on the same object.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TileEntry : MonoBehaviour
{
	/// <summary>
	/// Upgrades match this entry when their tileType equals this value or is ALL.
	/// </summary>
	public TileType tileType;

	/// <summary>
	/// When true, outcome strings show the formula in brackets before the numeric result; it starts
	/// from GameManager.alwaysShowDetails and is switched by Left Alt in Update.
	/// </summary>
	public bool showDetails;

	public bool isUnlocked = false;

	/// <summary>
	/// Set by UpdateToolTip to the clamped chance, in the range 0 to 1.
	/// </summary>
	public float totalChance = 0;

	/// <summary>
	/// These three are filled only as side effects of BuildOutcomeString, so they are current only
	/// after BuildStrings has run; min and max are rounded to int, expected stays a float.
	/// </summary>
	[HideInInspector] public float expectedValue;
	[HideInInspector] public int minValue;
	[HideInInspector] public int maxValue;

	/// <summary>
	/// Each list holds exactly three pairs in the order min, expected, max, which
	/// BuildOutcomeString reads by index.
	/// </summary>
	private List<ValuePair> addValuePairs = new List<ValuePair>();
	private List<ValuePair> multiplyValuePairs = new List<ValuePair>();
	private List<ValuePair> multiplyMultiplyValuePairs = new List<ValuePair>();

	public string minString = "";
	public string expectedString = "";
	public string maxString = "";

	public void Start()
	{
		// Both events lead to a full tooltip rebuild, so the shown values follow every change to
		// the upgrade list.
		GameEvents.instance.OnNewUpgrade += OnNewUpgrade;
		GameEvents.instance.OnUpgradeRemoved += OnUpgradeRemoved;
		showDetails = GameManager.instance.alwaysShowDetails;

		UpdateToolTip();
	}

	public void Update()
	{
		// Only a state change triggers a rebuild: pressing Alt turns details on, and releasing it
		// turns them off unless the game setting keeps them always shown.
		if (Input.GetKeyDown(KeyCode.LeftAlt))
		{
			showDetails = true;
			UpdateToolTip();
		}

		if (!Input.GetKey(KeyCode.LeftAlt) && showDetails && !GameManager.instance.alwaysShowDetails)
		{
			showDetails = false;
			UpdateToolTip();
		}
	}

	public void Unlock()
	{
		// The tooltip is rebuilt before isUnlocked is set; TilesBar reads that flag so it unlocks
		// each entry only once.
		UpdateToolTip();
		isUnlocked = true;
	}

	public float GetExpectedValue()
	{
		return expectedValue;
	}

	public int GetMaxValue()
	{
		return maxValue;
	}

	public int GetMinValue()
	{
		return minValue;
	}

	public float GetChance()
	{
		return totalChance;
	}

	public void BuildStrings()
	{
		// All three lists must be rebuilt before any outcome string is made, because
		// BuildOutcomeString indexes into each of them.
		addValuePairs = CalculateValuePairs(UpgradeType.TILE_ADD);
		multiplyValuePairs = CalculateValuePairs(UpgradeType.TILE_MULTIPLY);
		multiplyMultiplyValuePairs = CalculateValuePairs(UpgradeType.TILE_MULTIPLY_MULTIPLY);

		minString = BuildOutcomeString(0);
		expectedString = BuildOutcomeString(1);
		maxString = BuildOutcomeString(2);
	}

	/// <summary>
	/// outcomeIndex must be 0, 1 or 2 (min, expected, max). Example with showDetails on, add text
	/// "2 + (4*0.5)" value 4, multiply and multiply-multiply text "1" value 1: the detail part is
	/// "[2 + (4*0.5)]", it contains '+' so " = 4" is appended, and since both multiplier texts are
	/// "1" the brackets are removed, giving "2 + (4*0.5) = 4". With showDetails off the same input
	/// gives just "4".
	/// </summary>
	public string BuildOutcomeString(int outcomeIndex)
	{
		string totalString = "";

		string addOutcomeString = addValuePairs[outcomeIndex].Text;
		string multiplyOutcomeString = multiplyValuePairs[outcomeIndex].Text;
		string multiplyMultiplyOutcomeString = multiplyMultiplyValuePairs[outcomeIndex].Text;

		if (showDetails)
		{
			// An add text holding '+' has several terms, so it is bracketed to read as one factor
			// before a multiplier.
			if (addOutcomeString != "0" && addOutcomeString.Contains('+'))
				totalString += "[" + addValuePairs[outcomeIndex].Text + "]";
			else
				totalString += addValuePairs[outcomeIndex].Text;

			if (multiplyOutcomeString != "1")
				totalString += " x " + "[" + multiplyValuePairs[outcomeIndex].Text + "]";

			if (multiplyMultiplyOutcomeString != "1")
				totalString += " x " + multiplyMultiplyValuePairs[outcomeIndex].Text;

		}

		// A detail part with no '+' or '*' adds nothing to the bare number, so it is dropped;
		// otherwise " = " leads into the numeric result.
		if (!totalString.Contains('+') && !totalString.Contains('*'))
			totalString = "";
		else
			totalString += " = ";

		float addOutcome = addValuePairs[outcomeIndex].Value;
		float multiplyOutcome = multiplyValuePairs[outcomeIndex].Value;
		float multiplyMultiplyOutcome = multiplyMultiplyValuePairs[outcomeIndex].Value;

		// Only the index chosen here updates its stored value; BuildStrings calls this for all
		// three in turn.
		if (outcomeIndex == 0)
			minValue = Mathf.RoundToInt(addOutcome * multiplyOutcome * multiplyMultiplyOutcome);
		else if (outcomeIndex == 1)
			expectedValue = addOutcome * multiplyOutcome * multiplyMultiplyOutcome;
		else if (outcomeIndex == 2)
			maxValue = Mathf.RoundToInt(addOutcome * multiplyOutcome * multiplyMultiplyOutcome);

		totalString += addOutcome.ToNumString();

		if (multiplyOutcomeString != "1")
			totalString += " x " + multiplyOutcome.ToString();

		if (multiplyMultiplyOutcomeString != "1")
			totalString += " x " + multiplyMultiplyOutcomeString;

		// With no multipliers the plain sum is the result, so only the brackets are stripped;
		// otherwise the multiplied total is appended.
		if (multiplyOutcomeString == "1" && multiplyMultiplyOutcomeString == "1")
			totalString = totalString.Replace("]", "").Replace("[", "");
		else
		{
			float total;

			// When both add and multiply outcomes are negative the product is negated: add -2,
			// multiply -3, multiply-multiply 1 gives -6, not 6. The stored min, expected and max
			// values above do not take this step.
			if (addOutcome < 0 && multiplyOutcome < 0)
				total = -1 * addOutcome * multiplyOutcome * multiplyMultiplyOutcome;
			else
				total = addOutcome * multiplyOutcome * multiplyMultiplyOutcome;

			totalString += " = " + total.ToString();
		}

		return totalString;
	}

	/// <summary>
	/// Returns min, expected and max for one upgrade category, each as a number and a formula text.
	/// For TILE_ADD with a sure upgrade of 2 and a 0.5-chance upgrade of 4, min is 2 ("2"),
	/// expected is 2 + 4*0.5 = 4 ("2 + (4*0.5)"), and max is 6 ("2 + 4").
	/// </summary>
	public List<ValuePair> CalculateValuePairs(UpgradeType upgradeType)
	{
		float minAdd = 0;
		float expectedAdd = 0;
		float maxAdd = 0;

		string minAddString	= "";
		string expectedAddString = "";
		string maxAddString = "";

		List<Upgrade> upgrades = GameManager.instance.upgradeManager.GetUpgradesOfType(upgradeType);

		string plusString = " + ";
		string startString = "0";
		bool adjustToMultiplication = false;

		// Multiply categories start from 1 instead of 0. TILE_MULTIPLY still adds its terms to a
		// leading "1 + ", while TILE_MULTIPLY_MULTIPLY multiplies them and joins them with " x ".
		if (upgradeType == UpgradeType.TILE_MULTIPLY || upgradeType == UpgradeType.TILE_MULTIPLY_MULTIPLY)
		{
			if (upgradeType == UpgradeType.TILE_MULTIPLY_MULTIPLY)
			{
				adjustToMultiplication = true;
				plusString = " x ";
			}
			else
			{
				minAddString = "1" + plusString;
				expectedAddString = "1" + plusString;
				maxAddString = "1" + plusString;
			}

			startString = "1";
			minAdd = 1;
			expectedAdd = 1;
			maxAdd = 1;
		}

		if (upgrades.Count > 0)
		{
			foreach (Upgrade upgrade in upgrades)
			{
				if (upgrade.tileType == tileType || upgrade.tileType == TileType.ALL)
				{
					// A multiply-multiply upgrade with a probability other than 1 is skipped
					// entirely; every other matching upgrade counts either as sure (probability
					// exactly 1) or as chance-based.
					if (upgrade.upgradeType != UpgradeType.TILE_MULTIPLY_MULTIPLY || upgrade.probability == 1)
					{
						if (upgrade.probability == 1)
						{
							minAddString += upgrade.value.ToNumString() + plusString;
							minAdd = adjustToMultiplication ? minAdd * upgrade.value : minAdd + upgrade.value;

							expectedAddString += upgrade.value.ToNumString() + plusString;
							expectedAdd = adjustToMultiplication ? expectedAdd * upgrade.value : expectedAdd + upgrade.value;

							maxAddString += upgrade.value.ToNumString() + plusString;
							maxAdd = adjustToMultiplication ? maxAdd * upgrade.value : maxAdd + upgrade.value;
						}
						else
						{
							//Don't take into account the reward in the min add string
							maxAddString += upgrade.value.ToNumString() + plusString;

							expectedAddString += "(" + upgrade.value.ToNumString() + "*" + upgrade.probability.ToNumString() + ")" + plusString;

							maxAdd = adjustToMultiplication ? maxAdd * upgrade.value : maxAdd + upgrade.value;
							// A chance-based upgrade adds nothing to min, its full value to max,
							// and value times probability to expected.
							expectedAdd = adjustToMultiplication ? expectedAdd * (upgrade.value * upgrade.probability) : expectedAdd + upgrade.value * upgrade.probability;
						}
					}
				}
			}

			// Removes the trailing separator. A string no longer than the separator is replaced by
			// the start value, so with no matches the add text is "0" and the multiply-multiply
			// text is "1", while "1 + " trims to "1".
			minAddString = minAddString.Length > plusString.Length ? minAddString.Substring(0, minAddString.Length - plusString.Length) : startString;
			expectedAddString = expectedAddString.Length > plusString.Length ? expectedAddString.Substring(0, expectedAddString.Length - plusString.Length) : startString;
			maxAddString = maxAddString.Length > plusString.Length ? maxAddString.Substring(0, maxAddString.Length - plusString.Length) : startString;
		}
		else
		{
			minAddString = startString;
			expectedAddString = startString;
			maxAddString = startString;
		}

		List<ValuePair> valuePairs = new List<ValuePair>();

		valuePairs.Add(new ValuePair(minAdd, minAddString));
		valuePairs.Add(new ValuePair(expectedAdd, expectedAddString));
		valuePairs.Add(new ValuePair(maxAdd, maxAddString));

		return valuePairs;
	}

	/// <summary>
	/// Maps DARK to LIGHT and every other type to DARK, so NONE is paired with DARK.
	/// </summary>
	public TileType GetOppositeColor(TileType tileType)
	{
		if (tileType == TileType.DARK)
			return TileType.LIGHT;
		else
			return TileType.DARK;
	}

	public void UpdateToolTip()
	{
		BuildStrings();

		float chance = GameManager.instance.upgradeManager.GetTileChance(tileType);
		string tooltip = "";
		// This local shadows the field and is copied into it once the type-specific branch has set
		// it.
		float totalChance = 0;
		string detailsText = "";

		// Only NONE and DARK get the min, expected and max details text; their chance is the
		// average of their own chance and one minus the paired type's chance, clamped to 0 to 1.
		if (tileType == TileType.NONE || tileType == TileType.DARK)
		{
			detailsText += "Min: " + minString + "\n";
			detailsText += "Expected: " + expectedString + "\n";
			detailsText += "Max: " + maxString + "\n";

			float opposingChance = 1 - GameManager.instance.upgradeManager.GetTileChance(GetOppositeColor(tileType));

			//Tooltip consistency
			chance = (chance + opposingChance) / 2;

			totalChance = Mathf.Clamp(chance, 0, 1);
		}
		else if (tileType == TileType.ALL)
		{
			float otherTileChance = 0;

			// ALL gets whatever chance is left after every type except ALL, DARK and NONE.
			foreach (var t in Enum.GetValues(typeof(TileType)))
            {
				TileType type = (TileType)t;
				if (type != TileType.ALL && type != TileType.DARK && type != TileType.NONE)
                {
					otherTileChance += GameManager.instance.upgradeManager.GetTileChance(type);
                }
            }

			chance = 1 - otherTileChance;

			totalChance = Mathf.Clamp(chance, 0, 1);
		}
		else if (tileType == TileType.CURSE || tileType == TileType.BLESSING || tileType == TileType.MULTIPLY)
		{
			totalChance = Mathf.Clamp(chance, 0, 1);
		}
		else
		{
			// Other types are capped at what curse, blessing and multiply leave: with those at
			// 0.1, 0.05 and 0.05 the cap is 0.8, so a raw chance of 0.9 shows 80% plus a hidden
			// chance of 90%.
			float curseChance = GameManager.instance.upgradeManager.GetTileChance(TileType.CURSE);
			float blessingChance = GameManager.instance.upgradeManager.GetTileChance(TileType.BLESSING);
			float multiplyChance = GameManager.instance.upgradeManager.GetTileChance(TileType.MULTIPLY);

			float max = 1 - (curseChance + blessingChance + multiplyChance);
			totalChance = Mathf.Clamp(chance, 0, max);
		}

		this.totalChance = totalChance;

		// The enum name is lowercased and then capitalised, so BLESSING shows as "Blessing"; ALL
		// is then shown as "Normal".
		string tileTooltipString = Unity.VisualScripting.StringUtility.FirstCharacterToUpper(tileType.ToString().ToLower());

		if (tileType == TileType.ALL)
			tileTooltipString = "Normal";

		string chanceText = (totalChance * 100).ToNumString() + "% chance to roll a " + tileTooltipString + " tile";

		// The raw chance is shown as well only when clamping changed it.
		if (totalChance != chance)
			chanceText += " (Hidden chance of " + (chance * 100).ToNumString() + "%)";

		tooltip += chanceText;

		// Needs a TooltipTrigger component on the same GameObject.
		GetComponent<TooltipTrigger>().SetText(tooltip, detailsText);
	}

	public void OnNewUpgrade(Upgrade upgrade)
	{
		UpdateToolTip();
	}

	public void OnUpgradeRemoved(Upgrade upgrade)
	{
		UpdateToolTip();
	}
}
