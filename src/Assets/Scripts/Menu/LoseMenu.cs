/*
 * Fills the lose screen's title and subtitle after the shared FinalMenu setup. It compares the
 * tiles covered, taken as the block count, with a best score and picks one message case. The best
 * is read from the single key BestScore whatever the mode, then raised to 1500 or 2500 by unlock
 * flags. It is written back only on a first result or a new record. Messages come from template
 * pools, and FormatSubtitleText swaps their placeholders for color-tagged numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoseMenu : FinalMenu
{
    /// <summary>
    /// Fallback pool for results far below the best; each template uses only {currentScore} and
    /// {bestScore}.
    /// </summary>
    List<string> standardStrings = new List<string>()
    {
        "You covered {currentScore} tiles. Once you managed to cover {bestScore}. Ask yourself: where did it all go wrong?",
        "You covered {currentScore} tiles. Your best distance is {bestScore}. What's happening here?",
        "You reached {currentScore} tiles. Remember when you got to {bestScore}? Good times.",
        "You reached {currentScore} tiles. Didn't you reach {bestScore} at some point?",
        "My code tells me you reached {bestScore} tiles at some point, so what is this {currentScore} all about?",
        "You reached {currentScore} tiles. Your best is {bestScore}. I'm sure your next roll would have been legendary.",
        "You reached {currentScore} tiles. Your best is {bestScore}. We'll get 'em next time.",
        "You reached {currentScore} tiles. Your best is {bestScore}. Let's say your dice wasn't feeling it this round.",
        "You reached {currentScore} tiles. Your best is {bestScore}. You're getting there, I can feel it."
    };

    /// <summary>
    /// Shown with fullColor, so the whole sentence appears in yellow.
    /// </summary>
    string sameScoreString = "You reached {currentScore} tiles. Your best is {bestScore}. Did you really just get the same score?";

    List<string> superCloseToBestStrings = new List<string>()
    {
        "You covered {currentScore} tiles. Your best is {bestScore}. What?! You were this close to a new record?"
    };
    List<string> closeToBestStrings = new List<string>()
    {
        "You reached {currentScore} tiles. Your best is {bestScore}. So close to a new record, you can do it!"
    };
    /// <summary>
    /// Chosen when the run came within 500 tiles of maxScore but was over 100 short of the best.
    /// </summary>
    List<string> spaceStrings = new List<string>()
    {
        "You reached {currentScore} tiles. Your best is {bestScore}. That needed just a few more rolls... Heartbreaking.",
        "You reached {currentScore} tiles. Your best is {bestScore}. That portal ain't good for nothing.",
        "You reached {currentScore} tiles. Your best is {bestScore}. You were so close to the end...",
        "You got to {currentScore} tiles. Your best is {bestScore}. YOU HAVE BEEN CONSUMED BY THE VOID."
    };

    public override void Open(bool isSurrender)
    {
        base.Open(isSurrender);
        if (isSurrender)
        {
            title.text = "Chance got the better of you.";
        }

        GameMode gameMode = PersistenceManager.currentGameMode;
        int modeWins = FBPP.GetInt(gameMode.ToString(), 0);

        // Comparing with STANDARD relies on enum declaration order: every mode declared after
        // STANDARD uses 2500.
        int maxScore = 1500;
        if (PersistenceManager.currentGameMode > GameMode.STANDARD)
        {
            maxScore = 2500;
        }

        bool hasStandard = FBPP.GetInt(Unlocks.STANDARD.ToString(), 0) > 0;
        bool hasJourney = FBPP.GetInt(Unlocks.JOURNEY.ToString(), 0) > 0;

        if (PersistenceManager.currentGameMode == GameMode.MAYHEM_TIMED)
        {
            // Runs after the surrender title is set, so on this mode a run reaching 900 gameTime
            // shows this title even when surrendered.
            if (GameManager.instance.gameTime >= 900f)
            {
                title.text = "You were too slow...";
            }
        }

        int thisBestScore = FBPP.GetInt("BestScore", 0);
        int tilesCovered = GameManager.instance.blockManager.blocks.Count;

        // Unlock flags override the stored best. For example, a stored 800 with STANDARD unlocked
        // becomes 1500 in any mode. In a mode after STANDARD with JOURNEY unlocked, it becomes
        // 2500 whatever was stored.
        if (hasStandard)
        {
            if (gameMode == GameMode.STANDARD)
            {
                thisBestScore = 1500;
            }
            else
            {
                thisBestScore = Mathf.Max(thisBestScore, 1500);
            }
        }
        if (hasJourney && gameMode > GameMode.STANDARD)
        {
            thisBestScore = 2500;
        }

        // Positive when short of the best; for example, a best of 1500 and 1390 tiles gives 110.
        int distanceToBestScore = thisBestScore - tilesCovered;

        // Order matters: zero tiles beats every other case, and the first-result case only runs
        // when no unlock flag has lifted the best above zero.
        if (tilesCovered == 0)
        {
            subTitle.text = "You didn't even get to the first tile! Jesus.";
        }
        else if (thisBestScore == 0)
        {
            subTitle.text = "You got to a distance of <color=yellow>" + tilesCovered + " <color=white>tiles! Let's see if you can hit " + (tilesCovered + 1) + " next time.";
            FBPP.SetInt("BestScore", tilesCovered);
            FBPP.Save();
        }
        else if (tilesCovered > thisBestScore)
        {
            // Stores the raw tile count even when the best it beat was an unlock value; the
            // subtitle then pulses between scale 1 and 1.015.
            FBPP.SetInt("BestScore", tilesCovered);
            FBPP.Save();
            subTitle.text = "<color=yellow>NEW PERSONAL BEST! " + tilesCovered + " TILES COVERED!<color=white>";
            subTitle.gameObject.LeanScale(Vector3.one * 1.015f, 0.4f).setEaseInOutSine().setLoopPingPong();
        }
        else if (distanceToBestScore == 0)
        {
            subTitle.text = FormatSubtitleText(sameScoreString, tilesCovered, thisBestScore, maxScore, true);
        }
        else if (thisBestScore > tilesCovered && distanceToBestScore <= 20)
        {
            // Reached when the best is 1 to 20 tiles away, such as a best of 1200 and 1190 tiles;
            // a gap of 21 to 100 falls to the next case.
            subTitle.text = GetRandomFormattedSubtitleText(superCloseToBestStrings, tilesCovered, thisBestScore, maxScore, false);
        }
        else if (thisBestScore > tilesCovered && distanceToBestScore <= 100)
        {
            subTitle.text = GetRandomFormattedSubtitleText(closeToBestStrings, tilesCovered, thisBestScore, maxScore, false);
        }
        else if (tilesCovered >= maxScore - 500)
        {
            // Only reached when more than 100 short of the best; with maxScore 1500 this needs at
            // least 1000 tiles, such as 1050 against a best of 1500.
            subTitle.text = GetRandomFormattedSubtitleText(spaceStrings, tilesCovered, thisBestScore, maxScore, false);
        }
        else
        {
            subTitle.text = GetRandomFormattedSubtitleText(standardStrings, tilesCovered, thisBestScore, maxScore, false);
        }

        subTitle.gameObject.SetActive(true);
    }

    public string GetRandomFormattedSubtitleText(List<string> strings, int currentScore, int bestScore, int maxScore, bool fullColor)
    {
        // The integer Range excludes its upper bound, so the index runs from 0 to Count-1; strings
        // must not be empty.
        int randomIndex = Random.Range(0, strings.Count);
        return FormatSubtitleText(strings[randomIndex], currentScore, bestScore, maxScore, fullColor);
    }

    public string FormatSubtitleText(string text, int currentScore, int bestScore, int maxScore, bool fullColor)
    {
        int difference = bestScore - currentScore;
        string finalText = text;
        // Each score is turned yellow and then switched back to white, so only the numbers stand
        // out. {maxScore} and {difference} get plain numbers, and a template without a placeholder
        // is left unchanged.
        finalText = finalText.Replace("{currentScore}", "<color=yellow>" + currentScore + "<color=white>");
        finalText = finalText.Replace("{bestScore}", "<color=yellow>" + bestScore + "<color=white>");
        finalText = finalText.Replace("{maxScore}", maxScore + "");
        finalText = finalText.Replace("{difference}", difference + "");

        // Strips every color tag, including any in the template itself, and wraps the whole text
        // in one yellow span.
        if (fullColor)
        {
            finalText = finalText.Replace("<color=white>", "");
            finalText = finalText.Replace("<color=yellow>", "");
            finalText = "<color=yellow>" + finalText + "<color=white>";
        }

        return finalText;
    }
}
