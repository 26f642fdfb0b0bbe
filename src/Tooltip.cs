/*
 * Renders a tooltip panel that follows the mouse. SetText chooses a corner pivot from the cursor's
 * position, places the panel at once and fills the header and content fields, hiding any that are
 * empty. It then turns on the fixed-width layout only when the longest line exceeds the wrap
 * limit. Update keeps the panel offset 20 pixels from the cursor every frame, on the side given by
 * the pivot. Awake records the inspector's wrap limit and width as defaults.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class Tooltip : MonoBehaviour
{
    public TextMeshProUGUI headerField;
    public TextMeshProUGUI contentField;
    public LayoutElement layoutElement;

    public RectTransform rectTransform;

    public int chararacterWrapLimit;

    [HideInInspector]
    public int originalCharacterWrapLimit;
    [HideInInspector]
    public float originalCustomWidth;

    public Camera canvasCamera;


    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // These saved defaults are restored whenever SetText receives 0 for either setting.
        originalCharacterWrapLimit = chararacterWrapLimit;
        originalCustomWidth = layoutElement.preferredWidth;
        // Starts hidden; TooltipSystem activates it on Show.
        gameObject.SetActive(false);
    }
       
    public void SetText(string header, string content, int newChararacterWrapLimit, int customWidth)
    {
        // The pivot must be set before positioning, because Update picks its offset direction from
        // it.
        SetPivot();
        // Positions the panel now instead of waiting a frame at its old spot.
        Update();
        if(newChararacterWrapLimit != 0)
        {
            chararacterWrapLimit = newChararacterWrapLimit;
        }
        else
        {
            chararacterWrapLimit = originalCharacterWrapLimit;
        }

        if (string.IsNullOrEmpty(header))
        {
            headerField.text = "";
            headerField.gameObject.SetActive(false);
        }
        else
        {
            headerField.gameObject.SetActive(true);
            headerField.text = header;
        }

        if (string.IsNullOrEmpty(content))
        {
            contentField.gameObject.SetActive(false);
        }
        else
        {
            contentField.gameObject.SetActive(true);
            contentField.text = content;
        }

        // Assigned even when empty, so the line measurement below reads the current content.
        contentField.text = content;

        int headerLength = headerField.text.Length;
        int contentLength = 0;
        // Finds the longest line; for example, "ab\ncdef" gives 4.
        string[] lines = contentField.text.Split(new char[] { '\n' });
        foreach (string line in lines)
        {
            if (line.Length > contentLength)
            {
                contentLength = line.Length;
            }
        }

        if(customWidth > 0)
        {
            layoutElement.preferredWidth = customWidth;
        }
        else
        {
            layoutElement.preferredWidth = originalCustomWidth;
        }


        // For example, with a limit of 30 and a longest line of 42 characters, the layout element
        // is enabled and its preferred width applies. Shorter text leaves it off and sizes
        // naturally.
        layoutElement.enabled = (headerLength > chararacterWrapLimit ||contentLength > chararacterWrapLimit) ? true : false;



    }
    void Update()
    {
        Vector2 pos = Input.mousePosition;
        float xOffset = 20;
        float yOffset = 20;

        // With a right or top pivot, the offset flips so the panel grows away from the cursor.
        if(rectTransform.pivot.x == 1)
        {
            xOffset = -20;
        }

        if(rectTransform.pivot.y == 1)
        {
            yOffset = -20;
        }




        // Converts to world space at the canvas camera's near clip plane.
        Vector3 newPos = canvasCamera.ScreenToWorldPoint(new Vector3(pos.x + xOffset, pos.y + yOffset, canvasCamera.nearClipPlane));

        transform.position = newPos;

    }

    public void SetPivot()
    {
        Vector2 mousePos = Input.mousePosition;
        
        // Normalised cursor position from 0 to 1.
        float pivotX = mousePos.x / Screen.width;
        float pivotY = mousePos.y / Screen.height;

        float x;
        // In the right 20% of the screen the pivot moves to the right, so the panel extends
        // leftward. For example, 1700/1920 ≈ 0.885 gives x = 1.
        if(pivotX < 0.8)
        {
            x = 0;
        }
        else
        {
            x = 1;
        }


        float y;
        // Below 24% of the height the pivot is at the bottom and the panel extends upward;
        // elsewhere it hangs below the cursor.
        if(pivotY < 0.24)
        {
            y = 0;
        }
        else
        {
            y = 1;
        }


        rectTransform.pivot = new Vector2(x, y);
    }


}
