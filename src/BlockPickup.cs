/*
 * Counts timeToBlock down each frame, then removes only this component and leaves the object in
 * place.
 */
using UnityEngine;

public class BlockPickup : MonoBehaviour
{
    /// <summary>
    /// Player id whose pickups of this object are ignored while this component exists.
    /// </summary>
    public int IDToBlock;
    [SerializeField]
    private float timeToBlock;

    void Update()
    {
        timeToBlock -= Time.deltaTime;
        if(timeToBlock <= 0)
        {
            Destroy(this);
        }
    }
}
