/*
 * Panel that appears instantly at full opacity and, on close, fades out over 0.3 s before
 * deactivating.
 */
using UnityEngine;

public class JapanesePanel : MonoBehaviour
{

    public void Open()
    {
        gameObject.SetActive(true);
        gameObject.GetComponent<CanvasGroup>().alpha = 1;
    }

    public void Close()
    {
        gameObject.GetComponent<CanvasGroup>().LeanAlpha(0, 0.3f).setEaseInOutSine().setOnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
