/*
 * Decides when a run enters a challenge and shows a timed banner when it does. OnNewUpgrade flags
 * the run if a non-relic upgrade arrives before 30 blocks exist. Otherwise it tries
 * EnterChallenge, which needs a JOURNEY value above zero and normal difficulty. enteredChallenge
 * blocks a second entry.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ChallengeManager : MonoBehaviour
{
    public bool enteredChallenge;

    public bool boughtUpgradeBefore30;

    public GameObject enteredChallengeObject;
    public TextMeshProUGUI enteredChallengeText;

    public ParticleController enteredChallengeParticleController;

    public int currentDistance;

    private List<string> texts = new List<string>
    {
        "Time to put those gamer glasses on.",
        "Are you sitting comfortably enough for this?",
        "Friendly reminder that you still have to win.",
        "And now... time to win."
    };

    public void Start()
    {
        GameEvents.instance.OnNewUpgrade += OnNewUpgrade;
        GameEvents.instance.OnMonumentSpawned += OnMonumentSpawned;
    }

    public void EnterChallenge() {
        if (enteredChallenge) {
            return;
        }

        if (boughtUpgradeBefore30) {
            return;
        }

        if (!HasChallengeRequirements()) {
            return;
        }

        // Records the block count at the moment of entry.
        currentDistance = GameManager.instance.blockManager.blocks.Count;

        enteredChallenge = true;

        // The index saved in FBPP rotates through the lines across entries. It wraps to 0 when
        // past the end, and the next index is saved after use. So index 3 shows the last line and
        // stores 4, which the next entry turns back into 0.
        int challengeTextIndex = FBPP.GetInt("TextIndexChallenge1", 0);
        if (challengeTextIndex >= texts.Count) challengeTextIndex = 0;
        
        enteredChallengeText.text = $"You're in!\n<size=70>{texts[challengeTextIndex]}";
        FBPP.SetInt("TextIndexChallenge1", challengeTextIndex + 1);

        // Banner timing: fade in over 0.5 s, fade out over 1 s starting at 4.5 s, scale the text
        // up over 7 s, and hide the banner at 10 s.
        enteredChallengeObject.LeanCancel();
        enteredChallengeObject.SetActive(true);
        enteredChallengeObject.GetComponent<CanvasGroup>().alpha = 0f;

        enteredChallengeObject.GetComponent<CanvasGroup>().LeanAlpha(1f, 0.5f);

        enteredChallengeParticleController.Play(true);

        enteredChallengeObject.GetComponent<CanvasGroup>().LeanAlpha(0f, 1f).setDelay(4.5f);
        enteredChallengeText.gameObject.LeanScale(Vector3.one * 1.12f, 7f).setEaseInOutSine();
        
        LeanTween.delayedCall(enteredChallengeObject, 10, () => {
            enteredChallengeObject.SetActive(false);
        });
    }

    public string GetChallengeText() {
        int challengeTextIndex = PersistenceManager.challengeTextIndex;
        return texts[challengeTextIndex];
    }

    public bool HasChallengeRequirements() {
        GameMode mode = PersistenceManager.currentGameMode;
        Difficulty difficulty = PersistenceManager.GetDifficulty();
        if (FBPP.GetInt("JOURNEY", 0) > 0) {
            if (difficulty != Difficulty.NORMAL) return false;
            return true;
        }
        return false;
    }

    public void OnMonumentSpawned(Monument monument) {

    }


    public void OnNewUpgrade(Upgrade upgrade) {
        // I don't know how but this is being trigged before the spawn block event in the tutorial; 
        if (!(upgrade is RelicUpgrade) && GameManager.instance.blockManager.blocks.Count < 30) {
            boughtUpgradeBefore30 = true;
        }

        if (!boughtUpgradeBefore30) {
            EnterChallenge();
        }
    }
}
