/*
 * Holds one die face's scene references: number image, tens overlay, text label and selection
 * marker.
 */
using TMPro;
using UnityEngine;

public class DiceFace : MonoBehaviour
{
    public GameObject image;
    public TextMeshPro text;
    public int index;
    public GameObject image10;
    public GameObject selectionImage;

    public void OnClick() {

    }
}
