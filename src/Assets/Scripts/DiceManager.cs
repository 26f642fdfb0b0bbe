/*
 * Rolls the first die and applies two relics: DOUBLE_ROLL rerolls and keeps the strictly higher
 * value, and SAME_ROLL_STREAK grants energy as equal values repeat. It also turns each newly
 * unlocked DICE_ADD upgrade into a face selection event.
 */
using System.Collections.Generic;
using UnityEngine;

public class DiceManager : MonoBehaviour
{
    public List<Dice> dices = new List<Dice>();
    public List<Material> diceFaceMaterials = new List<Material>();
    public void Start() {
        GameEvents.instance.OnNewUpgrade += OnNewUpgrade;
    }

    /// <summary>
    /// Kept across calls even without the streak relic, so a relic gained later compares against
    /// the true previous roll.
    /// </summary>
    public int lastRollAmount = 0;
    public int consecutiveIdenticalRolls = 1;
    public Roll RollDice() {

        Dice dice = dices[0];

        RelicEntry doubleRollRelic = GameManager.GetRelicEntry(RelicType.DOUBLE_ROLL);
        RelicEntry consecutiveAmountInRollRelic = GameManager.GetRelicEntry(RelicType.SAME_ROLL_STREAK);
        Roll result = dice.RollDice();
        if (doubleRollRelic != null) {
            float probability = doubleRollRelic.GetProbability();
            if (UnityEngine.Random.Range(0, 100) < probability * 100f) {
                Roll secondRoll = dice.RollDice();
                if (secondRoll.value > result.value) {
                    doubleRollRelic.Trigger();
                    result = secondRoll;
                }
            }
        }

        if (consecutiveAmountInRollRelic != null) {
            if (result.value == lastRollAmount) {
                consecutiveIdenticalRolls++;
            } else {
                consecutiveIdenticalRolls = 1;
            }
            // Pays on every multiple of the condition value: with 3, rolls 4,4,4 count 1,2,3 and
            // pay once, then again at the sixth equal roll; a different value restarts the count
            // at 1.
            if(consecutiveIdenticalRolls % consecutiveAmountInRollRelic.GetConditionValue() == 0) {
                consecutiveAmountInRollRelic.Trigger();
                GameManager.instance.AddEnergy((int)consecutiveAmountInRollRelic.GetValue());
            }

            consecutiveAmountInRollRelic.SetStatusText(("" + consecutiveIdenticalRolls));
        }
        
        lastRollAmount = result.value;
        return result;

	}

    public void OnNewUpgrade(Upgrade upgrade) {
        if (upgrade.upgradeType == UpgradeType.DICE_ADD) {
            StartDiceFaceSelection(upgrade);
        }
    }

    public void StartDiceFaceSelection(Upgrade upgrade) {
        GameEvents.instance.StartDiceFaceSelection(upgrade);
    }

}
