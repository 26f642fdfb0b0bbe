/*
 * Shows the account's rank emblem on rankIcon's Image: it is set from the current rank at start,
 * then swapped to each rank-up event's rank.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UserPanel : MonoBehaviour
{
    public GameObject rankIcon;

    public void Start()
    {
        GameEvents.instance.OnRankUp += OnRankUp;

        // rankIcon must carry an Image component.
        rankIcon.GetComponent<Image>().sprite = MenuManager.instance.accountManager.GetCurrentRank().emblemIcon;
    }

    public void OnRankUp(Rank rank)
    {
        rankIcon.GetComponent<Image>().sprite = rank.emblemIcon;
    }
}
