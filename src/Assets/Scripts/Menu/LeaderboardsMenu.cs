/*
 * Shows and hides a leaderboard screen through its CanvasGroup, and isOpen makes a repeated Open
 * or Close do nothing. Open also applies unlock flags read from FBPP. The timed mayhem board stays
 * hidden behind a locked image until MAYHEM is set. The challenge button stays disabled until
 * JOURNEY is set; after that it pulses and wobbles until OpenChallengePanel stores
 * OpenedChallenge1 as 1.
 */
using UnityEngine;
using TMPro;
using LeastSquares;

public class LeaderboardsMenu : MonoBehaviour
{
    public bool isOpen;

    public LeaderboardUI highestRollLeaderboardNormal;
    public LeaderboardUI highestTileLeaderboardNormal;
    public LeaderboardUI mayhemTimedLeaderboardNormal;
    public LeaderboardUI challengeLeaderboardNormal;

    public TextMeshProUGUI mayhemTimedTitle;
    public GameObject mayhemTimedLockedImage;

    public GameObject openChallengeButton;
    public GameObject challengePanel;

    public void Open()
    {
        if (isOpen)
        {
            return;
        }
        // Alpha alone only changes how the menu looks, so interactable and blocksRaycasts must be
        // set with it for the menu to take clicks when shown and let them through when hidden.
        GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<CanvasGroup>().interactable = true;
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        if (FBPP.GetInt(Unlocks.MAYHEM.ToString(), 0) == 0)
        {
            mayhemTimedTitle.text = "Locked";
            mayhemTimedLockedImage.SetActive(true);
            mayhemTimedLockedImage.GetComponent<TooltipTrigger>().SetText("", "Complete more game modes \n to unlock this Leaderboard.");
            mayhemTimedLeaderboardNormal.gameObject.SetActive(false);
        }

        if (FBPP.GetInt(Unlocks.JOURNEY.ToString(), 0) == 0)
        {
            openChallengeButton.GetComponent<TooltipTrigger>().enabled = true;
            openChallengeButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
        else
        {
            // Cancelling tweens and resetting scale first stops each Open from stacking a second
            // pulse on a running one; the pulse ping-pongs scale between 1 and 1.01 every 0.5
            // seconds.
            openChallengeButton.LeanCancel();
            openChallengeButton.transform.localScale = Vector3.one;
            openChallengeButton.LeanScale(Vector3.one * 1.01f, 0.5f).setEaseInOutSine().setLoopPingPong();
            openChallengeButton.GetComponent<TooltipTrigger>().enabled = false;
            openChallengeButton.GetComponent<UnityEngine.UI.Button>().interactable = true;

            // Captured before any wobble so the exact rotation can be put back once the challenge
            // has been opened.
            Quaternion startRotation = openChallengeButton.transform.localRotation;
            if (FBPP.GetInt("OpenedChallenge1", 0) == 0)
            {
                // Repeats every second forever (setRepeat -1), turning -2, +4 and -2 degrees over
                // 0.6 seconds for a net of zero. Once the flag is 1 it restores the rotation and
                // cancels every tween on the button, which ends this call and the pulse.
                LeanTween.delayedCall(openChallengeButton, 1f, () =>
                {
                    if (FBPP.GetInt("OpenedChallenge1", 0) == 1)
                    {
                        openChallengeButton.transform.localRotation = startRotation;
                        openChallengeButton.LeanCancel();
                        return;
                    }
                    openChallengeButton.LeanRotateAroundLocal(Vector3.forward, -2, 0.2f).setEaseInOutSine();
                    openChallengeButton.LeanRotateAroundLocal(Vector3.forward, 4, 0.2f).setDelay(0.2f).setEaseInOutSine();
                    openChallengeButton.LeanRotateAroundLocal(Vector3.forward, -2, 0.2f).setDelay(0.4f).setEaseInOutSine();
                }).setRepeat(-1);
            }
        }
        
        gameObject.SetActive(true);
        isOpen = true;
    }

    public void Close()
    {
        if (!isOpen)
        {
            return;
        }
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().interactable = false;
        GetComponent<CanvasGroup>().blocksRaycasts = false;

        gameObject.SetActive(false);
        isOpen = false;
    }

    public void RefreshLeaderboards()
    {
        highestRollLeaderboardNormal.RefreshScores();
        highestTileLeaderboardNormal.RefreshScores();
        // Refreshed even while its board is hidden as locked.
        mayhemTimedLeaderboardNormal.RefreshScores();
        challengeLeaderboardNormal.RefreshScores();
    }

    public void OpenChallengePanel()
    {
        // Cancels any fade still running from CloseChallengePanel, whose completion would
        // otherwise deactivate the panel just after it was reopened.
        challengePanel.LeanCancel();
        challengePanel.GetComponent<CanvasGroup>().alpha = 1;
        challengePanel.GetComponent<CanvasGroup>().interactable = true;
        challengePanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
        challengePanel.SetActive(true);
        // Setting this flag ends the wobble started in Open at its next one-second check.
        FBPP.SetInt("OpenedChallenge1", 1);

    }

    public void CloseChallengePanel()
    {
        // The panel is deactivated only after the 0.3 second fade finishes.
        challengePanel.GetComponent<CanvasGroup>().LeanAlpha(0, 0.3f).setEaseInOutSine().setOnComplete(() =>
        {
            challengePanel.SetActive(false);
        });
    }

}
