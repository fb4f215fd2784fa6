using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Chases the nearest player along node paths on the first mesh in allNavMeshes, moving in the XY
/// plane only.
/// </summary>
public class AStarMinotaur : MonoBehaviour
{
    //declaring variables for use
    private Vector3 rayDirection = Vector3.forward;

    private PathFinder myPathfinder;

    public float pathFindDelayDefault= 0.1F;

    private MeshNodes[] allNavMeshes;

    private List<Node> path;

    public float speed;//movement speed

    private float pathFindDelay;

    private int NodeToTravelTo;

    public Transform[] players;

    private float Interpolation;

    private Animator animator;

    // Use this for initialization
    void Start()
    {    //gets the node meshes stored on the object tagged NavMesh
        // Needs exactly one object tagged NavMesh with a Temp_NevMeshSaver component.
        allNavMeshes = GameObject.FindGameObjectWithTag("NavMesh").GetComponent<Temp_NevMeshSaver>().allNavMeshes; 
        if (allNavMeshes.Length <= 0)//checking if there is actually any navigation mesh
        {
            // Destroy only takes effect at the end of the frame, so the rest of Start still runs;
            // disabling keeps Update from running this frame with no mesh to path on.
            Destroy(this);
            enabled = false;
        }
        

        myPathfinder = new PathFinder();
        pathFindDelay = pathFindDelayDefault;

        path = new List<Node>();

        animator = transform.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Both checks can be true in one frame, so CreatePath can run twice.
        if (path.Count == 0)//if no path is created
        {
            CreatePath();
            animator.SetBool("AmIIdle", true);
        }
        if (NodeToTravelTo == path.Count)//if it has reached the end of its path
        {
            CreatePath();
            animator.SetBool("AmIIdle", true);
        }

        // NodeToTravelTo starts at 1, so the path needs at least two nodes for the NodeToTravelTo
        // - 1 lookup.
        if (path.Count > 0 && NodeToTravelTo != path.Count)
        {
            animator.SetBool("AmIIdle", false);
            //if destination not reached  and has not reached end of its path
            Vector2 nextVertex2D = new Vector2(path[NodeToTravelTo].TransformedVertex.x, path[NodeToTravelTo].TransformedVertex.y);

            Vector2 previousVertex2D = new Vector2(path[NodeToTravelTo - 1].TransformedVertex.x, path[NodeToTravelTo - 1].TransformedVertex.y);

            float distance = Vector2.Distance(previousVertex2D, nextVertex2D);
            // Interpolation is a 0 to 1 fraction of one segment. Example: speed 2, segment 4
            // units, gives 0.5 per second. A zero-length segment divides by zero.
            Interpolation += speed / distance * Time.deltaTime;

            // Only x and y are set, so the z position becomes 0.
            transform.position = Vector2.Lerp(previousVertex2D, nextVertex2D, Interpolation);

            if (Interpolation >= 1f)//when we have reached the next node
            {
                NodeToTravelTo++;

                // Repaths at every node reached, so the chase follows the players' current
                // positions.
                CreatePath();

                Interpolation = 0f;
            }
        }
    }
    /// <summary>
    /// Finds the start node and each player's node, then paths to the nearest player that lies on
    /// the mesh.
    /// </summary>
    void CreatePath()
    {
        Node lineStartNode;//the node the path starts from
        //we find the node closest to us on the navigation mesh to begin navigation
        if (myPathfinder.FindUnitNavMeshPosition(rayDirection, float.PositiveInfinity, transform.position, allNavMeshes[0].NavMesh, allNavMeshes[0].NodeDictionary, out lineStartNode))
        {
            //finding the players that are on the navigation mesh
            List<Transform> TemporaryPlayers = new List<Transform>();
            List<Node> TemporaryPlayerNodes = new List<Node>();

            Node lineEndNode;

            foreach (Transform t in players)
            {

                // Players not found on the mesh are left out of the choice.
                if (myPathfinder.FindUnitNavMeshPosition(rayDirection, float.PositiveInfinity, t.position, allNavMeshes[0].NavMesh, allNavMeshes[0].NodeDictionary, out lineEndNode))
                {

                    TemporaryPlayers.Add(t);
                    TemporaryPlayerNodes.Add(lineEndNode);

                }
            }
            if (TemporaryPlayers.Count <= 0)
            {
                return;
            }

            int playerToPathFindTo = -1;
            float lowestDistance = float.MaxValue;

            for (int i = 0; i < TemporaryPlayers.Count; i++)
            {

                // Nearest means straight-line distance, not path length.
                float distance = Vector3.Distance(transform.position, TemporaryPlayers[i].position);

                if (distance < lowestDistance)
                {
                    lowestDistance = distance;
                    playerToPathFindTo = i;
                }

            }

            if (playerToPathFindTo == -1)
            {
                return;
            }

            path = myPathfinder.FindPath(allNavMeshes[0].NodeArray, lineStartNode, TemporaryPlayerNodes[playerToPathFindTo]);//if we have found the start and end node, then we can find the path
            // Index 0 is the start node the minotaur is already at, so travel begins at index 1.
            NodeToTravelTo = 1;//where we are heading at the moment
            pathFindDelay = pathFindDelayDefault;
        }
    }
    /// <summary>
    /// Not called in this file.
    /// </summary>
    void AddPath()
    {
        Node lineStartNode;
        if (myPathfinder.FindUnitNavMeshPosition(rayDirection, float.PositiveInfinity, transform.position, allNavMeshes[0].NavMesh, allNavMeshes[0].NodeDictionary, out lineStartNode))
        {
            //finding the players that are on the navigation mesh
            List<Transform> TemporaryPlayers = new List<Transform>();
            List<Node> TemporaryPlayerNodes = new List<Node>();

            Node lineEndNode;

            foreach (Transform t in players)
            {

                if (myPathfinder.FindUnitNavMeshPosition(rayDirection, float.PositiveInfinity, t.position, allNavMeshes[0].NavMesh, allNavMeshes[0].NodeDictionary, out lineEndNode))
                {

                    TemporaryPlayers.Add(t);
                    TemporaryPlayerNodes.Add(lineEndNode);

                }
            }
            if (TemporaryPlayers.Count <= 0)
            {
                return;
            }

            int playerToPathFindTo = -1;
            float lowestDistance = float.MaxValue;

            for (int i = 0; i < TemporaryPlayers.Count; i++)
            {

                float distance = Vector3.Distance(transform.position, TemporaryPlayers[i].position);

                if (distance < lowestDistance)
                {
                    lowestDistance = distance;
                    playerToPathFindTo = i;
                }

            }

            if (playerToPathFindTo == -1)
            {
                return;
            }


            //erase the path except the node we travel to and the one after it
            for (int i = path.Count - 1; i >= 0; i--)
            {
                if (i != NodeToTravelTo && i != NodeToTravelTo + 1)
                {
                    path.RemoveAt(i);
                }
            }


            //append a newly found path to the remaining nodes
            List<Node> newPath = myPathfinder.FindPath(allNavMeshes[0].NodeArray, lineStartNode, TemporaryPlayerNodes[playerToPathFindTo]);

            foreach (Node n in newPath)
            {
                path.Add(n);
            }
             NodeToTravelTo = 1;
             pathFindDelay = pathFindDelayDefault;
            
        }
    }
}
