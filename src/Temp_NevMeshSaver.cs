using UnityEngine;

public class Temp_NevMeshSaver : MonoBehaviour
{
    public Transform[] navMeshes;

    /// <summary>
    /// Make sure to set this on the map itself in the data hiearchy!
    /// <para/>Setting this to someting else can lead to some very wonky behaviour!
    /// <para/>The first element is the first nav mesh in the hierachy, and it goes on downwards
    /// </summary>
    public MeshNodes[] allNavMeshes = new MeshNodes[0];

    private void Awake()
    {
        // Keeps the generated nodes alive across scene loads.
        DontDestroyOnLoad(transform.gameObject);

        // Nodes are built only when none were assigned beforehand.
        if (allNavMeshes.Length == 0)
        {
            Debug.Log("navMeshSaved");
            allNavMeshes = NodeCreator.CreateNodes(navMeshes);
            Debug.Log(allNavMeshes[0].NodeArray.Length);
        }
    }
}
