/*
 * Holds a flag that Player's triggers set while a player stands on the plate and DoorScript reads.
 */
using UnityEngine;

public class PreasurePlate : MonoBehaviour
{
    public bool activated;
}
