/*
 * Runs the first-play tutorial as an ordered chain of child panels, tracked by the FBPP "Tutorial"
 * flag. Awake activates it only when the flag is 0, and Start opens the first panel after 0.7 s.
 * Each panel's Close advances to the next, and when no panel is left, EndTutorial sets the flag.
 * The first roll and the first bought upgrade each close the current panel once. IsDisableInput
 * lets other code block input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    public List<TutorialPanel> tutorialPanels = new List<TutorialPanel>();

    public TutorialPanel currentPanel;

    public bool boughtUpgrade;
    public bool rolled;

    public GameObject raycastBlocker;


    public bool isTutorialActive = false;


    public bool IsDisableInput()
    {
        if(!isTutorialActive)
            return false;

        // Input stays blocked until the current panel's continue timer has finished.
        if(!currentPanel.continueTimerIsDone)
            return true;
        
        return currentPanel.disableInput;
    }

    public void Awake()
    {
        // FBPP must be initialised before the flag is read.
        PlayerPrefsUtils.TryInitializeFBPP();
        isTutorialActive = false;
        if(FBPP.GetInt("Tutorial", 0) == 0)
        {
            isTutorialActive = true;
            gameObject.GetComponent<CanvasGroup>().alpha = 1;
            gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
            gameObject.GetComponent<CanvasGroup>().interactable = true;
            // Panels are taken in hierarchy order. At least one child panel must exist for the
            // first index below.
            tutorialPanels = new List<TutorialPanel>(GetComponentsInChildren<TutorialPanel>());

            foreach(var panel in tutorialPanels)
                panel.gameObject.SetActive(false);

            currentPanel = tutorialPanels[0];

        }
        else
        {
            // An object deactivated in Awake never reaches Start, so no events are subscribed.
            gameObject.SetActive(false);
        }
    }

    public void Start()
    {
        LeanTween.delayedCall(0.7f, ()=>{
            OpenNext(true);
        });
        GameEvents.instance.OnRoll += OnRoll;
        GameEvents.instance.OnNewUpgrade += OnNewUpgrade;
    }


    public void OpenNext(bool isStart)
    {
        int index = tutorialPanels.IndexOf(currentPanel);
        if(isStart)
        {
            // isStart forces the first panel, whatever currentPanel holds.
            index = -1;
        }
        if(index + 1 < tutorialPanels.Count)
        {
            currentPanel = tutorialPanels[index + 1];
            currentPanel.Open(0.2f);
            // Each panel decides whether the full-screen blocker covers the rest of the UI.
            if(currentPanel.blockRaycast)
                raycastBlocker.SetActive(true);
            else
                raycastBlocker.SetActive(false);
        }
        else
        {
            EndTutorial();
        }
    }

    public void EndTutorial()
    {
        isTutorialActive = false;
        raycastBlocker.SetActive(false);
        FBPP.SetInt("Tutorial", 1);
        // Deactivates after 1 s, which outlasts the last panel's 0.4 s fade-out.
        LeanTween.delayedCall(1f, ()=>{gameObject.SetActive(false);});
        GameEvents.instance.OnRoll -= OnRoll;
        GameEvents.instance.OnNewUpgrade -= OnNewUpgrade;
        // Saves the flag at once, so the tutorial is skipped on the next launch.
        FBPP.Save();

    }


    public void OnNewUpgrade(Upgrade upgrade)
    {
        // Each flag makes its event close a panel only the first time.
        if(!boughtUpgrade)
        {
            boughtUpgrade = true;
            currentPanel.Close();
        }
    }

    public void OnRoll(List<Tile> tiles, Dice dice, Roll roll)
    {
        if(!rolled)
        {
            rolled = true;
            currentPanel.Close();
        }
    }
}
