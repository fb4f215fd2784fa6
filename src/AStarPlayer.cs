using UnityEngine;

/// <summary>
/// Holds only empty methods.
/// </summary>
public class AStarPlayer : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void GetNearbyNode(Mesh _navMesh)//we get the nearby node of our player
    {

    }
}
