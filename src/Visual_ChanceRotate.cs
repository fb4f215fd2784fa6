/*
 * At Start, turns the object about RotationAxis by 90 degrees times a random whole number from 0
 * to 4.
 */
using UnityEngine;

public class Visual_ChanceRotate : MonoBehaviour
{
    public Vector3 RotationAxis = new Vector3 (0, 0, 1);

    void Start()
    {
        Rotate();
    }

    void Rotate()
    {

        // For example, Random.value 0.6 gives 2.4, which rounds to 2, a 180-degree turn.
        float rotateTimes = Mathf.Round(Random.value * 4);
        transform.Rotate(RotationAxis, 90 * rotateTimes);
    }
}
