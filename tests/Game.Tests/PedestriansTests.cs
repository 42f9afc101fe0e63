// xvr5's pedestrians and sandbox extensions (Xvr5.Pedestrians.cs, around x = -80), the traffic cars' extension and
// the sandbox title scene (SandboxTitle.cs).
using System.Linq;
using System.Reflection;
using RALNEVAN.FTS;
using RALNEVAN.OneClickMissionCreator;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.PACS;
using RALNEVAN.RFPSMP2;
using RALNEVAN.SandboxMegaSystem;
using RALNEVAN.SMS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using BasicDefines = RALNEVAN.Basics.BasicDefines;

namespace Game.Tests
{
    /// <summary>
    /// Each test loads xvr5 afresh through Play.FirstRun, then drives it with typed commands or
    /// direct calls. It reads the result back from scene objects looked up by name, and most tests
    /// end by requiring Engine.Errors to be empty.
    /// </summary>
    public class PedestriansTests
    {
        static MainCharacter Player => MainCharacter.Singleton;
        /// <summary>
        /// The name is "Pedestrian" plus the index, so Ped(3) looks up "Pedestrian3"; a missing
        /// object makes GetComponent throw, which fails the test.
        /// </summary>
        static PedestrianIndividual Ped(int i) => Play.Find("Pedestrian" + i).GetComponent<PedestrianIndividual>();
        /// <summary>
        /// This is the on-screen text line where the game writes kill and pickup messages.
        /// </summary>
        static string Message => Play.Find("BasicMessage").GetComponent<Text>().text;
        /// <summary>
        /// The result is read anew on each use; Object.FindObjectsOfType without includeInactive
        /// returns only active objects.
        /// </summary>
        static CatchableItem[] Money => Object.FindObjectsOfType<CatchableItem>();
        /// <summary>
        /// The player's cash from the savegame parameters, compared before and after a pickup to
        /// get the amount added.
        /// </summary>
        static int Cash => SavegamesHandler.Singleton.parameters.playerMoney;

        /// <summary>
        /// Loads xvr5 with an empty data folder and lets two frames pass before the test moves or
        /// fires anything.
        /// </summary>
        static void Start()
        {
            Play.FirstRun("xvr5");
            Play.Do("frames 2");
        }

        /// <summary>The player stands d behind t along +z, the way the player faces.</summary>
        static void Behind(Transform t, float d) => Player.transform.position = new Vector3(t.position.x, 0, t.position.z - d);

        /// <summary>
        /// Each shot is a press of Action followed by 0.35 s of game time, so Fire(4) spaces four
        /// shots over 1.4 s.
        /// </summary>
        static void Fire(int shots)
        {
            for (int i = 0; i < shots; i++) Play.Do("press Action", "wait 0.35");
        }

        /// <summary>The player steps into the detector of the vehicle at (8, 0, 5) and gets in.</summary>
        static ManageableVehicle GetIn()
        {
            Player.transform.position = new Vector3(4, 0, 5);
            // Two frames pass before EnterVehicle is pressed and one after it, so the press comes
            // while the player already stands at the new spot.
            Play.Do("frames 2", "press EnterVehicle", "frames 1");
            // The car is looked up by the name "Vehicle" after the player is in it.
            return Play.Find("Vehicle").GetComponent<ManageableVehicle>();
        }

