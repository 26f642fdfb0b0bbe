/*
 * Each frame copies the watched button's rendered tint color onto this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageColorFollower : MonoBehaviour
{

    public Image targetImage;

    void Update()
    {
        GetComponent<Image>().color = targetImage.GetComponent<Button>().targetGraphic.canvasRenderer.GetColor();
    }

}
