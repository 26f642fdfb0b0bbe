/*
 * Plays a staggered reveal of big texts over a background whenever GameEvents reports a roll
 * acquired. All texts hide and the background shows, then after appearDelay the texts turn on one
 * by one, and the background hides appearTime plus stayTime later.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;


public class BigTextAnimation : MonoBehaviour
{

    public List<GameObject> bigTexts = new List<GameObject>();

    public GameObject background;
    public float appearTime;
    public float stayTime;
    public float appearDelay;

    public void Start()
    {
        GameEvents.instance.OnRollAcquired += OnRollAcquired;
    }

    public void StartAnimation()
    {

        foreach (GameObject bigText in bigTexts)
        {
            bigText.SetActive(false);
        }

        background.SetActive(true);

        LeanTween.delayedCall(appearDelay, AppearTexts);
    }

    public void AppearTexts()
    {

        //Appear each second the time divided by the number of texts


        float delay = appearTime / (bigTexts.Count - 1);

        // Spacing splits appearTime into Count-1 gaps, so the last text appears exactly at
        // appearTime: appearTime 1 with 5 texts gives delays 0, 0.25, 0.5, 0.75 and 1.
        for (int i = 0; i < bigTexts.Count; i++)
        {
            GameObject bigText = bigTexts[i];

            //We start for 0 and we go by delay in delay
            float textAppearDelay = delay * i;
            float appearSymmetricDelay = delay * (bigTexts.Count - 1 - i);

            Debug.Log(bigText.name + "Delay: " + textAppearDelay + " Symmetric: " + appearSymmetricDelay + " Stay: " + stayTime);

            LeanTween.delayedCall(textAppearDelay, () =>
            {
                bigText.SetActive(true);
            });
        }

        // Texts stay active after the background hides; only the next StartAnimation turns them
        // off.
        LeanTween.delayedCall(appearTime + stayTime, () =>
        {
            background.SetActive(false);
        });

    }

    public void OnRollAcquired(int rollAcquiredCount, long pointsRequired)
    {
        StartAnimation();
    }

}
