/*
 * When this object is destroyed, every object listed in UiButtons is destroyed as well, and the
 * list is emptied.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorDestoryUi : MonoBehaviour
{
    public List<GameObject> UiButtons;

    private void OnDestroy()
    {
        while (UiButtons.Count > 0)
        {
            GameObject uiButton = UiButtons[0];
            UiButtons.RemoveAt(0);
            Destroy(uiButton);
        }
    }
}
