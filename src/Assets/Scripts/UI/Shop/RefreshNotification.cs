using UnityEngine;
using UnityEngine.UI;

/* 
 * Shows a floating notification that fades in once,
 * and fades out again when the offers are refreshed
*/
public class RefreshNotification : MonoBehaviour {
	public bool isOpen = false;

    // True once it has been shown at least once
    public bool hasBeenShown = false;

    public void Start() {
    	gameObject.GetComponent<CanvasGroup>().alpha = 0;

    	GameEvents.instance.OnRefreshed += OnRefreshed;
    }

    public void Open(float delay) {
    	// Shown at most once. hasBeenShown is set only when the fade-in finishes, so closing
    	// before then allows another Open.
    	if (isOpen || hasBeenShown) {
    		return;
    	}

    	isOpen = true;
    	// Cancels a running fade so the new one is not overridden.
    	LeanTween.cancel(gameObject);
    	gameObject.GetComponent<CanvasGroup>().alpha = 0;
	    gameObject.GetComponent<CanvasGroup>().LeanAlpha(1, 0.2f).setEaseInOutSine().setDelay(delay).setOnComplete(() => {
	    	hasBeenShown = true;
	    });
    }

    public void Close() {
    	isOpen = false;
    	LeanTween.cancel(gameObject);
	    gameObject.GetComponent<CanvasGroup>().LeanAlpha(0, 0.2f).setEaseInOutSine();
    }

    // Refresh notification is removed after refreshing
    public void OnRefreshed(int count) {
    	if (isOpen) {
    		Close();
    	}
    }
}
