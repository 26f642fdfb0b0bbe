/*
 * Each frame, copies the reference RectTransform's size and world position onto the background, so
 * the background follows the reference's layout.
 */
using UnityEngine;

public class TextBox : MonoBehaviour
{
    public GameObject backgroundReference;
    public GameObject background;

    public void Update()
    {
        background.GetComponent<RectTransform>().sizeDelta = new Vector2(backgroundReference.GetComponent<RectTransform>().rect.width, backgroundReference.GetComponent<RectTransform>().rect.height);

        background.GetComponent<RectTransform>().position = backgroundReference.GetComponent<RectTransform>().position;
    }
}
