/*
 * Fades the attached CanvasGroup's alpha to 0.5 over 0.3 s with a sine ease and ping-pongs it
 * forever.
 */
using UnityEngine;

public class BlinkingModule : MonoBehaviour
{
    public void Start()
    {
        GetComponent<CanvasGroup>().LeanAlpha(0.5f, 0.3f).setEaseInOutSine().setLoopPingPong();
    }
}
