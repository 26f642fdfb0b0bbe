/*
 * Resets a leaderboard row by hiding its five mode and category images, skipping any reference
 * left unassigned so a row may omit some of them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomLeaderboardEntry : MonoBehaviour
{
    public GameObject raysImage;
    public GameObject tilesImage;
    public GameObject rollsImage;

    public GameObject timedImage;
    public GameObject challengeImage;

    public void Initialize() {
        if (raysImage != null) {
            raysImage.SetActive(false);
        }

        if (tilesImage != null) {
            tilesImage.SetActive(false);
        }

        if (rollsImage != null) {
            rollsImage.SetActive(false);
        }

        if (timedImage != null) {
            timedImage.SetActive(false);
        }

        if (challengeImage != null) {
            challengeImage.SetActive(false);
        }

    }
}
