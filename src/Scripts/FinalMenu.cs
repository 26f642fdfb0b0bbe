/*
 * Runs the end-of-run screen. Open starts a timed sequence: after 0.5 s it seeds the ending
 * progress bar with the saved experience and level, adds the run's experience to the account and
 * submits leaderboard scores. Meanwhile the blur fades in, the main UI fades out and the titles
 * appear in turn, and at 6.5 s the bar animates the gained points. Level-up and rank-up events
 * drive the level text and emblem effects, and when the bar reports it stopped, the buttons fade
 * in and become usable.
 */
using Nova;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class FinalMenu : MonoBehaviour
{
    public bool isOpen = false;
    public EndingProgressBar endingProgressBar;
    public TextMeshProUGUI subTitle;
    public TextMeshProUGUI title;
    public TextMeshProUGUI rankText;
    public Image rankImage;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI tabText;
    public UIBlock2D blurBackground;
    public GameObject buttonsContainer;


    public bool isDone = false;

    public ParticleController levelUpParticles;

    public GameObject rankUpEmblemOverlay;

    public GameObject rankUpEmblemIcon;
    public ParticleController rankUpParticles;

    public TextMeshProUGUI challengeText;

    /// <summary>
    /// Reads rank name, emblem and level from the account manager; called at start and after each
    /// level or rank change.
    /// </summary>
    public void UpdateUI()
    {

        rankText.text = GameManager.instance.accountManager.GetCurrentRank().rankName;
        rankImage.sprite = GameManager.instance.accountManager.GetCurrentRank().emblemIcon;

        levelText.text = "Lvl. " + GameManager.instance.accountManager.GetCurrentLevel();
    }


    public void Start()
    {
        GameEvents.instance.OnRankUp += OnRankUp;
        GameEvents.instance.OnLevelUp += OnLevelUp;
        GameEvents.instance.OnProgressBarStopped += OnProgressBarStopped;
        UpdateUI();
    }

    public virtual void Open(bool isSurrender)
    {
        if (isOpen)
        {
            return;
        }

        // Both delayed calls below capture this variable: it is set at 0.5 s and read by AddPoints
        // at 6.5 s, so AddPoints sees the computed amount, not 0.
        int finalExperience = 0;

        LeanTween.delayedCall(0.5f, () =>
        {
            // The bar is initialized with experience and level read before AddExperience, so it
            // starts from the pre-run state and animates the gain itself.
            endingProgressBar.Initialize(GameManager.instance.accountManager.GetCurrentExperience(), GameManager.instance.accountManager.GetCurrentLevel());
            finalExperience = GameManager.instance.CalculateFinalExperience();

            GameManager.instance.accountManager.AddExperience(finalExperience);

            FBPP.SetInt("XPFromLastTime", 0);
            FBPP.Save();
        }
        );

        isOpen = true;

        // Buttons stay unclickable until OnProgressBarStopped finishes fading them in.
        buttonsContainer.GetComponent<CanvasGroup>().blocksRaycasts = false;
        buttonsContainer.GetComponent<CanvasGroup>().interactable = false;

        gameObject.GetComponent<CanvasGroup>().alpha = 0;
        gameObject.SetActive(true);


        // Every element starts transparent so the later delayed fades reveal them in order.
        title.GetComponent<CanvasGroup>().alpha = 0;
        subTitle.GetComponent<CanvasGroup>().alpha = 0;
        tabText.GetComponent<CanvasGroup>().alpha = 0;
        buttonsContainer.GetComponent<CanvasGroup>().alpha = 0;
        endingProgressBar.GetComponent<CanvasGroup>().alpha = 0;

        if (challengeText != null)
        {
            challengeText.GetComponent<CanvasGroup>().alpha = 0;
        }


        Color color = blurBackground.Color;

        color.a = 0;
        blurBackground.Color = color;


        // Timeline from now: blur and main-UI fade 0–3 s, panel fade 1–4 s, dice shrink 1–1.5 s,
        // title 4.5 s, subtitle and challenge 5 s, bar fade 6–6.5 s, points at 6.5 s.
        LeanTween.value(blurBackground.gameObject, 0, 1, 3).setOnUpdate((float val) =>
        {

            Color color = blurBackground.Color;

            color.a = val;
            blurBackground.Color = color;
        }).setEaseInOutSine();

        blurBackground.gameObject.SetActive(true);

        GameManager.instance.uiManager.mainUI.GetComponent<CanvasGroup>().LeanAlpha(0, 3).setEaseInOutSine();

        gameObject.GetComponent<CanvasGroup>().LeanAlpha(1, 3).setDelay(1).setEaseInOutSine();

        GameManager.instance.uiManager.diceSelectionPanel.diceContainer.LeanScale(Vector3.zero, 0.5f).setEaseInOutSine().setDelay(1);

        title.GetComponent<CanvasGroup>().LeanAlpha(1, 1).setDelay(4.5f).setEaseInOutSine();
        subTitle.GetComponent<CanvasGroup>().LeanAlpha(1, 1).setDelay(5).setEaseInOutSine();

        if (challengeText != null)
            challengeText.GetComponent<CanvasGroup>().LeanAlpha(1, 1).setDelay(5).setEaseInOutSine();

        LeanTween.value(gameObject, 0, 1, 0.5f).setDelay(6).setOnUpdate((float val) =>
        {
            endingProgressBar.GetComponent<CanvasGroup>().alpha = val;
        }).setEaseInOutSine();


        // Starts once the bar is fully visible; filling it calls EndingProgressBar.OnFull, which
        // levels the account up.
        LeanTween.delayedCall(gameObject, 6.5f, () =>
        {
            endingProgressBar.AddPoints(finalExperience, true);
        });

        LeanTween.delayedCall(gameObject, 0.5f, () =>
        {
            UpdateLeaderBoards();
            FBPP.Save();
        });

        FBPP.Save();



    }

    /// <summary>
    /// Submits per-difficulty bests to Steam leaderboards unless the tilesReversed stat is already
    /// above zero, in which case it submits nothing.
    /// </summary>
    public virtual void UpdateLeaderBoards()
    {

        Steamworks.Data.Stat tilesReversedStat = new Steamworks.Data.Stat("tilesReversed");

        if (tilesReversedStat.GetInt() > 0)
        {
            return;
        }

        // A run with reversed tiles raises that stat by one and stores it instead of submitting
        // scores.
        if (GameManager.instance.tilesAreReversed)
        {
            tilesReversedStat.Set(tilesReversedStat.GetInt() + 1);
            Steamworks.SteamUserStats.StoreStats();
        }
        else
        {
            Difficulty difficulty = PersistenceManager.GetDifficulty();

            HugeInteger highestTile = HugeIntegerUtils.GetHugeInteger("HighestTile_" + difficulty.ToString(), 0);
            HugeInteger highestRoll = HugeIntegerUtils.GetHugeInteger("HighestRoll_" + difficulty.ToString(), 0);
            // -1 means no saved best time; a saved time is scaled by 1000 and clamped to
            // 0..99999999 before rounding, so 12.3456 becomes 12346.
            float mayhemTimed = FBPP.GetFloat("MAYHEM_TIMED_" + difficulty.ToString() + "_BestTime", -1f);

            if (mayhemTimed != -1)
                mayhemTimed = Mathf.Clamp(mayhemTimed * 1000, 0, 99999999);

            // Only CASUAL and NORMAL have leaderboards here; other difficulties submit nothing.
            if (difficulty == Difficulty.CASUAL)
            {
                GameManager.instance.highestTileLeaderboardCasual.ReplaceScore(highestTile);
                GameManager.instance.highestRollLeaderboardCasual.ReplaceScore(highestRoll);

                if (mayhemTimed != -1)
                    GameManager.instance.mayhemTimedCasual.ReplaceScore(Mathf.RoundToInt(mayhemTimed));
            }
            else if (difficulty == Difficulty.NORMAL)
            {
                GameManager.instance.highestTileLeaderboardNormal.ReplaceScore(highestTile);
                GameManager.instance.highestRollLeaderboardNormal.ReplaceScore(highestRoll);

                if (mayhemTimed != -1)
                    GameManager.instance.mayhemTimedNormal.ReplaceScore(Mathf.RoundToInt(mayhemTimed));
            }


        }
    }

    public void OnProgressBarStopped(ProgressBar progressBar)
    {

        // The event takes any ProgressBar, so this reacts only to the ending bar.
        if (progressBar == endingProgressBar)
        {
            tabText.GetComponent<CanvasGroup>().LeanAlpha(1, 1).setEaseInOutSine().setDelay(0.5f);

            TextAnimationUtils.Blink(tabText.gameObject, 0.6f, 0.5f, 0.9f, -1);

            // isDone and input are turned on only once the one-second button fade completes.
            buttonsContainer.GetComponent<CanvasGroup>().LeanAlpha(1, 1).setEaseInOutSine().setOnComplete(() =>
            {
                isDone = true;
                buttonsContainer.GetComponent<CanvasGroup>().blocksRaycasts = true;
                buttonsContainer.GetComponent<CanvasGroup>().interactable = true;


            });
        }
    }

    public void OnRankUp(Rank rank)
    {
        GameManager.instance.soundManager.PlaySound(Sound.ACCOUNT_PROGRESS_BAR_RANK_UP);



        LeanTween.delayedCall(0.2f, () =>
        {
            UpdateUI();



            // The level-up wobble and the emblem animation both use levelText's object as tween
            // owner, so this stops any of them in progress before starting again.
            LeanTween.cancel(levelText.gameObject);

            rankUpEmblemIcon.GetComponent<Image>().sprite = rank.emblemIcon;

            // The emblem pops to 1.05 scale with the overlay fully shown over 0.15 s, then after a
            // 1 s pause both shrink and fade to zero over 1 s.
            LeanTween.value(levelText.gameObject, 0, 1, 0.15f).setOnUpdate((float val) =>
            {
                rankUpEmblemIcon.transform.localScale = Vector3.one * (1 + (val * 0.05f));
                rankUpEmblemOverlay.GetComponent<CanvasGroup>().alpha = val;
            }).setEaseOutBack().setOnComplete(() =>
            {
                LeanTween.value(levelText.gameObject, 1, 0, 1).setOnUpdate((float val) =>
                {
                    rankUpEmblemIcon.transform.localScale = Vector3.one * (val * 1.05f);
                    rankUpEmblemOverlay.GetComponent<CanvasGroup>().alpha = val;
                }).setEaseInOutSine().setDelay(1);
            });

            rankUpParticles.Play();
        }
        );

    }

    public void OnLevelUp(int level)
    {

        // Levels that equal some rank's levelRequired get no level animation or particles here.
        foreach (Rank rank in GameManager.instance.accountManager.ranks)
        {
            if (rank.levelRequired == level)
            {
                return;
            }
        }

        LeanTween.delayedCall(0.2f, () =>
        {
            UpdateUI();

            LeanTween.cancel(levelText.gameObject);

            // The text tilts up to 5 degrees and back, while it grows to 1.7 scale and turns
            // yellow, then returns.
            LeanTween.value(levelText.gameObject, 0, 1, 0.1f).setOnUpdate((float val) =>
            {
                levelText.transform.rotation = Quaternion.Euler(0, 0, 5 * val);
            }).setEaseInOutSine().setLoopPingPong(2);

            LeanTween.value(levelText.gameObject, 0, 1, 0.2f).setOnUpdate((float val) =>
            {
                levelText.gameObject.transform.localScale = Vector3.one * (1 + val * 0.7f);

                levelText.color = Color.Lerp(Color.white, Color.yellow, val);
            }).setEaseOutBack().setLoopPingPong(1);


        }
        );



        // Particles play immediately, while the text effects wait 0.2 s.
        levelUpParticles.Play();
    }

    public void StartNewRun()
    {
        GameManager.instance.uiManager.StartNewRun();
    }

    public void OpenMainMenu(bool openLoadout)
    {
        GameManager.instance.uiManager.OpenMainMenu(openLoadout);
    }
}