        [Fact]
        public void PedestriansCanBeShotEachHitTakesLifeOnceAndAtZeroTheyDie()
        {
            Start();
            // Every pedestrian in the scene must carry a MecanimPedestrian next to its
            // PedestrianIndividual.
            Assert.All(Object.FindObjectsOfType<PedestrianIndividual>(), p => Assert.NotNull(p.GetComponent<MecanimPedestrian>()));
            PedestrianIndividual ped = Ped(1);
            // Eight units behind along z, the player faces the pedestrian's back.
            Behind(ped.transform, 8);
            // the basic gun takes 25 a shot: three leave it alive, the fourth kills
            Fire(3);
            Assert.False(ped.GetDead());
            Fire(1);
            Assert.True(ped.GetDead());
            // The kill shows its message at once, with no wait after the fourth shot.
            Assert.Equal("YOU HAVE KILLED A PEDESTRIAN!", Message);
            // A dead pedestrian must stay put: its position is the same five frames after the
            // kill.
            Vector3 at = ped.transform.position;
            Play.Do("frames 5");
            Assert.Equal(at, ped.transform.position);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AKilledPedestrianShowsTheKillDropsMoneyByProbabilityAndTouchingItAddsTheMoneyAndHidesIt()
        {
            Start();
            // With a probability of 0 the drop roll fails, so this kill must leave no money in the
            // scene.
            CatchableItemsHandler.Singleton.probabilityToThrowSomething = 0;
            // One hit of 100 kills, since four shots of 25 already do; the null and zero vectors
            // are enough for this path.
            Ped(2).ReceiveHit(null, Vector3.zero, Vector3.zero, 100, 0);
            Assert.Equal("YOU HAVE KILLED A PEDESTRIAN!", Message);
            Assert.Empty(Money);

            // A probability of 100 makes the drop certain, so exactly one item must appear.
            CatchableItemsHandler.Singleton.probabilityToThrowSomething = 100;
            Transform ped = Ped(3).transform;
            Ped(3).ReceiveHit(null, Vector3.zero, Vector3.zero, 100, 0);
            CatchableItem money = Assert.Single(Money);
            // The money appears 2 up and 2 forward in the pedestrian's own axes; a pedestrian at
            // the origin facing +z drops it at (0, 2, 2).
            Assert.Equal(ped.position + 2 * ped.up + 2 * ped.forward, money.transform.position);

            int before = Cash;
            // Only x and z are copied and y is set to 0, so the player stands at ground level
            // under the money.
            Player.transform.position = new Vector3(money.transform.position.x, 0, money.transform.position.z);
            Play.Do("frames 2");
            // Picking the money up deactivates its object, and the stored reference still reports
            // that.
            Assert.False(money.gameObject.activeSelf);
            // The amount added may be any of four values, so the assertion takes the set rather
            // than one sum.
            Assert.Contains(Cash - before, new[] { 100, 200, 300, 500 });
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void GunfireScaresThePedestriansWhileTheZoneFollowsThePlayerAndWhenItRunsOutItWaitsFarAway()
        {
            Start();
            // The zone is the first child of _SCARY_ZONES and is inactive before any shot.
            Transform zone = Play.Find("_SCARY_ZONES").transform.GetChild(0);
            Assert.False(zone.gameObject.activeSelf);
            // ahead of pedestrian 1 on its way, shooting away from it
            PedestrianIndividual ped = Ped(1);
            // The player is put 6 ahead of the pedestrian on z and 1 lower, so the pedestrian
            // starts about 6 away.
            Player.transform.position = ped.transform.position + new Vector3(0, -1, 6);
            Fire(1);
            // A single shot switches the zone on at the player's position.
            Assert.True(zone.gameObject.activeSelf);
            Assert.Equal(Player.transform.position, zone.position);
            float near = Vector3.Distance(ped.transform.position, Player.transform.position);
            Play.Do("wait 0.5");
            // After 0.5 s the pedestrian must be more than 2 further off than at the shot; from
            // about 6 that means beyond 8.
            Assert.True(Vector3.Distance(ped.transform.position, Player.transform.position) > near + 2, "it runs away");

            // After a 3-unit step on x, one frame is enough for the zone to reach the player's new
            // position.
            Player.transform.position += new Vector3(3, 0, 0);
            Play.Do("frames 1");
            Assert.Equal(Player.transform.position, zone.position);

            // 22 s after the last shot the zone goes; the traffic handler, which switches it by distance, leaves it off
            FieldInfo timer = typeof(IndividualHandlerExtended).GetField("MainCharacterScaryZoneTimer", BindingFlags.NonPublic | BindingFlags.Instance);
            IndividualHandlerExtended handler = Object.FindObjectOfType<IndividualHandlerExtended>();
            // It is read shortly after the shot, so it has already counted down a little from its
            // start.
            Assert.InRange((float)timer.GetValue(handler), 20, 22);
            Play.Do("wait 2"); // the shot is no longer recent
            // Cutting the timer to 0.1 s avoids waiting about 20 s; the 2.5 s wait then covers its
            // expiry.
            timer.SetValue(handler, 0.1f);
            Play.Do("wait 2.5");
            Assert.False(zone.gameObject.activeSelf);
            // The expired zone is both switched off and parked at BasicDefines.TOO_FAR_POSITION.
            Assert.Equal(BasicDefines.TOO_FAR_POSITION, zone.position);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TrafficCarsGetAManageableVehicleExtendedRunnerByProbabilityAndTheirDecalTypeAndAHitMakesARunnerReal()
        {
            Start();
            // Only objects named TrafficCar_… count, and there must be exactly four.
            CarTrafficVehicle[] cars = Object.FindObjectsOfType<CarTrafficVehicle>().Where(c => c.name.StartsWith("TrafficCar_")).ToArray();
            Assert.Equal(4, cars.Length);
            foreach (CarTrafficVehicle car in cars)
            {
                ManageableVehicleExtended managed = car.GetComponent<ManageableVehicleExtended>();
                Assert.True(managed.isATrafficVehicle);
                // Each car takes its runner probability from TrafficVehicleHandler's
                // probabilityToGetRunnerCars.
                Assert.Equal(TrafficVehicleHandler.Singleton.probabilityToGetRunnerCars, managed.probabilityToBeARunner);
                DecalAndParticleType decal = car.GetComponent<DecalAndParticleType>();
                // Traffic cars show no decal and metal particles when hit.
                Assert.Equal(DecalAndParticleType.DecalType.noDecal, decal.decalType);
                Assert.Equal(DecalAndParticleType.ParticleType.metal, decal.particleType);
                Assert.NotNull(car.transform.Find("Impostor/CarBody").GetComponent<ManageableVehicleExtendedSpecialChild>());
            }
            // runners by the seeded roll; all stay impostors on their path until hit
            CarTrafficVehicle runner = cars.First(c => c.makeItRealAllowed);
            Assert.All(cars, c => Assert.False(c.outofPathVehicle));

            // One shot from 7 behind makes the runner real and deactivates its Impostor child.
            Behind(runner.transform, 7);
            Fire(1);
            Assert.True(runner.GetRealActive());
            Assert.False(runner.transform.Find("Impostor").gameObject.activeSelf);

            // the player who walks into the real car stops colliding with its body
            Collider body = runner.transform.Find("Real/CarBody").GetComponent<Collider>();
            Player.transform.position = body.transform.position;
            Play.Do("frames 2");
            Assert.True(Physics.GetIgnoreCollision(Player.transform.Find("CharacterRigidBody").GetComponent<Collider>(), body));
            // Only errors whose stack trace passes through RALNEVAN.SandboxMegaSystem fail this
            // test; the == true treats a null StackTrace as a mismatch.
            Assert.DoesNotContain(Engine.Errors, e => e.StackTrace?.Contains("RALNEVAN.SandboxMegaSystem") == true);
        }

        [Fact]
        public void PropsKnockedByAVehicleComeLooseAndArePutBackAndFrozenOnceTheCameraIsBeyondRestoringDistance()
        {
            Start();
            // The bench must hold its home position while nothing touches it.
            Transform prop = Play.Find("Bench").transform;
            Vector3 home = prop.position;
            Play.Do("frames 5");
            Assert.Equal(home, prop.position);

            // driven 150 from where the player got in: the chase camera counts, not the player's hidden one
            ManageableVehicle car = GetIn();
            // Only the car's Real child is moved; after a 1 s wait the bench is placed on the car
            // body, so the two overlap.
            car.transform.Find("Real").position = new Vector3(-80, 0, 120);
            Play.Do("wait 1");
            prop.position = car.transform.Find("Real/CarBody").position;
            Play.Do("frames 5");
            Rigidbody body = prop.GetComponent<Rigidbody>();
            // A knocked bench has its constraints cleared to None.
            Assert.Equal(RigidbodyConstraints.None, body.constraints);
            Vector3 loose = prop.position;
            Play.Do("press LeaveVehicle", "frames 5");
            // The loose bench is still moving during the five frames after the player leaves the
            // car.
            Assert.NotEqual(loose, prop.position);

            // Back on foot, the player goes to (150, 0, 0), far from the bench, and two frames
            // later the bench is restored.
            Player.transform.position = new Vector3(150, 0, 0);
            Play.Do("frames 2");
            Assert.Equal(home, prop.position);
            // A restored bench is frozen with FreezeAll, and five more frames must not move it.
            Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);
            Play.Do("frames 5");
            Assert.Equal(home, prop.position);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheVehicleKillZoneSendsAVehicleAwayAndPutsThePlayerInItOutFirst()
        {
            Start();
            Transform zone = Play.Find("TrafficVehicleKiller").transform;
            Vector3 standing = Player.transform.position;
            CarTrafficVehicle traffic = Object.FindObjectsOfType<CarTrafficVehicle>().First(c => c.name.StartsWith("TrafficCar_"));
            // The zone is placed one unit above the traffic car, and one frame later the car is
            // handled.
            zone.position = traffic.transform.position + Vector3.up;
            Play.Do("frames 1");
            // The traffic car is deactivated and parked at TOO_FAR_POSITION, while a player on
            // foot stays where it stood.
            Assert.False(traffic.gameObject.activeSelf);
            Assert.Equal(BasicDefines.TOO_FAR_POSITION, traffic.transform.position);
            Assert.Equal(standing, Player.transform.position);

            ManageableVehicle car = GetIn();
            // While driving, the player's own object is inactive.
            Assert.False(Player.gameObject.activeSelf);
            // The free spot beside the car is read before the car is sent away, for comparison
            // afterwards.
            Vector3 spot = car.GetAvailablePosition();
            zone.position = car.transform.Find("Real").position + Vector3.up;
            Play.Do("frames 2");
            Assert.False(car.gameObject.activeSelf);
            Assert.Equal(BasicDefines.TOO_FAR_POSITION, car.transform.position);
            Assert.True(Player.gameObject.activeSelf);
            // Only x and z are compared, so the height at which the player reappears does not
            // matter.
            Assert.Equal(new Vector2(spot.x, spot.z), new Vector2(Player.transform.position.x, Player.transform.position.z));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ShootButtonThrowsThePooledKillerCubesThatHitPedestrians()
        {
            Start();
            PedestrianIndividual ped = Ped(1);
            Behind(ped.transform, 6);
            // Three presses of ShootButton, 0.3 s apart, throw three cubes at the pedestrian.
            for (int i = 0; i < 3; i++) Play.Do("press ShootButton", "wait 0.3");
            Assert.False(ped.GetDead());
            GenericIndividualKiller[] cubes = Object.FindObjectsOfType<GenericIndividualKiller>();
            // There are exactly three active cubes, each with damage 25, so 75 leaves the
            // pedestrian alive and a fourth cube kills it.
            Assert.Equal(3, cubes.Length);
            Assert.All(cubes, c => Assert.Equal(25f, c.damage));
            Play.Do("press ShootButton", "wait 0.3");
            Assert.True(ped.GetDead());
            Assert.Equal("YOU HAVE KILLED A PEDESTRIAN!", Message);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SandboxTitlePlayTheGameButtonLoadsBuildIndexTwoThroughTheSceneConnector()
        {
            // This test starts from the title scene instead of xvr5.
            Play.FirstRun("SandboxTitle");
            Play.Do("wait 1.5");
            Assert.Equal("SandboxTitle", Application.loadedLevelName);
            Assert.Equal("SANDBOX", Play.Text("SandboxTitleText"));
            // 0.6 s after the button press, xvr5 must be loaded and a SceneConnector singleton
            // must exist.
            Play.Do("press PlayTheGameButton", "wait 0.6");
            Assert.Equal("xvr5", Application.loadedLevelName);
            Assert.NotNull(SceneConnector.Singleton);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SubSceneLoadsItsPrefabWithinLoadingDistanceOfTheCameraAndRemovesItBeyond()
        {
            Start();
            SubScene sub = Object.FindObjectOfType<SubScene>();
            // The sub-scene must be registered in SubSceneHandler's subSceneList.
            Assert.Contains(sub, SubSceneHandler.Singleton.subSceneList);
            // The Kiosk child does not exist before the camera comes near.
            Assert.Null(sub.transform.Find("Kiosk"));
            // At 40 on z from the sub-scene, three frames are enough for the Kiosk to appear at
            // the sub-scene's own position.
            Player.transform.position = sub.transform.position + new Vector3(0, 0, 40);
            Play.Do("frames 3");
            Transform kiosk = sub.transform.Find("Kiosk");
            Assert.Equal(sub.transform.position, kiosk.position);
            // Back at the origin, two frames later the Kiosk child is gone again.
            Player.transform.position = Vector3.zero;
            Play.Do("frames 2");
            Assert.Null(sub.transform.Find("Kiosk"));
            Assert.Empty(Engine.Errors);
        }
    }
}
