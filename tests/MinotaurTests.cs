/*
 * Tests the minotaur scene end to end and the mesh pathfinding under it. The first test plays
 * scene 1 until the minotaur catches player 2. The other tests build small meshes by hand. NavMesh
 * puts a mesh on the NavMesh layer with every corner pushed one unit along z, and Nodes turns it
 * into nodes through NodeCreator. Corner then looks a node up by its corner position, so every key
 * carries z = 1 from that push. Strip supplies two unit squares, and each test's triangle list
 * decides which corners connect.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MinotaurTests
{
    [Fact]
    public void TheMinotaurChasesTheNearestPlayerOnTheMeshAndCatchesIt()
    {
        Host host = Scene(1);
        // Money and its text are set together so the text check after the catch starts from a
        // matching "2".
        Get<Player>("Player2").money = 2;
        Get<Player>("Player2").moneyText.text = "2";
        host.Then("300");
        Assert.True(At("Minotaur").x < 7);
        Assert.Equal(false, Get<Animator>("Minotaur").Parameters["AmIIdle"]);

        // After the catch, player 2's money and text are 0 and it is moved to (0.01, -3.27, 0).
        // Its 2 money now lies as two bags at (-8, 4, 0).
        host.Then("800");
        Assert.Equal(0, Get<Player>("Player2").money);
        Assert.Equal("0", Get<Text>("Money2").text);
        Assert.Equal(new Vector3(0.01f, -3.27f, 0), At("Player2"));
        Vector3[] bags = Engine.Live().Where(g => g.name == "MoneyBag(Clone)").Select(g => g.transform.position).ToArray();
        Assert.Equal(2, bags.Length);
        Assert.All(bags, b => Assert.Equal(new Vector3(-8, 4, 0), b));
        Assert.Equal(new Vector3(8, 6, 0), At("Player4"));
    }

    /// <summary>A mesh on the NavMesh layer, one unit beyond the players, from corners and triangles.</summary>
    static Transform NavMesh(Vector3 at, Vector3[] corners, params int[] triangles)
    {
        var go = new GameObject("mesh");
        go.layer = LayerMask.NameToLayer("NavMesh");
        go.transform.position = at;
        // Corners are shifted by Vector3.forward, so node vertices and dictionary keys have z = 1,
        // not the listed z = 0.
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = corners.Select(c => c + Vector3.forward).ToArray(), triangles = triangles };
        return go.transform;
    }

    // Two unit squares side by side, each split along its rising diagonal; the first square's
    // shared corners are listed twice, as a mesh with split vertices has them.
    static readonly Vector3[] Strip =
    {
        new Vector3(0, 0), new Vector3(1, 0), new Vector3(1, 1), new Vector3(0, 0), new Vector3(1, 1), new Vector3(0, 1),
        new Vector3(2, 0), new Vector3(2, 1),
    };

    /// <summary>
    /// CreateNodes takes an array of meshes and returns one MeshNodes per mesh; these tests pass
    /// one and take the first.
    /// </summary>
    static MeshNodes Nodes(Transform mesh) => NodeCreator.CreateNodes(new[] { mesh })[0];

    static Node Corner(MeshNodes nodes, float x, float y) => nodes.NodeDictionary[new Vector3(x, y, 1)];

    [Fact]
    public void NodeCreatorMergesSharedCornersAndLinksEachTrianglesCorners()
    {
        Engine.Reset();
        // Triangles (0,1,2), (3,4,5), (1,6,7) and (1,7,2) list eight corners, but (0,0) and (1,1)
        // each appear twice, so six nodes remain. (0,0) neighbours (0,1), (1,0) and (1,1). (1,0)
        // touches (0,0), (1,1), (2,0) and (2,1), giving four. (2,0) links only to (1,0) and (2,1),
        // each one unit away, so both costs are 1.
        MeshNodes nodes = Nodes(NavMesh(Vector3.zero, Strip, 0, 1, 2, 3, 4, 5, 1, 6, 7, 1, 7, 2));

        Assert.Equal(6, nodes.NodeArray.Length);
        Assert.Equal(new[] { new Vector3(0, 1, 1), new Vector3(1, 0, 1), new Vector3(1, 1, 1) },
            Corner(nodes, 0, 0).NeighbourArray.Select(n => n.Vertex).OrderBy(v => v.x).ThenBy(v => v.y));
        Assert.Equal(4, Corner(nodes, 1, 0).NeighbourArray.Length);
        Assert.Equal(new[] { 1f, 1f }, Corner(nodes, 2, 0).MovementCostToNeighbours);
    }

    [Fact]
    public void FindPathTakesTheCheapestWayAndGivesNothingWhenTheGoalCannotBeReached()
    {
        Engine.Reset();
        MeshNodes nodes = Nodes(NavMesh(Vector3.zero, Strip, 0, 1, 2, 3, 4, 5, 1, 6, 7, 1, 7, 2));
        // From (0,1) the cheapest route is two unit steps along the top edge through (1,1). The
        // path lists the start node first and the goal last.
        List<Node> path = new PathFinder().FindPath(nodes.NodeArray, Corner(nodes, 0, 1), Corner(nodes, 2, 1));
        Assert.Equal(new[] { new Vector3(0, 1, 1), new Vector3(1, 1, 1), new Vector3(2, 1, 1) }, path.Select(n => n.Vertex));

        // Triangles (0,1,5) and (6,7,2) are (0,0),(1,0),(0,1) and (2,0),(2,1),(1,1). They share no
        // corner, so (2,0) is unreachable from (0,0) and the path is empty.
        MeshNodes apart = Nodes(NavMesh(Vector3.zero, Strip, 0, 1, 5, 6, 7, 2));
        Assert.Empty(new PathFinder().FindPath(apart.NodeArray, Corner(apart, 0, 0), Corner(apart, 2, 0)));
    }

    [Fact]
    public void AUnitIsPlacedOnTheNearestCornerOfTheTriangleUnderItOnlyOnItsOwnMesh()
    {
        Engine.Reset();
        Transform mesh = NavMesh(Vector3.zero, Strip, 0, 1, 2, 3, 4, 5, 1, 6, 7, 1, 7, 2);
        MeshNodes nodes = Nodes(mesh);
        var finder = new PathFinder();

        // (0.9, 0.2) lies in triangle (0,0),(1,0),(1,1). (1,0) is about 0.22 away against 0.8 for
        // (1,1), so (1,0) is chosen.
        Assert.True(finder.FindUnitNavMeshPosition(Vector3.forward, 10, new Vector3(0.9f, 0.2f), mesh, nodes.NodeDictionary, out Node node));
        Assert.Equal(new Vector3(1, 0, 1), node.Vertex);
        // (3, 0.5) lies past the strip's edge at x = 2, so no triangle is under it.
        Assert.False(finder.FindUnitNavMeshPosition(Vector3.forward, 10, new Vector3(3, 0.5f), mesh, nodes.NodeDictionary, out _));

        // This second mesh's corners sit at z = 0.5, ahead of the first mesh's z = 1, and cover
        // the same point. With it present, the call for the first mesh returns false.
        NavMesh(new Vector3(0, 0, -0.5f), Strip, 0, 1, 2);
        Assert.False(finder.FindUnitNavMeshPosition(Vector3.forward, 10, new Vector3(0.9f, 0.2f), mesh, nodes.NodeDictionary, out _));

        // A split corner a hair off its twin is merged into the twin's node, which a unit nearest it is placed on.
        Vector3[] seam = Strip.ToArray();
        // Index 4 is the second copy of (1,1); moving it by 0.00005 in y leaves a split corner
        // that NodeCreator still merges into (1,1).
        seam[4] = new Vector3(1, 1.00005f);
        Transform seamMesh = NavMesh(new Vector3(5, 0), seam, 0, 1, 2, 3, 4, 5, 1, 6, 7, 1, 7, 2);
        // Relative to the mesh placed at x = 5, clear of the earlier meshes, the unit is at (0.8,
        // 0.9). That point lies in triangle (0,0),(1,1),(0,1), where (1,1) is nearest.
        Assert.True(finder.FindUnitNavMeshPosition(Vector3.forward, 10, new Vector3(5.8f, 0.9f), seamMesh, Nodes(seamMesh).NodeDictionary, out node));
        Assert.Equal(new Vector3(1, 1, 1), node.Vertex);
    }
}
