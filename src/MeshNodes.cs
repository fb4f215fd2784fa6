using UnityEngine;
using System.Collections.Generic;

//MeshNodes stores the nodes created from a navigation mesh
public class MeshNodes
{
    private int transformArrayId;

    private Transform navMesh;

    private Dictionary<Vector3, Node> nodeDictionary;

    private Node[] nodeArray;

    //our constructor 
    public MeshNodes(Node[] _nodeArray, Transform _navMesh, int _transformArrayId, Dictionary<Vector3, Node> _nodeDictionary)
    {
        transformArrayId = _transformArrayId;

        navMesh = _navMesh;

        nodeArray = _nodeArray;//the nodes of all vertices that form the triangles of the mesh

        nodeDictionary = _nodeDictionary;

        // Neighbours must be set before this runs, so costs line up with NeighbourArray by index.
        foreach (Node n in _nodeArray)
        {
            n.CalculateMovementCostToNeighbours(n.NeighbourArray);
        }
    }
    public int TransformArrayId//index of the transform in the array the nodes were created from
    {
        get { return transformArrayId; }
    }
    public Node[] NodeArray
    {
        get { return nodeArray; }
    }
    public Dictionary<Vector3, Node> NodeDictionary
    {
        get { return nodeDictionary; }
    }
    public Transform NavMesh
    {
        get { return navMesh; }
    }
}
