/*
 * Represents a navigation mesh vertex as a search node holding its local position, the triangles
 * it belongs to, its neighbours with a cost to each, and G, H, F and CameFrom search values.
 */
using UnityEngine;
public class Node
{
    private int id;

    private float[] movementCostToNeighbours;

    private Vector3 transformedVertex;
    private Transform navMesh;

    public Node(Vector3 _vertex, int _nodeId, int[] _triangleIndexeArray, Transform _navMesh)
    {
        Vertex = _vertex;
        id = _nodeId;

        resetWeights();

        TriangleIndexArray = _triangleIndexeArray;//the triangles this node is part of
        navMesh = _navMesh;
    }
    public float H { get; set; }
    public float F { get; set; }


    public float G { get; set; }
    public Node[] NeighbourArray { get; set; }
    public int[] TriangleIndexArray { get; set; }
    public Vector3 Vertex { get; set; }
    public Node CameFrom { get; set; }//the node this node was reached from
    public void resetWeights() //called in the constructor
    {
        H = 0;
        F = float.PositiveInfinity;
        G = float.PositiveInfinity;
    }
    public int ID
    {
        get { return id; }
    }
    public Vector3 TransformedVertex
    {
        // Computed on each read from the nav mesh transform, so it follows the mesh if that object
        // moves.
        get
        {
            return navMesh.TransformPoint(Vertex);//the vertex is in local space, this gives its world position
        }
    }
    public float[] MovementCostToNeighbours
    {
        get { return movementCostToNeighbours; }
    }
    /// <summary>
    /// Costs are filled in the order of the given array, so cost i belongs to neighbour i; they use
    /// local-space vertices, e.g. (0,0,0) to (3,4,0) costs 5, so the mesh transform's scale is not
    /// included.
    /// </summary>
    public void CalculateMovementCostToNeighbours(Node[] _neighbourArray)
    {
        movementCostToNeighbours = new float[_neighbourArray.Length];
        for (int i = 0; i < _neighbourArray.Length; i++)
        {
            movementCostToNeighbours[i] = Vector3.Distance(Vertex, _neighbourArray[i].Vertex);
        }
        
    }
}
