using UnityEngine;

/// <summary>
/// Builds a node graph for each mesh at start but keeps the result private.
/// </summary>
public class NavMeshes : MonoBehaviour
{
    //declaring variables

    public Transform[] navMesh; //transforms holding the meshes the nodes are created from
    private MeshNodes[] allNavMeshes;

    // Use this for initialization
    void Start()
    {   
        allNavMeshes = NodeCreator.CreateNodes(navMesh);
    }
}
