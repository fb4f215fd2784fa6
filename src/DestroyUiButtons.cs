/*
 * Empties UiButtonDisplay from the front, destroying each listed object, and also destroys this
 * component.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyUiButtons : MonoBehaviour
{
    public List<GameObject> UiButtonDisplay;
    public void DestoryUiDisplay()
    {
        while (UiButtonDisplay.Count > 0)
        {
            GameObject uiButton = UiButtonDisplay[0];
            UiButtonDisplay.RemoveAt(0);
            Destroy(uiButton);
            Destroy(this);
        }
    }
}
