/*
 * Tests the path example components by building GameObjects in code and driving them with frames,
 * simulated seconds or TriggerUpdate. Positions are then checked against the resulting VertexPath
 * within a tolerance. Points and Line supply the waypoints and the 10-unit straight path that most
 * tests share. Several tests also check that a component leaves its state alone when an input is
 * missing or empty.
 */
using System.Linq;
using PathCreation;
using PathCreation.Examples;
using UnityEngine;
using Xunit;

public class PathTests : EngineTest
{
    /// <summary>
    /// Each tuple gives x and z for a new GameObject at y = 0, so (10, 0) lies on the X axis.
    /// </summary>
    static Transform[] Points(params (float x, float z)[] points)
    {
        return points.Select(p => new GameObject("Waypoint") { transform = { position = new Vector3(p.x, 0, p.z) } }.transform).ToArray();
    }

    // A straight path along Z from 0 to 10.
    static PathCreator Line(string name = "Path")
    {
        PathCreator creator = new GameObject(name).AddComponent<PathCreator>();
        // The false flag makes the path open, with length 10; the speed and spacing numbers below
        // rely on that length.
        creator.bezierPath = new BezierPath(Points((0, 0), (0, 5), (0, 10)), false, PathSpace.xyz);
        return creator;
    }

    static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) => Assert.True(Vector3.Distance(expected, actual) <= within, $"{actual} is not near {expected}");

    [Fact]
    public void GeneratePathExampleBuildsAClosedPathThroughItsWaypoints()
    {
        GeneratePathExample generator = new GameObject("Path").AddComponent<GeneratePathExample>();
        generator.waypoints = Points((0, 0), (10, 0), (10, 10));
        PlayerLoop.Frame();
        VertexPath path = generator.GetComponent<PathCreator>().path;
        foreach (Transform waypoint in generator.waypoints)
        {
            // Each waypoint should lie within 0.1 of the path point at its own closest distance.
            Near(waypoint.position, path.GetPointAtDistance(path.GetClosestDistanceAlongPath(waypoint.position)), 0.1f);
        }
        // With Stop, the point 0.05 short of the end lies near the origin, so the path closes back
        // to its first waypoint.
        Near(Vector3.zero, path.GetPointAtDistance(path.length - 0.05f, EndOfPathInstruction.Stop), 0.1f);

        GeneratePathExample empty = new GameObject("Empty").AddComponent<GeneratePathExample>();
        empty.waypoints = new Transform[0];
        VertexPath before = empty.GetComponent<PathCreator>().path;
        PlayerLoop.Frame();
        // An empty waypoint array must leave the same VertexPath instance in place.
        Assert.Same(before, empty.GetComponent<PathCreator>().path);
    }

    /// <summary>
    /// At speed 10 for 1.3 seconds the follower covers 13 units of the 10-unit line. Loop wraps to
    /// 3, Reverse turns at 10 and comes back 3 to 7, and Stop holds at 10.
    /// </summary>
    [Theory]
    [InlineData(EndOfPathInstruction.Loop, 3)]
    [InlineData(EndOfPathInstruction.Reverse, 7)]
    [InlineData(EndOfPathInstruction.Stop, 10)]
    public void PathFollowerMovesAtSpeedAndFollowsTheEndInstruction(EndOfPathInstruction end, float z)
    {
        PathFollower follower = new GameObject("Follower").AddComponent<PathFollower>();
        follower.pathCreator = Line();
        follower.speed = 10;
        follower.endOfPathInstruction = end;
        PlayerLoop.Run(1.3f);
        Near(new Vector3(0, 0, z), follower.transform.position, 0.05f);
    }

    [Fact]
    public void PathFollowerContinuesFromTheClosestPointOfAChangedPathAndStaysWithoutOne()
    {
        PathFollower follower = new GameObject("Follower").AddComponent<PathFollower>();
        follower.pathCreator = Line();
        follower.speed = 10;
        PlayerLoop.Run(0.3f);
        // After 0.3 seconds the follower is near z = 3. This new path runs from -20 to 20, so
        // distance 3 on it would be z = -17.
        follower.pathCreator.bezierPath = new BezierPath(Points((0, -20), (0, 0), (0, 20)), false, PathSpace.xyz);
        PlayerLoop.Frame();
        // Staying near z = 3 shows the follower resumed from the closest point on the new path,
        // not from its old distance.
        Near(new Vector3(0, 0, 3.2f), follower.transform.position, 0.05f);

        PathFollower idle = new GameObject("Idle") { transform = { position = new Vector3(1, 2, 3) } }.AddComponent<PathFollower>();
        PlayerLoop.Run(0.1f);
        // Without a pathCreator the follower must not move.
        Assert.Equal(new Vector3(1, 2, 3), idle.transform.position);
    }

    [Fact]
    public void PathPlacerReplacesItsCopiesEverySpacingAndNeedsPrefabHolderAndPath()
    {
        PathPlacer placer = new GameObject("Placer").AddComponent<PathPlacer>();
        placer.pathCreator = Line();
        placer.prefab = new GameObject("Marker");
        placer.holder = new GameObject("Holder");
        placer.spacing = 3;
        placer.TriggerUpdate();
        // A second update must replace the copies, not add to them.
        placer.TriggerUpdate();
        Transform holder = placer.holder.transform;
        // Spacing 3 along 10 units gives copies at z = 0, 3, 6 and 9; rounding hides sampling
        // error.
        Assert.Equal(new[] { 0f, 3, 6, 9 }, Enumerable.Range(0, holder.childCount).Select(i => (float)System.Math.Round(holder.GetChild(i).position.z, 3)));

        placer.prefab = null;
        placer.TriggerUpdate();
        placer.prefab = holder.GetChild(0).gameObject;
        placer.holder = null;
        placer.TriggerUpdate();
        placer.holder = holder.gameObject;
        placer.pathCreator = null;
        placer.TriggerUpdate();
        // Each update above lacks one of prefab, holder or path, and none of them changes the four
        // copies.
        Assert.Equal(4, holder.childCount);
    }

    [Fact]
    public void PathSpawnerPutsAPathCopyWithAFollowerAtEverySpawnPoint()
    {
        GameObject prefabs = new GameObject("Prefabs");
        // Under an inactive parent, the prefab path and follower run no updates of their own in
        // Unity.
        prefabs.SetActive(false);
        PathCreator pathPrefab = Line();
        pathPrefab.transform.parent = prefabs.transform;
        PathSpawner spawner = new GameObject("Spawner").AddComponent<PathSpawner>();
        spawner.pathPrefab = pathPrefab;
        spawner.followerPrefab = new GameObject("Follower") { transform = { parent = prefabs.transform } }.AddComponent<PathFollower>();
        spawner.spawnPoints = Points((100, 0), (0, 100));
        PlayerLoop.Frame();
        foreach (Transform point in spawner.spawnPoints)
        {
            Assert.Equal(1, point.childCount);
            // Distance 10 on each copy lands at the spawn point plus 10 on Z, so each copy sits
            // relative to its spawn point.
            Near(point.position + new Vector3(0, 0, 10), point.GetChild(0).GetComponent<PathCreator>().path.GetPointAtDistance(10, EndOfPathInstruction.Stop));
        }
        // The follower found by name must follow the copy under the first spawn point.
        Assert.Same(spawner.spawnPoints[0].GetChild(0).GetComponent<PathCreator>(), Find<PathFollower>("Follower").pathCreator);
    }

    [Fact]
    public void PathSceneToolRaisesOnDestroyed()
    {
        PathPlacer tool = new GameObject("Placer").AddComponent<PathPlacer>();
        bool raised = false;
        tool.onDestroyed += () => raised = true;
        Object.Destroy(tool.gameObject);
        // Unity destroys objects at the end of the frame, so the event is checked only after a
        // frame.
        PlayerLoop.Frame();
        Assert.True(raised);
    }

    [Fact]
    public void RoadMeshCreatorBuildsARoadOfRoadWidthAlongThePath()
    {
        PathCreator creator = Line();
        RoadMeshCreator road = creator.gameObject.AddComponent<RoadMeshCreator>();
        road.pathCreator = creator;
        road.roadWidth = 2;
        road.roadMaterial = new Material();
        road.TriggerUpdate();
        Assert.Same(road.roadMaterial, road.GetComponent<MeshRenderer>().sharedMaterial);
        Mesh mesh = road.GetComponent<MeshFilter>().sharedMesh;
        // Vertices come in left and right pairs, and each step between pairs adds two triangles,
        // which is six indices.
        Assert.Equal((mesh.vertices.Length / 2 - 1) * 6, mesh.triangles.Length);
        Assert.True(mesh.vertices.Length >= 20);
        for (int i = 0; i < mesh.vertices.Length; i += 2)
        {
            // With roadWidth 2 the edges sit at x = -2 and x = 2, so roadWidth is the distance
            // from the centre line to each edge.
            Near(new Vector3(-2, 0, mesh.vertices[i].z), mesh.vertices[i]);
            Near(new Vector3(2, 0, mesh.vertices[i].z), mesh.vertices[i + 1]);
        }
        Assert.Equal(new[] { 0, 2, 1, 1, 2, 3 }, mesh.triangles.Take(6));
    }
}
