/*
 * Runs the dice-face selection step for queued upgrades. OnStartDiceFaceSelection queues an
 * upgrade and opens the panel, which fades in and moves the dice container into itself at four
 * times scale. The player clicks a face and then confirms, which writes that face's index into the
 * front upgrade. The next queued upgrade reopens the panel in place without re-animating, and when
 * the queue empties Close moves the dice back, resets them and raises FinishDiceFaceSelection.
 */
using MoreMountains.Feedbacks;
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class DiceSelectionPanel : MonoBehaviour
{

    public bool isOpen = false;

    public bool isSelecting = false;

    public DiceRoller diceRoller;
    public GameObject diceContainer;
    public GameObject parentDiceContainer;

    public GameObject selectionButton;

    public DiceFace selectedDiceFace;

    public TextMeshProUGUI selectionButtonText;

    /// <summary>
    /// Upgrades waiting for a face choice; index 0 is the one being chosen for.
    /// </summary>
    public List<Upgrade> upgradeQueue = new List<Upgrade>();

    /// <summary>
    /// openAgain is true when moving to the next queued upgrade while already open; it skips both
    /// the early return and the intro animation.
    /// </summary>
    public void Open(bool openAgain)
    {
        if (isOpen && !openAgain)
        {
            return;
        }

        isOpen = true;

        isSelecting = true;

        // Needs a non-empty queue, which both callers ensure, one by adding first and the other by
        // checking Count.
        Upgrade upgrade = upgradeQueue[0];

        LeanTween.cancel(gameObject);

        GetComponent<CanvasGroup>().interactable = true;
        GetComponent<CanvasGroup>().blocksRaycasts = true;


        LeanTween.cancel(selectionButton);
        selectionButton.GetComponent<CanvasGroup>().alpha = 0.3f;
        selectionButton.GetComponent<CanvasGroup>().interactable = false;

        //Move dice container to this gameobject to be rendered properly
        diceContainer.transform.SetParent(transform);

        RectTransform diceRectTransform = diceContainer.GetComponent<RectTransform>();

        //Cancel LeanTweens
        LeanTween.cancel(diceContainer);

        selectionButtonText.text = upgrade.GetValueDescription();

        // Start values are captured now so the tween interpolates from wherever the container
        // currently sits.
        Vector3 currentDiceScale = diceRectTransform.localScale;
        Vector2 currentDiceAnchoredPosition = diceRectTransform.anchoredPosition;



        // On a reopen the container is already in place, so only the previous face highlight is
        // cleared.
        if (openAgain)
        {

            foreach (DiceFace diceFace in diceRoller.diceFaces)
            {
                diceFace.selectionImage.SetActive(false);
            }

            return;
        }



        // Panel fade and container move both last 0.5 s; the container goes to anchored (0, 90) at
        // scale 4.
        GetComponent<CanvasGroup>().LeanAlpha(1, 0.5f).setEaseInOutSine();

        //Scale difference
        LeanTween.value(diceContainer, 0, 1, 0.5f).setEaseInOutSine().setOnUpdate((float value) =>
        {
            diceRectTransform.anchoredPosition = Vector2.Lerp(currentDiceAnchoredPosition, new Vector2(0, 90), value);
            diceRectTransform.localScale = Vector3.Lerp(currentDiceScale, new Vector3(4, 4, 4), value);
        });

    }

    public void Close()
    {
        if (!isOpen)
        {
            return;
        }

        isOpen = false;

        isSelecting = false;

        //Cancel LeanTweens
        LeanTween.cancel(gameObject);

        GetComponent<CanvasGroup>().interactable = false;
        GetComponent<CanvasGroup>().blocksRaycasts = false;

        LeanTween.cancel(selectionButton);
        selectionButton.GetComponent<CanvasGroup>().interactable = false;
        selectionButton.GetComponent<CanvasGroup>().LeanAlpha(0.3f, 0.3f).setEaseInOutSine();



        //Cancel LeanTweens
        LeanTween.cancel(diceContainer);
        //Parent dice back
        diceContainer.transform.SetParent(parentDiceContainer.transform);

        // Reparenting happens before the position is read, so the tween starts from the
        // container's values under its original parent.
        RectTransform diceRectTransform = diceContainer.GetComponent<RectTransform>();

        Vector3 currentDiceScale = diceRectTransform.localScale;
        Vector2 currentDiceAnchoredPosition = diceRectTransform.anchoredPosition;

        foreach (DiceFace diceFace in diceRoller.diceFaces)
        {
            diceFace.selectionImage.SetActive(false);
        }

        GetComponent<CanvasGroup>().LeanAlpha(0, 0.5f).setEaseInOutSine();

        //Scale difference
        LeanTween.value(diceContainer, 0, 1, 0.5f).setEaseInOutSine().setOnUpdate((float value) =>
        {
            diceRectTransform.anchoredPosition = Vector2.Lerp(currentDiceAnchoredPosition, new Vector2(0, 0), value);
            diceRectTransform.localScale = Vector3.Lerp(currentDiceScale, new Vector3(1, 1, 1), value);
        });

        // Raised at once, while the 0.5 s return animation is still running.
        GameEvents.instance.FinishDiceFaceSelection();
    }

    /// <summary>
    /// Highlights only the clicked face and remembers it; the confirm button lights up and becomes
    /// usable.
    /// </summary>
    public void OnClickDiceFace(DiceFace diceFace)
    {
        if (!isSelecting)
        {
            return;
        }




        GameManager.instance.soundManager.PlaySound(Sound.DICE_PANEL_SELECT);


        diceFace.selectionImage.SetActive(true);

        foreach (DiceFace d in diceRoller.diceFaces)
        {
            if (d != diceFace)
            {
                d.selectionImage.SetActive(false);
            }
        }

        selectedDiceFace = diceFace;

        selectionButton.GetComponent<CanvasGroup>().LeanAlpha(1f, 0.3f).setEaseInOutSine();
        selectionButton.GetComponent<CanvasGroup>().interactable = true;
    }

    public void PressFinishSelectionButton()
    {
        if (!isSelecting)
        {
            return;
        }

        GameManager.instance.soundManager.PlaySound(Sound.DICE_PANEL_CONFIRM);

        isSelecting = false;

        // The chosen face's index is stored in the front upgrade before it leaves the queue, and
        // materials are refreshed to show it.
        upgradeQueue[0].currentInt = selectedDiceFace.index;

        selectionButton.GetComponent<CanvasGroup>().LeanAlpha(0.3f, 0.3f).setEaseInOutSine();
        selectionButton.GetComponent<CanvasGroup>().interactable = false;

        diceRoller.UpdateMaterials();

        upgradeQueue.RemoveAt(0);

        if (upgradeQueue.Count > 0)
        {
            Open(true);
        }
        else
        {
            Close();
        }

    }

    public void Start()
    {
        GameEvents.instance.OnStartDiceFaceSelection += OnStartDiceFaceSelection;
        // The panel starts invisible and ignores input until the first Open.
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().interactable = false;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnStartDiceFaceSelection(Upgrade upgrade)
    {
        upgradeQueue.Add(upgrade);
        // If the panel is already open, Open returns early and this upgrade waits in the queue
        // until earlier ones are confirmed.
        Open(false);
    }



}
