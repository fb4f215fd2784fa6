using UnityEngine;
using System.Collections.Generic;
public static class NodeCreator 
{
    /// <summary>
    /// Builds one MeshNodes per transform. Throws if any transform lacks a MeshFilter.
    /// </summary>
    public static MeshNodes[] CreateNodes(Transform[] _transformArray)
    {
        MeshNodes[] meshNodesArray = new MeshNodes[_transformArray.Length];//one set of mesh nodes per transform
        // IDs keep counting across meshes, but only through the local copy passed to
        // CreateNodesFromVertices.
        int nodeId = 0;
        for (int i = 0; i < _transformArray.Length; i++)
        {
            MeshFilter meshFilter = _transformArray[i].GetComponent<MeshFilter>();
            if (meshFilter == null)//if the transform doesn't have a mesh filter there is no mesh to create nodes from
            {
                throw new System.ArgumentException("CreateNodes(): One of the meshes doesn't have a mesh filter");
            }
            Mesh navigationMesh = meshFilter.sharedMesh;
            Vector3[,] triangleArray = CreateTriangles(navigationMesh); //we need a 2d array for our triangles     
            Node[] nodeArray = CreateNodesFromVertices(navigationMesh, nodeId, triangleArray, _transformArray[i]);//we use tringle array to create nodes from vertices!

            // Keys are exact vectors; a corner merged into a node within 0.0001 is a key for that
            // node too, so FindNodeNeighbours and PathFinder find it.
            Dictionary<Vector3, Node> nodeDictionary = CreateNodeDictionary(nodeArray, triangleArray);


            FindNodeNeighbours(nodeArray, triangleArray, nodeDictionary);


            meshNodesArray[i] = new MeshNodes(nodeArray, _transformArray[i], i, nodeDictionary);
        }

        return meshNodesArray;

    }
    private static Dictionary<Vector3, Node> CreateNodeDictionary(Node[] _nodeArray, Vector3[,] _triangleArray)
    {
        Dictionary<Vector3, Node> nodeDictionary = new Dictionary<Vector3, Node>();//create a new dictionary

        foreach (Node n in _nodeArray)//each node is stored with its vertex as key
        {
            // Add throws on a duplicate key; merging in CreateNodesFromVertices keeps keys
            // distinct.
            nodeDictionary.Add(n.Vertex, n);

            foreach (int i in n.TriangleIndexArray)//and with each corner that was merged into it
            {
                for (int j = 0; j < 3; j++)
                {
                    if (Vector3.Distance(n.Vertex, _triangleArray[i, j]) < 0.0001f)
                    {
                        nodeDictionary[_triangleArray[i, j]] = n;
                    }
                }
            }
        }
        return nodeDictionary;//return new dictionary
    }
    private static void FindNodeNeighbours(Node[] _nodeArray, Vector3[,] _triangleArray, Dictionary<Vector3, Node> _nodeDictionary)
    {
        foreach (Node node in _nodeArray)//we want to go through each node
        {
            List<Node> neighbourhoodList = new List<Node>();

            foreach (int i in node.TriangleIndexArray)//the indexes of the triangles this node is part of
            {

                //go through each vertex in the triangle
                for (int j = 0; j < 3; j++)
                {//we look up the node of the vertex using the node dictionary
                    // Neighbours are the other corners of every triangle that shares this vertex.
                    Node neighbourNode = _nodeDictionary[_triangleArray[i, j]];


                    //no duplicate neighbours, and a node is not its own neighbour
                    if (!neighbourhoodList.Contains(neighbourNode) && node.Vertex != neighbourNode.Vertex)
                    {
                        neighbourhoodList.Add(neighbourNode);
                    }
                }
            }

            node.NeighbourArray = neighbourhoodList.ToArray();
        }
    }
    /// <summary>
    /// Turns the mesh into rows of three local-space corners. Example: 12 indices give 4 triangles.
    /// </summary>
    private static Vector3[,] CreateTriangles(Mesh _mesh)//mesh contains the triangle data, we can use the vertex data to create our triangles
    {
        int triangleCount = _mesh.triangles.Length / 3;//three vertex indexes per triangle
        int triangleLength = _mesh.triangles.Length;
        int stepValue = 3;

        Vector3[,] triangleArray = new Vector3[triangleCount, stepValue];//create a 2d array

        int i = 0;
        while (i < triangleLength)
        {

            int triangleIndex = i / 3;
            // Each property read copies the mesh arrays, so this loop copies them every step.
            triangleArray[triangleIndex, 0] = _mesh.vertices[_mesh.triangles[i]];//row,column
            triangleArray[triangleIndex, 1] = _mesh.vertices[_mesh.triangles[i + 1]];
            triangleArray[triangleIndex, 2] = _mesh.vertices[_mesh.triangles[i + 2]];
            i += stepValue;
        }

        return triangleArray;
    }
    private static Node[] CreateNodesFromVertices(Mesh _mesh, int _nodeId, Vector3[,] _triangleArray, Transform _navMesh)
    {
        List<Node> nodesList = new List<Node>();//temporary list to store ournodes

        // Vertices closer than 0.0001 become one node, which merges split vertices at seams.
        float threshold = 0.0001f;

        for (int i = 0; i < _triangleArray.GetLength(0); i++)
        {
            for (int j = 0; j < 3; j++)
            {
                Vector3 tempVertex = _triangleArray[i, j];

                //prevent duplicated vertices
                bool duplicateVertex = false;

                // The merge check compares against every earlier node, so the cost grows with the
                // square of the vertex count.
                for (int k = 0; k < nodesList.Count; k++)
                {
                    Vector3 currentVertex = nodesList[k].Vertex;

                    if (Vector3.Distance(currentVertex, tempVertex) < threshold)//a node already exists for this vertex
                    {
                        duplicateVertex = true;
                    }
                }

                if (!duplicateVertex)
                {
                    int [] triangleIndexArray = FindTrianglesWithVertex(tempVertex, _triangleArray);//the triangles this vertex is part of
                    
                    Node newNode = new Node(tempVertex, _nodeId, triangleIndexArray, _navMesh);
                    nodesList.Add(newNode);
                    _nodeId++;


                }
            }
        }

        return nodesList.ToArray();

    }
    private static int[] FindTrianglesWithVertex(Vector3 _vertex, Vector3[,] _triangleArray)//searches all triangles for the vertex
    {

        float tolerance = 0.0001f;//for rounding errors when comparing vertices

        List<int> triangleIndexList = new List<int>();

        for (int i = 0; i < _triangleArray.GetLength(0); i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if(Vector3.Distance(_vertex, _triangleArray[i,j])< tolerance)
                {
                    triangleIndexList.Add(i);
                    
                }                
            }
        }
        return triangleIndexList.ToArray();
    }
}
