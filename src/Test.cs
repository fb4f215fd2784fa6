using UnityEngine;

/// <summary>
/// Holds no behaviour.
/// </summary>
public class Test : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }
}
