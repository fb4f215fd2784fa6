using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// FindPath writes G, H, F and CameFrom onto the shared Node objects, so two searches over the same
/// nodes must not overlap.
/// </summary>
public class PathFinder
{
    /// <summary>
    /// A method that casts a ray from a given Vector3 position in a given direction to find the closest node
    /// </summary>
    /// <param name="_rayDirection">The direction the ray travles in</param>
    /// <param name="_rayLength">How long the ray is</param>
    /// <param name="_unitPosition">The units position in 3d space</param>
    /// <param name="_navMesh">The NavMesh the unit will check against</param>
    /// <param name="_nodeDictionary">The dictionary of Nodes corresponding to the _navMesh</param>
    /// <param name="_closestNode">The closest node that the ray hits</param>
    /// <returns></returns>
    public bool FindUnitNavMeshPosition(Vector3 _rayDirection, float _rayLength, Vector3 _unitPosition, Transform _navMesh, Dictionary<Vector3, Node> _nodeDictionary, out Node _closestNode)
    {
        _closestNode = null;
        RaycastHit hit;
        // The mask keeps only the NavMesh layer. Raycast reports just the first collider hit.
        if (Physics.Raycast(_unitPosition, _rayDirection, out hit, _rayLength, 1 << LayerMask.NameToLayer("NavMesh")))
        {
            // A different nav mesh in front ends the search with false; nothing behind it is
            // checked.
            if (hit.transform.GetInstanceID() != _navMesh.GetInstanceID())
            {
                return false;
            }

            MeshFilter mf = hit.transform.GetComponent<MeshFilter>();

            if (mf != null)
            {
                // Unity's vertices and triangles properties return a new array copy on every
                // access.
                Mesh mesh = mf.mesh;

                Vector3[] trianglevertices = new Vector3[3];

                // Each triangle takes three consecutive index entries. For example, triangleIndex
                // 4 reads entries 12, 13 and 14.
                trianglevertices[0] = mesh.vertices[mesh.triangles[hit.triangleIndex * 3 + 0]];
                trianglevertices[1] = mesh.vertices[mesh.triangles[hit.triangleIndex * 3 + 1]];
                trianglevertices[2] = mesh.vertices[mesh.triangles[hit.triangleIndex * 3 + 2]];

                var vertex = ClosestVertexInTriangle(trianglevertices, hit.point);

                // Lookup matches the Vector3 key exactly and throws KeyNotFoundException if the
                // vertex has no node.
                _closestNode = _nodeDictionary[vertex];

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A method that takes a 3d position and returns the closest node to this position inside a given triangle
    /// </summary>
    /// <param name="_surroundingVertices">The three verticies of the triangle that all the nodes are contained within</param>
    /// <param name="_source">The position the function finds the closest verticy to</param>
    /// <returns></returns>
    /// <exception cref="System.ArgumentException">if _surroundingVertices has no elements in it</exception>
    private Vector3 ClosestVertexInTriangle(Vector3[] _surroundingVertices, Vector3 _source)
    {
        float shortestDistance = Mathf.Infinity;
        int closestIndex = -1;

        for (int i = 0; i < _surroundingVertices.Length; i++)
        {
            float distance = Vector3.Distance(_source, _surroundingVertices[i]);

            // The strict comparison keeps the earlier vertex when distances tie.
            if (distance < shortestDistance)
            {
                shortestDistance = distance;
                closestIndex = i;
            }
        }

        // The index stays -1 only when no element was examined.
        if (closestIndex == -1)
        {
            throw new System.ArgumentException("FindClosestVertex(): _surroundingVertices is empty");
        }

        return _surroundingVertices[closestIndex];
    }

    /// <summary>
    /// A method that finds the path between _start and _goal and returns this path in>
    /// <para/>The A* algorithm needs the Nodes to have the following values assigned before calling
    /// <para/>-Neighbors need to be populated with the Node infront, behind, to the left and to the right of the current node
    /// <para/>-Neighbors need to have correpsonding Movement Costs to the Nodes around it
    /// </summary>
    /// <param name="_nodeArray">A list of nodes. Will be used to Calculate the Heuristic Cost and so on. Can be acquired through MeshNodes.NodeArray</param>
    /// <param name="_start">The node the algorithm starts pathfinding from</param>
    /// <param name="_goal">The node the algorithm tries to reach</param>
    /// <returns>The path between _start and _goal. This method returns an empty list if no path is found</returns>
    public List<Node> FindPath(Node[] _nodeArray, Node _start, Node _goal)
    {
        // F is set only after H exists, because F = G + H.
        _start.G = 0;

        List<Node> _closedList = new List<Node>();
        List<Node> _openList = new List<Node>() { _start };

        // Every node's H is recomputed on each call, so leftover values from earlier searches
        // never leak in.
        CalculateHValues(_goal, _nodeArray);

        _start.F = _start.H;

        while (_openList.Count > 0)
        {
            Node _currentNode = FindLowestFScoreNode(_openList);

            // Nodes are matched by ID, not by reference.
            if (_currentNode.ID == _goal.ID)
            {
                //Shortest path Found
                return ReconstructPath(_currentNode, _start);
            }

            // Both lists are linear, so Remove and Contains cost O(n) per step.
            _openList.Remove(_currentNode);
            _closedList.Add(_currentNode);

            for (int i = 0; i < _currentNode.NeighbourArray.Length; i++)
            {
                Node _neighbour = _currentNode.NeighbourArray[i];

                if (_closedList.Contains(_neighbour))
                {
                    continue;
                }

                float costFromStart = _currentNode.G + _currentNode.MovementCostToNeighbours[i];

                // A newly discovered neighbour always takes this route, so an old G from an
                // earlier search is never compared. An equal-cost route also replaces CameFrom.
                if (!_openList.Contains(_neighbour))
                {
                    _openList.Add(_neighbour);
                }
                else if (costFromStart > _neighbour.G)
                {
                    continue;
                }

                _neighbour.CameFrom = _currentNode;
                _neighbour.G = costFromStart;
                _neighbour.F = _neighbour.G + _neighbour.H;
            }
        }

        // An empty list means the goal was unreachable from the start.
        return new List<Node>();
    }

    /// <summary>
    /// A method that takes a current node and iterates through all previous nodes it's taken to get to the current node
    /// </summary>
    /// <param name="_current">The node where the A* algorithm is currently at in the iteration/alogrithm</param>
    /// <param name="_start">The first node in the path</param>
    /// <returns></returns>
    private List<Node> ReconstructPath(Node _current, Node _start)
    {
        List<Node> path = new List<Node> { };

        path.Add(_current);

        //Follows the entire path the A* algorithm found
        while (_current.ID != _start.ID)
        {
            _current = _current.CameFrom;
            path.Add(_current);
        }

        //We have the shortest path. Hooray!
        path.Reverse();

        return path;
    }

    /// <summary>
    /// A method that finds the node with the lowest f-score in the _openList list
    /// </summary>
    /// <param name="_openList">the list of nodes to find the shortest score from</param>
    /// <returns></returns>
    /// <exception cref="System.ArgumentException">if _openList has no elements in it</exception>
    private Node FindLowestFScoreNode(List<Node> _openList)
    {
        float lowestFScoreValue = Mathf.Infinity;
        int bestNodeIndex = -1;

        for (int i = 0; i < _openList.Count; i++)
        {
            Node _node = _openList[i];

            // Ties go to the earliest node in the list. A node whose F is infinite or NaN is never
            // chosen.
            if (_node.F < lowestFScoreValue)
            {
                lowestFScoreValue = _node.F;
                bestNodeIndex = i;
            }
        }

        if (bestNodeIndex == -1)
        {
            throw new System.ArgumentException("FindLowestFScoreNode(): The _opneList list is empty");
        }

        return _openList[bestNodeIndex];
    }

    /// <summary>
    /// This method iterates through the _nodeArray to find and assign the heuristic cost of each node in relation to the _goal
    /// <para/>In this game we use the distance formula since the units can move in any direction from any node - that is no node heuristic-wise all better.
    /// <para/>If we had some sort of flow in this game we'd use some other type of heuristic, say: distance in y incorporated into our heuristic costs.
    /// </summary>
    /// <param name="_goal">The goal of the A* algorithm to reach. Specifically the H score</param>
    /// <param name="_nodeArray">The array of all nodes</param>
    private void CalculateHValues(Node _goal, Node[] _nodeArray)
    {
        foreach (Node _node in _nodeArray)
        {
            // Straight-line distance to the goal's vertex.
            _node.H = Vector3.Distance(_node.Vertex, _goal.Vertex);
        }
    }
}
