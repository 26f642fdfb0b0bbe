/*
 * Shows the panel instantly; on close, fades the main menu back in while fading this panel out,
 * and deactivates the panel only once its fade ends.
 */
using MoreMountains.Feedbacks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UpdatePanel : MonoBehaviour {
    public void Open()
    {
        gameObject.SetActive(true);
    }
    
    public void Close()
    {
        MenuManager.instance.mainMenu.GetComponent<CanvasGroup>().LeanAlpha(1f, 0.3f).setEaseInOutSine();
        gameObject.GetComponent<CanvasGroup>().LeanAlpha(0f, 0.3f).setEaseInOutSine().setOnComplete(
            () => { gameObject.SetActive(false); });
    }
}
