/*
 * Holds a reference to a blur background block for the in-game menu.
 */
using Nova;
using UnityEngine;


public class IngameMenu : MonoBehaviour
{

    public UIBlock2D blurBackground;
}
