/*
 * Lets the player spend energy on extra rolls and tracks the energy bar's level. Points gained
 * feed the progress bar; each RollAcquired call advances the current level's fill count, levels up
 * at the interval's limit, pays energy and raises a RollAcquired event with the current level's
 * point requirement. Buying works by click or key, and holding either repeats purchases at a
 * quickening pace driven by a LeanTween timer on this object.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class RollManager : MonoBehaviour
{
    public List<CostInterval> costIntervals = new List<CostInterval>();
    public List<CostInterval> costIntervalsEasy = new List<CostInterval>();

    public long currentPointsProgress = 0;

    public int rollAcquiredCount = 0;

    public ProgressBar progressBar;

    public GameObject buyRollsButton;

    public int rollLevel = 0;
    public int currentIteration = 0;
    /// <summary>
    /// Gate for the next purchase during a hold, reopened by the delayed call or by releasing.
    /// </summary>
    bool canHoldButton = false;
    /// <summary>
    /// Delay before the next held purchase; starts at 0, so the very first hold repeats at once and
    /// then every 0.04 s.
    /// </summary>
    public float canHoldTime = 0f;


    bool isHoldingBuyButton = false;
    bool isHoldingBuyButtonKey = false;

    public AnimationCurve wiggleCurve;
    public TextMeshProUGUI notificationText;

    public int debugStartingPoints = 0;
    public int debugStartingLevel = 0;

    public void Start() {
        GameEvents.instance.OnPointsChanged += OnPointsChanged;
        GameEvents.instance.OnSpawnBlock += OnSpawnBlock;
        GameEvents.instance.OnBlockActivated += OnBlockActivated;
        progressBar.Initialize(debugStartingPoints, debugStartingLevel);
        rollLevel = debugStartingLevel;

        UpdateBuyRollsText();

        UpdateToolTip();
        canHoldButton = true;
    }

    public void OnSpawnBlock(Block block) {
        UpdateBuyRollsText();
    }

    public void OnBlockActivated(Block block) {
        UpdateBuyRollsText();
    }

    public void UpdateBuyRollsText() {
        buyRollsButton.GetComponent<TooltipTrigger>().SetText("(B) Buy one roll", "Costs " + GetCurrentRollCost() + " energy. Hold down to buy multiple.");
    }

    public void UpdateToolTip() {
        int max = GetMaxIterations(rollLevel);
        int current = currentIteration;
        string header = "Level " + (rollLevel + 1) + " (" + current + "/" + GetMaxIterations(rollLevel) + ")";

        string content = "Rewards +" + (rollLevel + 1) + " energy everytime this is filled. Going to the next energy bar level will give you more energy per fill!";
        progressBar.GetComponent<TooltipTrigger>().SetText(header, content);
    }

    public void OnPointsChanged(long points) {
        // Points of zero or less are ignored.
        if (points <= 0) {
            return;
        }
        progressBar.AddPoints(points, true);
    }

    public void Update() {
        if (isHoldingBuyButton) {
            HoldBuyRollsButton(false);
        } else if (isHoldingBuyButtonKey) {
            HoldBuyRollsButton(true);
        }
    }

    public void LetGoBuyRollsButton(bool isKeyPress) {
        if (isKeyPress) {
            isHoldingBuyButtonKey = false;
        } else {
            isHoldingBuyButton = false;
        }

        // Only when both mouse and key are released: cancelling the timer and reopening the gate
        // lets the next press buy at once, and the interval restarts at 0.3 s.
        if (!isHoldingBuyButton && !isHoldingBuyButtonKey) {
            LeanTween.cancel(gameObject);
            canHoldButton = true;
            canHoldTime = 0.3f;
        }
    }

    public void HoldBuyRollsButton(bool isKeyPress) {

        if(isKeyPress) {
            isHoldingBuyButtonKey = true;
        } else {
            isHoldingBuyButton = true;
        }

        if (GameManager.instance.GetEnergy() < GetCurrentRollCost()) {
            return;
        }

        // A running timer means a delay is already counting; otherwise each call schedules one
        // that reopens the gate and shortens the next delay by 0.055 s down to a 0.04 s floor,
        // giving delays 0.3, 0.245, 0.19, 0.135, 0.08, 0.025, then 0.04.
        if (LeanTween.isTweening(gameObject)) {
            return;
        }

        LeanTween.delayedCall(gameObject,canHoldTime, () => {
            canHoldButton = true;
            if (canHoldTime > 0.04f) {
                canHoldTime -= 0.055f;
            } else {
                canHoldTime = 0.04f;
            }
        });

        if (canHoldButton) {
            BuyRolls();
            canHoldButton = false;
        }
    }

    public void BuyRolls() {
        if (GameManager.instance.GetEnergy() < GetCurrentRollCost()) {
            return;
        }

        GameManager.instance.soundManager.PlaySound(Sound.BUY_ROLLS);
        GameManager.instance.AddEnergy(-GetCurrentRollCost());
        GameManager.instance.AddRollsLeft(1);
    }

    public int GetRollCost(int tier) {
        // Cost is tier + 1, except tier 5 in standard mode, which costs 10 instead of 6.
        if(PersistenceManager.currentGameMode == GameMode.STANDARD && tier == 5) {
            return 10;
        }
        return 1 + tier;
    }

    public int GetCurrentRollCost() {
        return GetRollCost(GameManager.instance.monumentManager.GetCurrentTier());
    }

    public int GetRollLevel() {
        return rollLevel;
    }

    public int GetCurrentIteration() {
        return currentIteration;
    }

    public int GetMaxIterations(int level) {
        // Levels past the configured list reuse its last interval.
        if(level >= costIntervals.Count) {
            return costIntervals[costIntervals.Count - 1].upperLimit;
        }
        return costIntervals[level].upperLimit;
    }

    public long GetRequiredPoints(int level) {
        if(level >= costIntervals.Count) {
            return costIntervals[costIntervals.Count - 1].costIncrement;
        }
        return costIntervals[level].costIncrement;
    }


    public void RollAcquired() {
        rollAcquiredCount++;
        currentIteration++;

        // Energy is paid after the level change, so at level 0 the fill that reaches the limit
        // pays 2, not 1.
        if (currentIteration >= GetMaxIterations(rollLevel)) {
            notificationText.text = "Level up!";
            rollLevel++;
            currentIteration = 0;
        } else {
            notificationText.text = currentIteration + "/" + GetMaxIterations(rollLevel);
        }
        LeanTween.cancel(notificationText.gameObject);
        LeanTween.scale(notificationText.gameObject, new Vector3(1f, 1f, 1f), 0.2f).setEaseOutBack().setOnComplete(
            () => {
                LeanTween.scale(notificationText.gameObject, Vector3.zero, 0.4f).setEaseInBack();
            });

        LeanTween.cancel(buyRollsButton.gameObject);
        // Wiggles the progress bar by up to 6 degrees times the curve over 0.4 s; keyed on the buy
        // button so a new fill restarts it.
        LeanTween.value(buyRollsButton.gameObject, 0f, 1f, 0.4f).setOnUpdate((float value) => {
            progressBar.transform.rotation = Quaternion.Euler(0, 0f, wiggleCurve.Evaluate(value) * 6);
        }).setOnComplete(() => {

        });

        GameManager.instance.soundManager.PlaySound(Sound.PROGRESS_BAR_FULL);

        UpdateToolTip();

        GameManager.instance.AddEnergy(rollLevel + 1);

        // The event carries the point requirement of the level now in force.
        GameEvents.instance.RollAcquired(rollAcquiredCount, GetRequiredPoints(rollLevel));
    }

    public void XCalculatePointsRequired(int currentCount) {
    }
}
