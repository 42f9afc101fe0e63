// The car pack's circuit (example/Scenes/Circuit.cs) and its connector: waypoints, the player's car, the AI drivers,
// difficulty, boost, damage, wrong way, the ball cannon, the scene cycle and the chase camera.
using System.Linq;
using RALNEVAN.OneClickCarCreator;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts a fresh run with Play.FirstRun, mostly in the Circuit scene, and drives the
    /// cars through held keys and waits in seconds or frames.
    /// </summary>
    public class CircuitTests
    {
        /// <summary>
        /// Returns null, not an exception, when no object has that name, for example after a car is
        /// destroyed.
        /// </summary>
        static CarController Car(string name) => Play.Find(name)?.GetComponent<CarController>();

        static float Damage(CarController car) => car.GetComponent<DestructibleObject>().GetDamageLevel();

        /// <summary>Puts a car at a spot, facing the way given, as a tow truck would.</summary>
        static void Put(CarController car, Vector3 position, Quaternion rotation)
        {
            car.transform.position = position;
            car.transform.rotation = rotation;
        }

        [Fact]
        public void WaypointCircuitManagerMakesTheLoopAndCarsMoveOnToTheNextTarget()
        {
            // The circuit is built from one template waypoint: 40 copies, the template itself
            // gone, the first copy at (100, 0, 0), neighbouring gaps differing by less than 0.5,
            // and the last copy pointing back at the first to close the loop.
            Play.FirstRun("Circuit");
            var list = CarManager.Singleton.GetWayPointList();
            Assert.Equal(40, list.Count);
            Assert.Null(Play.Find("WayPoint0"));
            Assert.Equal(new Vector3(100, 0, 0), list[0].transform.position);
            var gaps = list.Zip(list.Skip(1), (a, b) => Vector3.Distance(a.transform.position, b.transform.position)).ToArray();
            Assert.True(gaps.Max() - gaps.Min() < 0.5f, "copies spaced evenly along the spline");
            Assert.Equal((list[0].transform.position - list[39].transform.position).normalized, list[39].GetRealDirection());

            CarController ai = Car("AICar1");
            // After 3 seconds the AI car has passed at least 3 waypoints, and its steering target
            // is the waypoint at its current index.
            Play.Do("wait 3");
            Assert.True(ai.GetActualWayPointIndex() >= 3);
            Assert.Same(list[ai.GetActualWayPointIndex()].transform, ai.GetActualTarget());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void OnlyTheTargetsDetectorCountsAndTheLastLeadsBackToTheFirst()
        {
            Play.FirstRun("Circuit");
            CarController player = Car("PlayerCar");
            var list = CarManager.Singleton.GetWayPointList();
            // Putting the car on waypoint 5 at the start leaves the index at 0, since only the
            // current target's detector counts.
            Put(player, list[5].transform.position + Vector3.up * 0.5f, Quaternion.identity);
            Play.Do("frames 2");
            Assert.Equal(0, player.GetActualWayPointIndex());

            // Visiting the waypoints in order moves the target one step each time, and at i = 39
            // the index wraps to (39 + 1) % 40 = 0.
            for (int i = 0; i < 40; i++)
            {
                Put(player, list[i].transform.position + Vector3.up * 0.5f, Quaternion.identity);
                Play.Do("frames 1");
                Assert.Equal((i + 1) % 40, player.GetActualWayPointIndex());
            }
            Assert.Equal(39, player.GetComponent<CarStats>().numWayPointsPassed);
        }

        [Fact]
        public void PlayerDrivesKeysAccelerateSteerBrakeReverseAndHandbrake()
        {
            Play.FirstRun("Circuit");
            CarController player = Car("PlayerCar");
            // One second of W alone gives about 2.5 in speed; later tests reuse this figure.
            Play.Do("hold W", "wait 1");
            Assert.InRange(player.CurrentSpeed, 2.4f, 2.6f);
            Assert.True(player.transform.position.z > -31);

            // Holding D for half a second turns the car right to a yaw between 10 and 90 degrees.
            Play.Do("hold D", "wait 0.5", "release D");
            Assert.InRange(player.transform.eulerAngles.y, 10, 90);

            // S first brakes (speed between 0 and 1.5 after 0.2 s) and only reverses once stopped
            // (negative after another second).
            Play.Do("release W", "hold S", "wait 0.2");
            Assert.InRange(player.CurrentSpeed, 0, 1.5f);
            Play.Do("wait 1");
            Assert.True(player.CurrentSpeed < 0, "reverses once stopped");

            // The handbrake holds the car at zero speed to 3 decimals within 0.1 s.
            Play.Do("release S", "hold Space", "wait 0.1");
            Assert.Equal(0, player.CurrentSpeed, 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AIDriversFollowTheCircuitAndSlowBehindAnotherAICar()
        {
            Play.FirstRun("Circuit");
            CarController first = Car("AICar1"), second = Car("AICar2");
            Play.Do("wait 1");
            // The second AI car, behind the first, gets a speedLimiter above 1.5 and a lower
            // MaxSpeed than the car ahead.
            Assert.True(second.speedLimiter > 1.5f, "held back by the car ahead");
            Assert.True(second.MaxSpeed < first.MaxSpeed);

            Play.Do("wait 3");
            Assert.True(first.CurrentSpeed > 20);
            Vector3 p = first.transform.position;
            // After 4 seconds the leading car stays 94 to 106 from the world origin, around the
            // 100 where waypoint 0 sits.
            Assert.InRange(new Vector2(p.x, p.z).magnitude, 94, 106);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void OpenCircuitAIDodgesAPlainObstacleAndAnAngryOneRamsTheCarBeside()
        {
            Play.FirstRun("Circuit");
            CarController first = Car("AICar1"), second = Car("AICar2");
            Play.Do("wait 1");
            // Only open-circuit AI dodges, so the first car is switched over before a cube is put
            // 12 ahead of it; x below 97 shows it left the line.
            first.GetComponent<CarAIControl>().closedCircuitsAI = false;
            GameObject block = GameObject.CreatePrimitive(PrimitiveType.Cube);
            block.transform.position = first.transform.position + 12 * Vector3.forward;
            Play.Do("wait 1");
            Assert.True(first.transform.position.x < 97, "swerved off the line");

            // A second fresh run, so the dodge above leaves nothing behind for the ramming half.
            Play.FirstRun("Circuit");
            first = Car("AICar1"); second = Car("AICar2");
            Play.Do("wait 1");
            CarAIControl angry = second.GetComponent<CarAIControl>();
            angry.closedCircuitsAI = false;
            // Very high aggressiveness and insanity make the second car steer at its neighbour
            // instead of away.
            angry.agressivityFactor = 1000;
            angry.insanityFactor = 100;
            first.GetComponent<CarAIControl>().advancedAIEnabled = false; // the car beside keeps its line
            // The angry car starts 5 to the right of the other with the same heading; a gap under
            // 2.5 a second later means it closed in.
            Put(second, first.transform.position + new Vector3(5, 0, 0), first.transform.rotation);
            Play.Do("wait 1");
            Assert.True(second.transform.position.x - first.transform.position.x < 2.5f, "steered into the car beside");
        }

        [Fact]
        public void ClosedCircuitAISteersAwayFromACarBeside()
        {
            Play.FirstRun("Circuit");
            CarController first = Car("AICar1");
            Play.Do("wait 1");
            // The player car is put 5 to the left of and 2 ahead of the AI car; x above 101 after
            // 0.6 s shows it moved right.
            Put(Car("PlayerCar"), first.transform.position + new Vector3(-5, 0, 2), first.transform.rotation);
            Play.Do("wait 0.6");
            Assert.True(first.transform.position.x > 101, "steered right, away from the car on its left");
        }

        [Fact]
        public void AIDriversACarStuckForTwoSecondsBacksOut()
        {
            Play.FirstRun("Circuit");
            CarController car = Car("AICar2");
            Play.Do("wait 1");
            Rigidbody body = car.GetComponent<Rigidbody>();
            // Freezing the position for 2.2 seconds, just over the two-second limit, makes the AI
            // count as stuck; once free it must back up, with negative speed and z going down.
            body.constraints = RigidbodyConstraints.FreezePosition;
            Play.Do("wait 2.2");
            float z = car.transform.position.z;
            body.constraints = RigidbodyConstraints.None;
            Play.Do("wait 0.5");
            Assert.True(car.CurrentSpeed < -1);
            Assert.True(car.transform.position.z < z);
        }

        [Fact]
        public void DifficultyScalesTheAICarsTorqueAndSpeed()
        {
            // The difficulty index is static and shared, so it is saved here and restored in
            // finally for later tests.
            int saved = GameConfiguration.SELECTED_DIFFICULTY_INDEX;
            try
            {
                GameConfiguration.SELECTED_DIFFICULTY_INDEX = 0;
                Play.FirstRun("Circuit");
                Play.Do("wait 1");
                CarController slow = Car("AICar1");
                // Index 0 gives torque 2500 and top speed 50; index 5 gives 22500 (9 times) and
                // 62.5 (1.25 times), while the player car keeps 2500 at both.
                Assert.Equal(2500, slow.FullTorqueOverAllWheels);
                Assert.Equal(50, slow.MaxSpeed);
                float slowSpeed = slow.CurrentSpeed;

                GameConfiguration.SELECTED_DIFFICULTY_INDEX = 5;
                Play.FirstRun("Circuit");
                Play.Do("wait 1");
                CarController fast = Car("AICar1");
                Assert.Equal(22500, fast.FullTorqueOverAllWheels);
                Assert.Equal(62.5f, fast.MaxSpeed);
                Assert.True(fast.CurrentSpeed > 5 * slowSpeed);
                Assert.Equal(2500, Car("PlayerCar").FullTorqueOverAllWheels);
            }
            finally { GameConfiguration.SELECTED_DIFFICULTY_INDEX = saved; }
        }

        [Fact]
        public void BoostHoldingBPushesTheCarHarder()
        {
            Play.FirstRun("Circuit");
            CarController player = Car("PlayerCar");
            // One second of W alone reaches about 2.5; a further second with B held must pass 6.
            Play.Do("hold W", "wait 1", "hold B", "wait 1");
            Assert.True(player.CurrentSpeed > 6, "1.5 times the push while B is held");
            Play.Do("release B", "wait 1");
            // After B is released the next second adds about the same 2.5 as plain driving, giving
            // 8.5 to 8.9 on top of the roughly 6.2 reached with boost.
            Assert.InRange(player.CurrentSpeed - 6.2f, 2.3f, 2.7f);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheKeyActionManagersKeyReplacesBAndTheBoostButtonBoostsToo()
        {
            Play.FirstRun("Circuit");
            CarController player = Car("PlayerCar");
            // With the boost key moved to N, holding B gives only the plain 2.5 after a second,
            // while N and then the Boost button each boost, passing 9.5.
            Object.FindObjectOfType<RALNEVAN.SpecialInput.KeyActionManager>().boostKey = KeyCode.N;
            Play.Do("hold W", "hold B", "wait 1");
            Assert.InRange(player.CurrentSpeed, 2.4f, 2.6f);
            Play.Do("release B", "hold N", "wait 1", "release N", "hold Boost", "wait 1");
            Assert.True(player.CurrentSpeed > 9.5f);
        }

        [Fact]
        public void DamageARamDentsBothCarsAndAddsDamage()
        {
            Play.FirstRun("Circuit");
            CarController ai = Car("AICar1"), player = Car("PlayerCar");
            // The chassis vertices are copied before the crash so a moved vertex can be found
            // afterwards.
            Mesh body = player.transform.Find("Body/Chassis").GetComponent<MeshFilter>().mesh;
            Vector3[] before = body.vertices.ToArray();
            Play.Do("wait 3");
            // The player car is put 8 ahead of the moving AI car with the same heading, so the AI
            // car drives into it.
            Put(player, ai.transform.position + 8 * ai.transform.forward, ai.transform.rotation);
            Play.Do("wait 0.3");
            Assert.InRange(Damage(player), 15, 30);
            Assert.True(Damage(ai) >= 15);
            Assert.Contains(body.vertices.Where((v, i) => v != before[i]), v => true);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AtFullDamageTheCarIsDestroyedAndTheCameraStays()
        {
            Play.FirstRun("Circuit");
            CarController ai = Car("AICar1"), player = Car("PlayerCar");
            // Starting at 90 damage, the same ram pushes the player car to full damage and it is
            // removed.
            player.GetComponent<DestructibleObject>().damageLevel = 90;
            Play.Do("wait 3");
            Put(player, ai.transform.position + 8 * ai.transform.forward, ai.transform.rotation);
            Play.Do("wait 0.3");
            Assert.Null(Play.Find("PlayerCar"));
            Vector3 camera = Play.Find("CarCamera").transform.position;
            Play.Do("wait 0.5");
            // With the car gone, the chase camera stays exactly where it was.
            Assert.Equal(camera, Play.Find("CarCamera").transform.position);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WrongWayCountsWhileTheCarGoesAwayFromItsTarget()
        {
            Play.FirstRun("Circuit");
            CarController player = Car("PlayerCar");
            CarStats stats = player.GetComponent<CarStats>();
            // Started at (97, 0.5, -9) facing +z, two seconds of W pass waypoint 0 and the index
            // becomes 1 without counting as wrong way.
            Put(player, new Vector3(97, 0.5f, -9), Quaternion.identity);
            Play.Do("hold W", "wait 2");
            Assert.Equal(1, player.GetActualWayPointIndex());
            Assert.False(stats.GetWrongWayMoreThanXSeconds(0));
            // Reversing with S for 4 seconds moves the car away from its target, and more than 0.5
            // s of wrong way is counted; the AI car on the circuit never is.
            Play.Do("release W", "hold S", "wait 4");
            Assert.True(stats.GetWrongWayMoreThanXSeconds(0.5f));
            Assert.False(Car("AICar1").GetComponent<CarStats>().GetWrongWayMoreThanXSeconds(0));
        }

        [Fact]
        public void BallCannonReleasingActionFiresABallThatKnocksARoofOff()
        {
            Play.FirstRun("Circuit");
            CarController ai = Car("AICar2"), player = Car("PlayerCar");
            Play.Do("wait 1");
            // The player car is 15 behind the AI car with the same heading, so the ball fired
            // forward reaches it.
            Put(player, ai.transform.position - 15 * ai.transform.forward, ai.transform.rotation);
            Play.Do("press Action", "frames 1");
            GameObject ball = Play.Find("Sphere");
            Transform zone = player.transform.Find("BallThrowingZone");
            // The ball starts at the throwing zone with a velocity of 100 along the zone's forward
            // direction.
            Assert.True(Vector3.Distance(zone.position, ball.transform.position) < 0.01f);
            Assert.True(Vector3.Distance(zone.forward * 100, ball.GetComponent<Rigidbody>().velocity) < 0.01f);

            Play.Do("frames 10");
            // Within 10 frames the roof breaks off unparented with an upward speed of at least 10,
            // while the car itself takes no damage.
            Assert.Null(ai.transform.Find("Roof"));
            Assert.Contains(Object.FindObjectsOfType<DestructibleObject>(), d => d.name == "Roof" && d.transform.parent == null && d.GetComponent<Rigidbody>().velocity.y >= 10);
            Assert.Equal(0, Damage(ai));
            Play.Do("wait 2");
            // The ball is gone within 2 seconds.
            Assert.Null(Play.Find("Sphere"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SceneCyclingTheConnectorStaysAndWalksBuildIndexesOneToFour()
        {
            // The connector scene moves on to the main scene after a frame, then each ChangeScene
            // steps through build indexes 1 to 4 and wraps from 4 back to 1.
            Play.FirstRun("CarConnector");
            Play.Do("frames 1");
            Assert.Equal("XMainScene", Application.loadedLevelName);
            foreach (string scene in new[] { "xvr5", "Circuit", "Menu3D", "XMainScene" })
            {
                Play.Do("press ChangeScene", "frames 2");
                Assert.Equal(scene, Application.loadedLevelName);
            }
            // One more ChangeScene reaches xvr5 and ReloadScene keeps it; a single SceneConnector
            // remains after every load.
            Play.Do("press ChangeScene", "frames 2", "press ReloadScene", "frames 2");
            Assert.Equal("xvr5", Application.loadedLevelName);
            Assert.Single(Object.FindObjectsOfType<SceneConnector>());
        }

        [Fact]
        public void CameraFollowsThePlayersCar()
        {
            Play.FirstRun("Circuit");
            CarController player = Car("PlayerCar");
            // The car drives and turns for 1.5 s, then is held by the handbrake for a second so
            // the camera settles.
            Play.Do("hold W", "hold D", "wait 1.5", "release W", "release D", "hold Space", "wait 1");
            Transform view = Play.Find("CarCamera").transform;
            Transform car = player.transform;
            // The camera must sit within 0.1 of a point 6 behind and 2.5 above the car and look
            // within 1 degree of a point 1 above it.
            Vector3 wanted = car.position - 6 * car.forward + 2.5f * Vector3.up;
            Assert.True(car.eulerAngles.y > 20, "the car turned");
            Assert.True(Vector3.Distance(wanted, view.position) < 0.1f);
            Assert.True(Vector3.Angle(view.forward, car.position + Vector3.up - view.position) < 1);
        }
    }
}
