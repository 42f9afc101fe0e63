// xvr5's traffic (Xvr5.Traffic.cs): the loop of cars around x = 150 (anticlockwise: east along z = -25, north along
// x = 185, west along z = 25, south along x = 115), its two groups of lights (6 s green with 2 s orange, 6 s red), the
// vans' loop, the road block, the zones and the killer thrower on the player's camera.
using System;
using System.Collections.Generic;
using System.Linq;
using RALNEVAN.Basics;
using RALNEVAN.FTS;
using RALNEVAN.OneClickWeaponCreator;
using UnityEngine;
using Xunit;
using BasicDefines = RALNEVAN.FTS.BasicDefines;
using CarController = RALNEVAN.OneClickCarCreator.CarController;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The facts share small helpers: Vehicles selects active traffic vehicles by name, Point
    /// reaches a route point through the hierarchy, Until runs frames until a condition holds, and
    /// TrafficErrors keeps only the logged errors whose stack trace passes through RALNEVAN.FTS, so
    /// errors from other systems in the scene do not fail these checks.
    /// </summary>
    public class TrafficTests
    {
        /// <summary>
        /// This is the camera that WeAreTheMainCamera reports; moving it is how the facts change
        /// the viewpoint that distance switching measures from.
        /// </summary>
        static Transform Eye => WeAreTheMainCamera.RealCamera.transform;

        static Transform Player => MainCharacter.Singleton.transform;

        /// <summary>
        /// FindObjectsOfType without an inactive flag returns only active objects, so vehicles
        /// waiting inactive in the pools are not counted. A vehicle matches when its name starts
        /// with the kind followed by an underscore.
        /// </summary>
        static CarTrafficVehicle[] Vehicles(string kind) =>
            Object.FindObjectsOfType<CarTrafficVehicle>().Where(v => v.name.StartsWith(kind + "_")).ToArray();

        /// <summary>
        /// Builds the hierarchy path Traffic/TrafficPath_{path}/NormalPoint_{n} from the path
        /// number and the point number.
        /// </summary>
        static Transform Point(int path, int n) => Play.Find("Traffic/TrafficPath_" + path + "/NormalPoint_" + n).transform;

        /// <summary>Runs frames until done holds, at most the given seconds; false if it never did.</summary>
        static bool Until(Func<bool> done, float seconds)
        {
            // The limit is seconds divided by the frame time; for example, a frame time of 0.02 s
            // lets 8 s run up to 400 frames. The condition is checked before each frame and once
            // more after the last one.
            for (int i = 0; i < seconds / Engine.FrameTime; i++)
            {
                if (done()) return true;
                Engine.Frame();
            }
            return done();
        }

        /// <summary>
        /// The null-conditional leaves out errors that have no stack trace, and comparing with true
        /// turns the nullable result into a plain bool.
        /// </summary>
        static Exception[] TrafficErrors => Engine.Errors.Where(e => e.StackTrace?.Contains("RALNEVAN.FTS") == true).ToArray();

        /// <summary>
        /// Allows 0.001 of distance over all three axes, and the failure message shows both
        /// vectors.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);

        /// <summary>
        /// Zeroes y on both points, so only the horizontal distance counts and a height difference
        /// between a body and a route point is ignored.
        /// </summary>
        static float Flat(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z));

        /// <summary>The killers the FTS thrower has out (the pedestrians' thrower throws cubes that also kill people).</summary>
        static Rigidbody[] Killers() => Object.FindObjectsOfType<GenericTrafficVehicleKiller>()
            .Where(k => k.GetComponent<RALNEVAN.PACS.GenericIndividualKiller>() == null).Select(k => k.GetComponent<Rigidbody>()).ToArray();

        [Fact]
        public void TrafficComesOutOfThePoolsAndFollowsTheSplineOnTheGroundWithTurningWheels()
        {
            Play.FirstRun("xvr5");
            Transform container = Play.Find(BasicDefines.TRAFFIC_VEHICLES_CONTAINER_NAME).transform;
            // The container holds two pools of nine vehicles each, while only four cars and one
            // van are active, so the remaining vehicles stay pooled and inactive.
            Assert.Equal(2, container.childCount);
            Assert.All(container.Cast<Transform>(), pool => Assert.Equal(9, pool.childCount));
            Assert.Equal(4, Vehicles("TrafficCar").Length);
            Assert.Single(Vehicles("TrafficVan"));

            CarTrafficVehicle van = Vehicles("TrafficVan")[0];
            Transform wheel = van.transform.Find("Impostor/Wheel1");
            // One second of running lets the van reach speed before its wheel pose is recorded.
            Play.Do("wait 1");
            Quaternion turned = wheel.localRotation;
            float travelled = 0;
            for (int i = 0; i < 50; i++)
            {
                Vector3 last = van.transform.position;
                Engine.Frame();
                // Sums the point-to-point distance moved in each frame, so the total follows the
                // curve, corners included, and is not the straight line between the first and last
                // positions.
                travelled += Vector3.Distance(last, van.transform.position);
                // y stays 0 in every frame, so the van keeps to the ground however the curve
                // between points bends.
                Assert.Equal(0f, van.transform.position.y, 3);
            }
            // 50 steps of 0.025 x impostorMaxSpeed 10 along the curve, corners included
            Assert.Equal(12.5f, travelled, 0);
            // The wheel's local rotation has changed over those frames, so the impostor's wheels
            // turn as the van moves.
            Assert.NotEqual(turned, wheel.localRotation);

            // a point moved at runtime bends the route through its new place
            Transform point = Point(1, 3);
            // Point 3 of path 1 is moved 12 along x while the scene runs; within 8 seconds some
            // active car must come within 0.5 flat units of the moved point.
            point.position += new Vector3(12, 0, 0);
            Assert.True(Until(() => Vehicles("TrafficCar").Any(c => Flat(c.transform.position, point.position) < 0.5f), 8));

            // beyond the handler's WorkingDistance (100000) the slots give their cars back to the pools, and take them again
            Vector3 eye = Eye.localPosition;
            // The eye was saved by localPosition, so restoring it puts it back in the same place
            // relative to its parent; the 200000 jump goes through world position.
            Eye.position = new Vector3(150, 0, 200000);
            Play.Do("frames 1");
            // One frame that far away empties the active cars, and every pooled vehicle, inactive
            // ones included because of the true argument, has canBeEnabled false.
            Assert.Empty(Vehicles("TrafficCar"));
            Assert.All(container.GetComponentsInChildren<CarTrafficVehicle>(true), v => Assert.False(v.canBeEnabled));
            Eye.localPosition = eye;
            Play.Do("frames 1");
            // One frame back at the saved place is enough for all four cars to be active again.
            Assert.Equal(4, Vehicles("TrafficCar").Length);
            Assert.Empty(TrafficErrors);
        }

        [Theory]
        [InlineData("RoadBlock", 0.5f)]
        [InlineData("MainCharacter", 0)]
        public void CarsSlowAndStopForAnObstacleOrThePlayerAndGoOnWhenClear(string blocker, float height)
        {
            // Runs twice: once with the road block raised 0.5 and once with the player standing on
            // the ground, each moved to (115, -10) on the side of the loop that runs south.
            Play.FirstRun("xvr5");
            Play.Do("wait 2");
            Transform obstacle = Play.Find(blocker).transform;
            Vector3 home = obstacle.position;
            obstacle.position = new Vector3(115, height, -10);
            // Picks the single car on x = 115 that is north of the obstacle, so it is driving
            // toward it; Single fails unless exactly one car matches.
            CarTrafficVehicle car = Vehicles("TrafficCar").Single(c => Mathf.Abs(c.transform.position.x - 115) < 2 && c.transform.position.z > 0);
            var speeds = new List<float>();
            // Records the car's speed in every frame until it reaches 0, within 2 s. A recorded
            // speed strictly between 0 and 12 shows the car slowed down before it stopped.
            Assert.True(Until(() => { speeds.Add(car.actualImpostorSpeed); return car.actualImpostorSpeed == 0; }, 2));
            Assert.Contains(speeds, s => s > 0 && s < 12);
            // The car stops 3 to 9 units short of the obstacle, measured along z.
            Assert.InRange(car.transform.position.z - obstacle.position.z, 3, 9);

            obstacle.position = home;
            Vector3 stopped = car.transform.position;
            Play.Do("wait 0.9");
            // After the obstacle is taken away the car still stands at the same place 0.9 s later;
            // 0.5 s after that it has moved more than 0.5 south, so it moves off somewhere between
            // 0.9 s and 1.4 s after the way is clear.
            Assert.Equal(stopped, car.transform.position);
            Play.Do("wait 0.5");
            Assert.True(car.transform.position.z < stopped.z - 0.5f);
            Assert.Empty(TrafficErrors);
        }

        [Fact]
        public void CarsStopOnlyForTrafficHeadingTheirWaySoOncomingTrafficPasses()
        {
            Play.FirstRun("xvr5");
            Play.Do("wait 2.5");
            // the vans' loop moved east of the cars' loop: the van comes south along x = 185 as the cars go north
            var corners = new[] { new Vector2(185, -10), new Vector2(205, -10), new Vector2(205, 10), new Vector2(185, 10) };
            // Path 2's four points are rewritten, at height 1.5, to the 20 by 20 square listed in
            // corners.
            for (int i = 0; i < 4; i++) Point(2, i + 1).position = new Vector3(corners[i].x, 1.5f, corners[i].y);
            CarTrafficVehicle van = Vehicles("TrafficVan")[0];
            Play.Do("wait 1");
            // After a second exactly one car has the van as its lastDetectedThing, so that car
            // does detect the oncoming van.
            CarTrafficVehicle car = Vehicles("TrafficCar").Single(c => c.lastDetectedThing == van.transform);
            Vector3 vanAt = van.transform.position, carAt = car.transform.position;
            Play.Do("wait 2");
            // Both vehicles cover more than 10 flat units in 2 s, so detecting traffic going the
            // other way did not hold the car.
            Assert.True(Flat(vanAt, van.transform.position) > 10 && Flat(carAt, car.transform.position) > 10, "they pass each other");
            Assert.Empty(TrafficErrors);
        }

        [Fact]
        public void LightsCycleGreenOrangeRedOppositeEachOtherCountingDownAndCarsQueueAtRed()
        {
            Play.FirstRun("xvr5");
            Renderer south = Play.Find("TrafficLightsSouth_Light1").GetComponent<Renderer>();
            Renderer north = Play.Find("TrafficLightsNorth_Light1").GetComponent<Renderer>();
            TextMesh southTime = south.transform.Find("TimeText").GetComponent<TextMesh>();
            Play.Do("frames 1");
            // One frame in, the south light is green showing 5s and the north light is red. 5s
            // here and 1s after another 4.2 s match the whole seconds left in a 6 s phase.
            Assert.Equal("5s", southTime.text);
            Assert.Equal(new Color(0, 1, 0, 0.9f), south.material.color);
            Assert.Equal(new Color(1, 0, 0, 0.9f), north.material.color);

            Play.Do("wait 4.2");
            Assert.Equal("1s", southTime.text);
            // At about 4.2 s the south light is orange, and GetRed still reports it as a stop.
            Assert.Equal(new Color(1, 0.5f, 0, 0.9f), south.material.color);
            Assert.True(south.GetComponent<GenericTrafficLight>().GetRed(), "orange stops the cars too");
            CarTrafficVehicle atNorth = Vehicles("TrafficCar").Single(c => c.lastDetectedThing == north.transform);
            // The car held by the red north light has speed 0.
            Assert.Equal(0f, atNorth.actualImpostorSpeed);

            Play.Do("wait 2");
            // At about 6.2 s the phases have swapped, south red and north green, and every light's
            // countdown shows 5s again.
            Assert.Equal(new Color(1, 0, 0, 0.9f), south.material.color);
            Assert.Equal(new Color(0, 1, 0, 0.9f), north.material.color);
            Assert.All(Object.FindObjectsOfType<ComplexTrafficLight>(), l => Assert.Equal("5s", l.transform.Find("TimeText").GetComponent<TextMesh>().text));
            // the next car waits behind the one at the light, clear of it
            CarTrafficVehicle behind = Vehicles("TrafficCar").Single(c => c.lastDetectedThing != null && c.lastDetectedThing.parent == atNorth.transform);
            Assert.Equal(0f, behind.actualImpostorSpeed);
            Assert.InRange(Flat(behind.transform.position, atNorth.transform.position), 5, 12);

            Play.Do("wait 1.4");
            // At about 7.6 s the north car moves off, while the car at the now red south light has
            // stopped.
            Assert.True(atNorth.actualImpostorSpeed > 0, "green lets it go");
            Assert.Equal(0f, Vehicles("TrafficCar").Single(c => c.lastDetectedThing == south.transform).actualImpostorSpeed);
            Assert.Empty(TrafficErrors);
        }

        [Fact]
        public void AKillerHitOrACarControllersTouchMakesTheCarRealAndAVanWithoutRealCrashesLoose()
        {
            Play.FirstRun("xvr5");
            TrafficVehicleHandler.Singleton.probabilityToGetRunnerCars = 100; // the sandbox lets only runners turn real
            Play.Do("wait 2.5");
            Transform north = Play.Find("TrafficLightsNorth_Light1").transform;
            // The target is the car waiting at the north light.
            CarTrafficVehicle hit = Vehicles("TrafficCar").Single(c => c.lastDetectedThing == north);
            // the player stands south of the waiting car, looking north at it, and throws
            Player.position = new Vector3(hit.transform.position.x, 0, 12);
            // The throw comes from the player's camera, which is placed on the car's x at z = 12.
            Play.Do("press ShootButton");
            Play.Do("frames 25");
            // Twenty-five frames give the killer time to fly and hit; the car then reports its
            // real form active and its Impostor child is switched off.
            Assert.True(hit.GetRealActive());
            Assert.False(hit.transform.Find("Impostor").gameObject.activeSelf);
            // the CarController steers for the point after the last one the car passed
            Assert.Equal(Point(1, 6), hit.GetComponentInChildren<CarController>().GetActualTarget());

            // the car coming up behind touches the real car's CarController and turns real too
            CarTrafficVehicle next = Vehicles("TrafficCar").OrderBy(c => Flat(c.transform.position, new Vector3(185, 0, 25))).First();
            // Picks the car nearest (185, 0, 25) and gives it up to 5 s to become real.
            Assert.True(Until(() => next.GetRealActive(), 5));

            // a van has no Real: its body drops out of the impostor and the van stays where it was hit
            CarTrafficVehicle van = Vehicles("TrafficVan")[0];
            // The van's CarBody rigidbody sits under its Impostor child.
            Rigidbody body = van.transform.Find("Impostor/CarBody").GetComponent<Rigidbody>();
            Play.Do("press ShootButton", "frames 1");
            // Takes the killer nearest the eye, which is the one just thrown, and drops it from 2
            // above the body at speed 20, so it hits within the next three frames wherever the
            // throw was aimed.
            Rigidbody killer = Killers().OrderBy(k => Flat(k.position, Eye.position)).First();
            killer.position = body.position + 2 * Vector3.up;
            killer.velocity = 20 * Vector3.down;
            Play.Do("frames 3");
            Vector3 left = van.transform.position;
            // After the hit the body is no longer kinematic and its collider is no longer a
            // trigger, so physics moves the body.
            Assert.False(body.isKinematic);
            Assert.False(body.GetComponent<Collider>().isTrigger);
            Play.Do("wait 0.5");
            // Over 0.5 s the van's own transform stays where it was while the body falls below y =
            // 0.
            Assert.Equal(left, van.transform.position);
            Assert.True(body.position.y < 0, "the body falls loose");
            Assert.Empty(TrafficErrors);
        }

        [Fact]
        public void TrafficObjectsSwitchOffAndOnByTheirDistanceToTheCameraAFewPerFrame()
        {
            Play.FirstRun("xvr5");
            Play.Do("frames 1");
            // Only the traffic objects east of x = 100, around the loop, are tracked.
            var objects = TrafficVehicleHandler.Singleton.genericObjectList.Where(o => o.transform.position.x > 100).ToList();
            Assert.Equal(11, objects.Count); // 5 vehicles, 4 lights, 2 zones
            // At x = -420, after one frame some tracked objects are still active, and two more
            // frames switch them all off, so the handler does not switch every object in the same
            // frame.
            Player.position = new Vector3(-420, 0, 0);
            Play.Do("frames 1");
            Assert.Contains(objects, o => o.gameObject.activeSelf);
            Play.Do("frames 2");
            Assert.All(objects, o => Assert.False(o.gameObject.activeSelf));
            // With the lights switched off, no TimeText line appears in the screen listing.
            Assert.DoesNotContain(Example.Program.Screen(), line => line.StartsWith("TimeText"));

            Player.position = Vector3.zero;
            Play.Do("frames 3");
            Assert.All(objects, o => Assert.True(o.gameObject.activeSelf));
            // Back at the origin, three frames bring all eleven objects back, and the four lights'
            // TimeText lines show again.
            Assert.Equal(4, Example.Program.Screen().Count(line => line.StartsWith("TimeText")));
            Assert.Empty(TrafficErrors);
        }

        [Fact]
        public void ShootButtonThrowsThePooledKillersTowardTheScreenCentre()
        {
            Play.FirstRun("xvr5");
            Play.Do("press ShootButton", "frames 1");
            // One press gives exactly one killer, moving at 40 (within 0.5), less than 2 degrees
            // off the eye's forward, and 0.1 to 1.1 ahead of the eye.
            Rigidbody first = Assert.Single(Killers());
            Assert.Equal(40f, first.velocity.magnitude, 0);
            Assert.True(Vector3.Angle(first.velocity, Eye.forward) < 2);
            Assert.InRange(Vector3.Dot(first.position - Eye.position, Eye.forward), 0.1f, 1.1f);

            for (int i = 0; i < 3; i++) Play.Do("press ShootButton", "frames 1");
            // Four presses give four killers.
            Assert.Equal(4, Killers().Length);
            Vector3 flown = first.position;
            Play.Do("press ShootButton", "frames 1");
            // A fifth press leaves the count at four, and the first killer thrown comes back close
            // to the eye, so it is the one reused.
            Assert.Equal(4, Killers().Length);
            Assert.True(Flat(first.position, Eye.position) < Flat(flown, Eye.position), "the fifth throw takes the first back");
            Assert.Empty(TrafficErrors);
        }

        [Fact]
        public void ZonesRegisterAsGenericObjectsCarsGetRandomMaterialsAndShadowsGoOffInside()
        {
            Play.FirstRun("xvr5");
            Play.Do("frames 1");
            foreach (string zone in new[] { "NonStopZone", "TrafficScaryZone" })
                Assert.Contains(Play.Find(zone).GetComponent<GenericObject>(), TrafficVehicleHandler.Singleton.genericObjectList);
            // TrafficScaryZone is on the Ignore Raycast layer.
            Assert.Equal(LayerMask.NameToLayer("Ignore Raycast"), Play.Find("TrafficScaryZone").layer);

            CarTrafficVehicle car = Vehicles("TrafficCar")[0];
            MaterialRandomizer paint = car.GetComponentInChildren<MaterialRandomizer>();
            var mirrored = new HashSet<bool>();
            // Across twelve calls, each chosen material comes from materialList, and the x scale
            // comes out both negative and positive, so the mirroring is random as well.
            for (int i = 0; i < 12; i++)
            {
                paint.RandomizeMaterial();
                Assert.Contains(paint.GetComponent<Renderer>().material, paint.materialList);
                mirrored.Add(paint.transform.localScale.x < 0);
            }
            Assert.Equal(2, mirrored.Count);

            // Every renderer on the car, inactive ones included, casts no shadows, and no renderer
            // under TrafficLightsZone receives shadows.
            Assert.All(car.GetComponentsInChildren<Renderer>(true), r => Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, r.shadowCastingMode));
            Assert.All(Play.Find("TrafficLightsZone").GetComponentsInChildren<Renderer>(true), r => Assert.False(r.receiveShadows));
        }

        [Fact]
        public void PathLineDrawerTurnsADistanceAlongTheClosedRouteIntoAPosition()
        {
            Play.FirstRun("xvr5");
            PathLineDrawer drawer = Play.Find("TrafficPath_1").GetComponent<PathLineDrawer>();
            // Four straight pieces adding up to 160, plus four diagonal pieces of sqrt(200) (about
            // 14.14) each, give a loop of about 216.6.
            float loop = 160 + 4 * Mathf.Sqrt(200);
            // Distance 0 is point 1 and 50 is point 2; loop + 50 lands on point 2 again, so
            // distances wrap around the closed route.
            Near(Point(1, 1).position, drawer.GetRoutePosition(0));
            Near(Point(1, 2).position, drawer.GetRoutePosition(50));
            Near(Point(1, 2).position, drawer.GetRoutePosition(loop + 50));
            // halfway along the first side, bent outward by the corners around it
            Vector3 half = drawer.GetRoutePosition(25);
            // At distance 25 the position is x = 150, z = -26.25, which is 1.25 outside the line z
            // = -25.
            Assert.Equal(150f, half.x, 3);
            Assert.Equal(-26.25f, half.z, 3);
            // One diagonal short of the full loop is point 8, the last point before the route
            // closes back onto point 1.
            Near(Point(1, 8).position, drawer.GetRoutePosition(loop - Mathf.Sqrt(200)));
        }
    }
}
