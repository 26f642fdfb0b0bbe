/*
 * Sets the lose screen title like LoseMenu, then builds the subtitle by concatenation against the
 * stored BestScore alone. There is no unlock-based floor and no FBPP.Save call. A run below the
 * best gets one of five fixed messages chosen at random.
 */
using UnityEngine;

public class LoseMenuOld : FinalMenu
{
    public override void Open(bool isSurrender)
    {
        base.Open(isSurrender);
        if (isSurrender)
        {
            title.text = "Chance got the better of you.";
        }

        // Only used by the roll 2 message; modes declared after STANDARD use 2500.
        int maxScore = 1500;
        if (PersistenceManager.currentGameMode > GameMode.STANDARD)
        {
            maxScore = 2500;
        }



        if (PersistenceManager.currentGameMode == GameMode.MAYHEM_TIMED)
        {
            if (GameManager.instance.gameTime >= 900f)
            {
                title.text = "You were too slow...";
            }
        }

        // Checked before the zero-tile case. With no best stored, a run of 0 tiles therefore shows
        // "distance of 0" and stores 0, so the next run meets this branch again.
        if (FBPP.GetInt("BestScore", 0) == 0)
        {
            subTitle.text = "You got to a distance of <color=yellow>" + GameManager.instance.blockManager.blocks.Count + " <color=white>tiles! Let's see if you can hit " + (GameManager.instance.blockManager.blocks.Count + 1) + " next time.";
            FBPP.SetInt("BestScore", GameManager.instance.blockManager.blocks.Count);
        }
        else if (GameManager.instance.blockManager.blocks.Count == 0)
        {
            subTitle.text = "You didn't even get to the first tile! Jesus.";
        }
        else if (GameManager.instance.blockManager.blocks.Count > FBPP.GetInt("BestScore", 0))
        {
            // A new record overwrites the key and pulses the subtitle between scale 1 and 1.015.
            FBPP.SetInt("BestScore", GameManager.instance.blockManager.blocks.Count);
            subTitle.text = "<color=yellow>NEW PERSONAL BEST! " + GameManager.instance.blockManager.blocks.Count + " TILES COVERED!<color=white>";
            subTitle.gameObject.LeanScale(Vector3.one * 1.015f, 0.4f).setEaseInOutSine().setLoopPingPong();
        }
        else
        {
            // The upper bound is exclusive, so roll is 0 to 4 and exactly one branch below
            // matches.
            int roll = UnityEngine.Random.Range(0, 5);

            if (roll == 0)
            {
                subTitle.text = "You got to a distance of <color=yellow>" + GameManager.instance.blockManager.blocks.Count + " <color=white>tiles. Your best is <color=yellow>" + FBPP.GetInt("BestScore", 0) + "<color=white>. Can you beat it?";
            }
            else if (roll == 1)
            {
                subTitle.text = "You got to a distance of <color=yellow>" + GameManager.instance.blockManager.blocks.Count + " <color=white>tiles. Your best is <color=yellow>" + FBPP.GetInt("BestScore", 0) + "<color=white>. You got this!!";
            }
            else if (roll == 2)
            {
                // Offers maxScore, 1500 or 2500, as the next target.
                subTitle.text = "You got to a distance of <color=yellow>" + GameManager.instance.blockManager.blocks.Count + " <color=white>tiles. Your best is <color=yellow>" + FBPP.GetInt("BestScore", 0) + "<color=white>. Your next is " + maxScore + "?";
            }
            else if (roll == 3)
            {
                subTitle.text = "You covered <color=yellow>" + GameManager.instance.blockManager.blocks.Count + " <color=white>tiles. Once you managed to cover <color=yellow>" + FBPP.GetInt("BestScore", 0) + "<color=white>. Ask yourself: where did it all go wrong?";
            }
            else if (roll == 4)
            {
                subTitle.text = "You covered <color=yellow>" + GameManager.instance.blockManager.blocks.Count + " <color=white>tiles. Your best distance is <color=yellow>" + FBPP.GetInt("BestScore", 0) + "<color=white>. What's happening here?";
            }
        }



        subTitle.gameObject.SetActive(true);
    }
}
