/*
 * Each frame, checks the direct children that have a PreasurePlate and removes this game object
 * once all of them are activated. Children without one are ignored, so with no plates the object
 * goes on the first frame.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        bool allPreasurePlatesActivated = true;
        foreach (Transform child in transform)
        {
            if (child.GetComponent<PreasurePlate>() != null)
            {
                if (!child.GetComponent<PreasurePlate>().activated)
                {
                    allPreasurePlatesActivated = false;
                }
            }
        }
        if (allPreasurePlatesActivated)
        {
            Destroy(this.gameObject);
        }
    }
}
