/*
 * Fills in the win screen after the base menu opens. It shows a challenge banner, an unlock notice
 * when the stored win count for the mode is 1, and, in timed mayhem, a personal-best comparison
 * stored per mode and difficulty. Leaderboard updates also record a higher challenge distance and
 * submit it to the challenge leaderboard.
 */
using FileBasedPrefs;
using TMPro;
using UnityEngine;

public class WinMenu : FinalMenu {
    
    public override void Open(bool isSurrender)
    {
        base.Open(isSurrender);

        GameMode gameMode = PersistenceManager.currentGameMode;
        Difficulty difficulty = PersistenceManager.GetDifficulty();

        // The unlock notice below needs this count to equal exactly 1. The default 0 means no win
        // is stored for the mode.
        int modeWinCount = FBPP.GetInt($"{gameMode.ToString()}", 0);
        if (GameManager.instance.challengeManager.enteredChallenge)
        {
            challengeText.text = "<color=yellow>Challenge completed!";
            challengeText.gameObject.LeanScale(Vector3.one * 1.015f, 0.5f).setEaseInOutSine().setLoopPingPong();
        } else {
            challengeText.text = "";
        }
        
        if (gameMode != GameMode.MAYHEM_TIMED && modeWinCount == 1) {
            // Relies on enum order: the next enum value is the mode announced as unlocked.
            // MAYHEM_TIMED is excluded above, so no mode follows it.
            GameMode newGameMode = gameMode + 1;
            subTitle.text = $"NEW GAME MODE \"<color=yellow>{GetGameModeName(newGameMode)} MODE<color=white>\" UNLOCKED!";
            if (gameMode == GameMode.JOURNEY) {
                subTitle.text += "\n\"<color=yellow>CHALLENGES<color=white>\" UNLOCKED!";
            }
            subTitle.gameObject.LeanScale(Vector3.one * 1.015f, 0.5f).setEaseInOutSine().setLoopPingPong();
        } else {
            subTitle.text = "";
        }
        // In timed mayhem this text replaces any unlock notice set above. A stored best of -1
        // means no time is recorded yet for this difficulty, and a smaller gameTime is a new best.
        // E.g. best 95 and game 90 saves 90 and shows the beaten-PB message.
        if (gameMode == GameMode.MAYHEM_TIMED) {
            float bestTime = FBPP.GetFloat($"{gameMode.ToString()}_{difficulty.ToString()}_BestTime", -1f);
            float gameTime = GameManager.instance.gameTime;
            string bestTimeString = GameManager.instance.GetTimeString(bestTime);
            string gameTimeString = GameManager.instance.GetGameTime();
            if (bestTime == -1) {
                FBPP.SetFloat($"{gameMode.ToString()}_{difficulty.ToString()}_BestTime", gameTime);
                FBPP.Save();
                subTitle.text = "You won with a time of <color=yellow>" + GameManager.instance.GetGameTime() +
                                "<color=white>! Can you do even better?";
            } else if (gameTime < bestTime) {
                FBPP.SetFloat($"{gameMode.ToString()}_{difficulty.ToString()}_BestTime", gameTime);
                FBPP.Save();
                subTitle.text = "You beat your PB of " + bestTimeString + " with a new time of <color=yellow>" +
                                gameTimeString + "<color=white>!";
            } else {
                subTitle.text = "You won with a time of <color=yellow>" + GameManager.instance.GetGameTime()
                                + "<color=white>! Your best time is <color=yellow>" +
                                bestTimeString + "<color=white>.";
            }
               
        }
    }

    public string GetGameModeName(GameMode gameMode)
    {
        // E.g. MAYHEM_TIMED becomes "MAYHEM TIMED".
        return gameMode.ToString().Replace("_", " ");
    }

    
    public override void UpdateLeaderBoards() {
        base.UpdateLeaderBoards();
        if (GameManager.instance.challengeManager.enteredChallenge) {
            int previousChallengeScore = FBPP.GetInt("ChallengeScore1", 0);
            int challengeScore = GameManager.instance.challengeManager.currentDistance;
            // Only a strictly greater distance is saved and submitted, so a tie keeps the old
            // record and makes no leaderboard call.
            if (challengeScore > previousChallengeScore) {
                FBPP.SetInt("ChallengeScore1", challengeScore);
                GameManager.instance.challengeLeaderboard.ReplaceScore(challengeScore, (int)PersistenceManager.currentGameMode);
            }
        }
       
        
    }
}
