/*
 * Tests of the free-ride city: traffic, pedestrians, brake lights, the ship and the minimap. Drawn
 * reads object positions back from the GameRun.Screen text, which lists each drawn object as "path
 * @ (x, y, z)". Most tests drive with hold, release and frames commands and compare positions
 * before and after. The traffic test instead builds a route by hand on a reset engine, with no
 * game started.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CityTests
{
    // Where the screen shows the first drawn object whose path ends so: its (x, y, z).
    public static Vector3 Drawn(string screen, string pathEnd)
    {
        // Regex.Escape makes the parentheses in names such as "(Clone)" match literally; the first
        // match on the screen wins.
        Match m = Regex.Match(screen, Regex.Escape(pathEnd) + @" @ \((\S+), (\S+), (\S+)\)");
        Assert.True(m.Success, pathEnd + " is not drawn");
        return new Vector3(float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value));
    }

    [Fact]
    public void CityLivesAndTheMinimapFollowsTheCar()
    {
        FreeRideTests.FreeRide();
        string before = GameRun.Screen();
        Assert.DoesNotContain("_Backlights", before);
        Assert.DoesNotContain("Ragdoll", before);
        GameRun.Run("hold _btnAccelerate");
        GameRun.Run("frames 120");
        string after = GameRun.Screen();

        // The map slides down under the player's arrow as the car goes north: 1 unit per 500 m.
        float driven = Game.Instance.CarGameObject.transform.position.z - 80f;
        Assert.True(driven > 20f);
        // 0.002 is 1/500: for example, 50 m driven moves the map 0.1 units down, checked to 2
        // decimal places.
        Assert.Equal(-driven * 0.002f, Drawn(after, "_rootMinimap").y - Drawn(before, "_rootMinimap").y, 2);
        Assert.True(Drawn(after, "TrafficCar(Clone)/Body").z > Drawn(before, "TrafficCar(Clone)/Body").z);
        Assert.NotEqual(Drawn(before, "Ship"), Drawn(after, "Ship"));

        GameRun.Run("hold _btnBrake");
        GameRun.Run("frames 2");
        // The back lights are drawn only while the brake is held and are gone 2 frames after
        // release.
        Assert.Contains("carGolf(Clone)/_Backlights @", GameRun.Screen());
        GameRun.Run("release");
        GameRun.Run("frames 2");
        Assert.DoesNotContain("_Backlights", GameRun.Screen());

        // The pedestrian walks until the car hits it; then its ragdoll falls and it walks no more.
        Vector3 walking = Drawn(GameRun.Screen(), "People/Pedestrian(Clone)");
        GameRun.Run("frames 30");
        Assert.NotEqual(walking, Drawn(GameRun.Screen(), "People/Pedestrian(Clone)"));
        GameRun.Run("collide carGolf(Clone) Pedestrian(Clone)");
        string hit = GameRun.Screen();
        Assert.Contains("People/Pedestrian(Clone)/Ragdoll @", hit);
        GameRun.Run("frames 30");
        // Compared with the screen taken at the hit: the pedestrian has not moved in the 30 frames
        // since.
        Assert.Equal(Drawn(hit, "People/Pedestrian(Clone)"), Drawn(GameRun.Screen(), "People/Pedestrian(Clone)"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TrafficCarDrivesItsRouteRoundAndRound()
    {
        // A bare engine with no scene, so only the route and the car built below take part.
        EngineHost.Reset();
        Transform route = new GameObject("Route").transform;
        foreach (Vector3 p in new[] { Vector3.zero, new Vector3(0, 0, 20), new Vector3(20, 0, 20) })
        {
            GameObject point = new GameObject("Point", typeof(WayPoint));
            point.transform.SetParent(route, false);
            point.transform.position = p;
        }
        AICarScript car = new GameObject("Car").AddComponent<AICarScript>();
        car.SetRoute(route.GetChild(0));
        // GetNext goes to the following child of the route, and from the last child back to the
        // first, which closes the loop.
        Assert.Equal(route.GetChild(1), route.GetChild(0).GetComponent<WayPoint>().GetNext());
        Assert.Equal(route.GetChild(0), route.GetChild(2).GetComponent<WayPoint>().GetNext());

        GameRun.Run("frames 60"); // 10 m/s straight to the next point
        // At 10 m/s and 60 frames a second, 60 frames are 1 s, so the car is exactly 10 m along z
        // and still heading straight north (yaw 0).
        Assert.Equal(new Vector3(0, 0, 10), car.transform.position);
        Assert.Equal(0f, car.transform.eulerAngles.y, 1);
        // The car is within 3 m of the second point, at z 20, so it has turned toward the third
        // point at x 20, which makes x positive.
        GameRun.Run("frames 60"); // within 3 m of it: on to the third point
        Assert.True(car.transform.position.x > 0 && car.transform.position.z > 17);
        // 300 frames are 5 s, enough to pass the last point and head back toward the first.
        GameRun.Run("frames 300"); // past the last point, back to the first
        Assert.True(car.transform.position.z < 17);
        Assert.True(Vector3.Distance(car.transform.position, Vector3.zero) < 30);
    }

    [Fact]
    public void MinimapPlacesMarkersAroundTheCarAndPinsFarOnesToTheEdge()
    {
        FreeRideTests.FreeRide();
        Transform centre = EngineHost.FindActive("_minimap").transform;
        // Markers and access points are paired by index, so the test needs both lists in the same
        // order.
        Transform[] markers = EngineHost.AllObjects().Where(g => g.name == "_spriteMissionsFreeride(Clone)").Select(g => g.transform).ToArray();
        Transform[] accesses = Object.FindObjectOfType<MissionsFreeRideManager>().transform.Cast<Transform>().ToArray();
        Assert.Equal(4, markers.Length);
        Transform car = Game.Instance.CarGameObject.transform;
        for (int i = 0; i < markers.Length; i++)
        {
            Vector3 offset = markers[i].position - centre.position;
            // Each metre of world offset is 0.002 minimap units; world x maps to the marker's x
            // and world z to its y.
            Assert.Equal((accesses[i].position.x - car.position.x) * 0.002f, offset.x, 3);
            Assert.Equal((accesses[i].position.z - car.position.z) * 0.002f, offset.y, 3);
        }

        // At z 2000 the accesses are about 2000 m away, or about 4 units on the map, which is past
        // the edge at 1 unit, so every marker must be pinned there.
        car.position = new Vector3(1.3f, 0f, 2000f);
        GameRun.Run("frames 2");
        foreach (Transform marker in markers)
        {
            Vector3 offset = marker.position - centre.position;
            // The upper bound is 1.0001 rather than 1 to allow for float rounding.
            Assert.InRange(new Vector2(offset.x, offset.y).magnitude, 0.99f, 1.0001f);   // on the edge (1 unit off the centre)
            Assert.True(offset.y < 0);   // the accesses are now behind, south of the car
        }
    }
}
