/*
 * Drives the player's vehicle, the minimap, the enemy waves and the 3D menu through the input
 * commands given to Play.Do, and checks the results that can be seen. The vehicle helpers place
 * the player by position and press EnterVehicle, and most of the vehicle checks read the Real and
 * Impostor children of the object named Vehicle. Before each waves run, WaveHandler's private
 * static WAVE_STATE is zeroed by reflection, so each run starts from the first wave whatever ran
 * before it. The menu facts change static scene settings, and the first of them restores those
 * settings in a finally block.
 */
using System.Linq;
using System.Reflection;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.RFPSMP2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class VehiclesMenuWavesTests
    {
        // ---- xvr5: the vehicle at (8, 0, 5), facing +z ----

        static GameObject Player => MainCharacter.Singleton.gameObject;
        /// <summary>
        /// Transform.Find given a plain name looks only at the direct children of Vehicle.
        /// </summary>
        static Transform Part(string name) => Play.Find("Vehicle").transform.Find(name);
        /// <summary>
        /// The world position of ExitSpot{i} under Real.
        /// </summary>
        static Vector3 Spot(int i) => Part("Real").Find("ExitSpot" + i).position;

        /// <summary>
        /// Compares x and z to two decimals and ignores height, so the ground level at an exit spot
        /// does not matter.
        /// </summary>
        static void AssertFlat(Vector3 expected, Vector3 actual)
        {
            Assert.Equal(expected.x, actual.x, 2);
            Assert.Equal(expected.z, actual.z, 2);
        }

        /// <summary>The player steps into the vehicle's detector and gets in.</summary>
        static void GetIn(Vector3 from)
        {
            Player.transform.position = from;
            // Two frames let the vehicle's detector notice the player before EnterVehicle is
            // pressed, and one more frame carries out the press.
            Play.Do("frames 2", "press EnterVehicle", "frames 1");
        }

        static GenericEnemy EnemyOnTheCarFront()
        {
            // Takes the first enemy still alive and places it 2.2 ahead of Real's origin and 1
            // above it, in the vehicle's own frame, so it overlaps the front.
            GenericEnemy enemy = Object.FindObjectsOfType<GenericEnemy>().First(e => !e.GetDead());
            enemy.transform.position = Part("Real").TransformPoint(new Vector3(0, 1, 2.2f));
            return enemy;
        }

        [Fact]
        public void EnterVehicleNearTheCarAndLeaveVehicleAtItsFirstExitSpot()
        {
            Play.FirstRun("xvr5");
            Image enter = Play.Find("EnterVehicleButton").GetComponent<Image>();
            Play.Do("frames 1");
            // The enter button's Image is off while the player is away, and turns on two frames
            // after the player stands at (4, 0, 5), four units from the vehicle.
            Assert.False(enter.enabled);
            Player.transform.position = new Vector3(4, 0, 5);
            Play.Do("frames 2");
            Assert.True(enter.enabled);

            Play.Do("press EnterVehicle", "frames 1");
            Assert.False(Player.activeSelf);
            Transform real = Part("Real"), chase = Play.Find("VehicleCamera").transform;
            // The chase camera sits 6 behind Real and 2.5 above it, within 0.01.
            Assert.True((real.position - 6 * real.forward + 2.5f * Vector3.up - chase.position).magnitude < 0.01f);
            Assert.NotNull(Play.Find("CarButtons"));
            Assert.Null(Play.Find("PlayerButtons"));

            Play.Do("press LeaveVehicle", "frames 1");
            Assert.True(Player.activeSelf);
            // Leaving reactivates the player at exit spot 0 and removes the vehicle camera and the
            // car buttons.
            AssertFlat(Spot(0), Player.transform.position);
            Assert.Null(Play.Find("VehicleCamera"));
            Assert.Null(Play.Find("CarButtons"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LeaveVehicleSkipsBlockedExitSpotsAndWithNoneFreeStepsOutBesideTheCar()
        {
            Play.FirstRun("xvr5");
            GetIn(new Vector3(4, 0, 5));
            // A cube placed on spot 0 blocks it, so the player comes out at spot 1.
            GameObject.CreatePrimitive(PrimitiveType.Cube).transform.position = Spot(0);
            Play.Do("frames 1", "press LeaveVehicle", "frames 1");
            AssertFlat(Spot(1), Player.transform.position);

            GetIn(Spot(1));
            Assert.False(Player.activeSelf);
            GameObject.CreatePrimitive(PrimitiveType.Cube).transform.position = Spot(1);
            GameObject.CreatePrimitive(PrimitiveType.Cube).transform.position = Spot(2);
            Play.Do("frames 1", "press LeaveVehicle", "frames 1");
            Transform real = Part("Real");
            // With cubes on spots 0, 1 and 2, the player is put 4 units to Real's right.
            AssertFlat(real.position + 4 * real.right, Player.transform.position);
        }

        [Fact]
        public void TouchingTheBodyOfARealCarFindsItsVehicle()
        {
            Play.FirstRun("xvr5");
            // The vehicle is switched inside first, so the approach from 6.6, 1.4 from the
            // vehicle's x, has to reach it through the real body.
            Object.FindObjectOfType<ManageableVehicle>().SetInsideVehicle(true, "made real, as traffic does");
            GetIn(new Vector3(6.6f, 0, 5));
            Assert.False(Player.activeSelf);
        }

        [Theory]
        [InlineData(ManageableVehicle.VehicleType.car)]
        [InlineData(ManageableVehicle.VehicleType.motorbike)]
        public void RealAndImpostorSwapPoseAndVelocityButAMotorbikeGetsInWithoutTheImpostorsVelocity(ManageableVehicle.VehicleType type)
        {
            Play.FirstRun("xvr5");
            Object.FindObjectOfType<ManageableVehicle>().vehicleType = type;
            Transform real = Part("Real"), impostor = Part("Impostor");
            Assert.False(real.gameObject.activeSelf);
            impostor.rotation = Quaternion.Euler(0, 30, 0);
            // Before getting in, the impostor is turned 30 degrees and given a forward velocity of
            // 1.
            impostor.GetComponent<Rigidbody>().velocity = impostor.forward;
            GetIn(new Vector3(4, 0, 5));
            Assert.False(impostor.gameObject.activeSelf);
            Assert.Equal(impostor.position, real.position);
            Assert.Equal(impostor.rotation, real.rotation);
            // A car's Real takes over the impostor's velocity, while a motorbike's starts at zero,
            // and only a car shows CarButtons.
            Assert.Equal(type == ManageableVehicle.VehicleType.car ? impostor.GetComponent<Rigidbody>().velocity : Vector3.zero, real.GetComponent<Rigidbody>().velocity);
            Assert.Equal(type == ManageableVehicle.VehicleType.car, Play.Find("CarButtons") != null);

            Play.Do("hold W", "wait 0.5", "release W", "press LeaveVehicle", "frames 1");
            Assert.False(real.gameObject.activeSelf);
            Assert.Equal(real.position, impostor.position);
            Assert.Equal(real.rotation, impostor.rotation);
            Assert.Equal(real.GetComponent<Rigidbody>().velocity, impostor.GetComponent<Rigidbody>().velocity);
            // After 0.5 s holding W, leaving copies Real's pose and velocity to the impostor; a
            // forward speed above 1 shows that velocity came from the drive.
            Assert.True(Vector3.Dot(impostor.GetComponent<Rigidbody>().velocity, impostor.forward) > 1);
        }

        [Fact]
        public void TheCarRunsOverAnEnemyItHits()
        {
            Play.FirstRun("xvr5");
            GetIn(new Vector3(4, 0, 5));
            int killed = BasicCounters.NUM_KILLED_ENEMIES_SINCE_START;
            Play.Do("hold W", "wait 0.5");
            GenericEnemy enemy = EnemyOnTheCarFront();
            Play.Do("frames 1", "release W");
            // The car is driven for 0.5 s before the enemy is placed; one frame later the enemy is
            // dead and the kill counter has risen by exactly one.
            Assert.True(enemy.GetDead());
            Assert.Equal(killed + 1, BasicCounters.NUM_KILLED_ENEMIES_SINCE_START);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AParkedCarSparesAnEnemyThatWalksIntoIt()
        {
            Play.FirstRun("xvr5");
            GetIn(new Vector3(4, 0, 5));
            GenericEnemy enemy = EnemyOnTheCarFront();
            Play.Do("frames 1");
            // Without driving, an enemy placed on the front is still alive after the frame, so
            // standing contact alone does not kill it.
            Assert.False(enemy.GetDead());
        }

        [Fact]
        public void MinimapShowsAnIconPerIndicatorByFlatDistanceAndTurnsWithTheCamerasYaw()
        {
            Play.FirstRun("xvr5");
            Play.Do("frames 2");
            MiniMapHandler map = MiniMapHandler.Singleton;
            Transform icons = Play.Find("Indicators").transform;
            // There is one icon child under Indicators for each indicator in the list.
            Assert.Equal(map.indicatorList.Count, icons.childCount);
            Assert.True(AssertIcons(map) > 0);

            MiniMapIndicator gone = map.indicatorList.First(i => i.GetComponent<GenericEnemy>());
            Object.Destroy(gone.gameObject);
            Play.Do("frames 2");
            // Destroying an enemy's object takes its indicator out of the list within two frames,
            // and the icon count still matches.
            Assert.DoesNotContain(gone, map.indicatorList);
            Assert.Equal(map.indicatorList.Count, icons.childCount);

            Player.transform.rotation = Quaternion.Euler(0, 90, 0);
            Play.Do("frames 1");
            Assert.Equal(90f, Camera.main.transform.eulerAngles.y, 1);
            // Turning the player to yaw 90 turns the main camera to 90 and the map's z rotation to
            // 90 within one frame.
            Assert.Equal(90f, map.GetComponent<RectTransform>().eulerAngles.z, 1);

            Player.transform.position = new Vector3(0, 0, -300);
            Play.Do("frames 1");
            // At z = -300 every indicator is more than 120 away, so no icon shows.
            Assert.Equal(0, AssertIcons(map));
        }

        /// <summary>Each icon shows while its indicator is active and within distanceFromPlayer (120) of the camera, at the flat
        /// offset scaled into the map's radius less half an icon (100 - 11); returns how many show.</summary>
        static int AssertIcons(MiniMapHandler map)
        {
            Vector3 eye = Camera.main.transform.position;
            foreach (MiniMapIndicator indicator in map.indicatorList)
            {
                // The flat offset from the camera. For example, an indicator 60 east gives (60,
                // 0), which is within 120, so it shows at 60 / 120 × 89 = 44.5 along the map's x.
                Vector2 offset = new Vector2(indicator.transform.position.x - eye.x, indicator.transform.position.z - eye.z);
                Assert.Equal(indicator.isActive && offset.magnitude <= 120, indicator.IsIndicatorVisible());
                if (indicator.IsIndicatorVisible())
                    Assert.True(((Vector2)indicator.Indicator.rectTransform.localPosition - offset.normalized * offset.magnitude / 120 * 89).magnitude < 0.2f);
            }
            return map.indicatorList.Count(i => i.IsIndicatorVisible());
        }

        // ---- Waves: two waves with quotas 2 and 3, 3 s apart ----

        static string Message => Play.Find("SecondaryMessage").GetComponent<Text>().text;

        /// <summary>A fresh program run (statics as at launch): the handler fades in, reloads the scene and counts down.</summary>
        static void Waves()
        {
            // A static field stays set across scene loads within the process, so WAVE_STATE is
            // zeroed before the run; otherwise the wave reached by an earlier fact would carry
            // over.
            typeof(WaveHandler).GetField("WAVE_STATE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
            Play.FirstRun("Waves");
            Play.Do("frames 1");
        }

        static void Kill(int n)
        {
            // Calls Kill on up to n enemies still alive and then runs one frame, so that frame
            // handles the deaths.
            foreach (GenericEnemy e in Object.FindObjectsOfType<GenericEnemy>().Where(e => !e.GetDead()).Take(n))
                e.Kill(null, e.transform.position, e.transform.position, 100, false);
            Play.Do("frames 1");
        }

        [Fact]
        public void EnemyWavesCountDownAnnounceEachWaveTillItsQuotaAndFadeIntoTheNextChallenge()
        {
            Waves();
            Assert.Equal("3 seconds left to next wave", Message);
            Play.Do("wait 3.1");
            // The countdown message comes first, and WAVE 1! replaces it 3.1 s later.
            Assert.Equal("WAVE 1!", Message);
            Kill(1);
            Assert.Equal("WAVE 1!", Message);
            Kill(1);
            // The first kill leaves the message as it is; the second meets the quota of 2 and the
            // wave is announced as finished.
            Assert.Equal("WAVE 1 FINISHED!", Message);
            Play.Do("wait 3.1");
            Assert.Equal("WAVE 2!", Message);
            Kill(2);
            Play.Do("wait 3.1");
            Kill(1);
            // Wave 2 needs 3: two kills, a 3.1 s wait, then a third kill finishes it.
            Assert.Equal("WAVE 2 FINISHED!", Message);
            GameObject before = Play.Find("EnemyRespawner_Left");
            Play.Do("wait 2.1");
            Assert.Equal("NEW CHALLENGE ACCEPTED!", Message);
            Assert.False(before == null);
            Play.Do("wait 3.1");
            // Unity's == reports a destroyed object as null: the respawner still exists when NEW
            // CHALLENGE ACCEPTED shows and is gone 3.1 s later, once the scene has reloaded.
            Assert.True(before == null);
            Assert.Equal("Waves", Application.loadedLevelName);
            Assert.Single(Object.FindObjectsOfType<WaveHandler>());
            // The Waves level is loaded again with a single WaveHandler, and the countdown message
            // is back.
            Assert.EndsWith("seconds left to next wave", Message);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WaveCurtainGoesOffOnlyOnceItHasFaded()
        {
            Waves();
            Fadeable curtain = MainHUD.Singleton.WaveBG;
            Play.Do("wait 0.5");
            Assert.True(curtain.gameObject.activeSelf);
            // Half a second in, WaveBG is still active with fading between 0.01 and 0.6; 0.6 s
            // later it has been switched off.
            Assert.InRange(curtain.fading, 0.01f, 0.6f);
            Play.Do("wait 0.6");
            Assert.False(curtain.gameObject.activeSelf);
        }

        [Fact]
        public void OnlyTheRespawnersOfTheRunningWaveWorkAndKillsBeforeAWaveDoNotCount()
        {
            Waves();
            EnemyRespawner left = Play.Find("EnemyRespawner_Left").GetComponent<EnemyRespawner>();
            EnemyRespawner right = Play.Find("EnemyRespawner_Right").GetComponent<EnemyRespawner>();
            // Before any wave neither respawner is allowed, and the two kills made then do not
            // count, because wave 1 still needs two kills after it starts.
            Assert.False(left.allowRespawn || right.allowRespawn);
            Kill(2);
            Play.Do("wait 3.1");
            Assert.True(left.allowRespawn && right.allowRespawn);
            Kill(1);
            Assert.Equal("WAVE 1!", Message);
            Kill(1);
            Play.Do("wait 3.1");
            Assert.False(left.allowRespawn);
            // In wave 2 only the right respawner is allowed.
            Assert.True(right.allowRespawn);
        }

        // ---- the 3D menu: pages 120 apart along x ----

        static Vector3 MenuCamera => Play.Find("MenuCamera").transform.position;

        static void Menu(params string[] buttons)
        {
            // Each click is followed by 0.3 s, longer than the quarter second during which a
            // second selection is ignored.
            foreach (string b in buttons) Play.Do("click " + b, "wait 0.3");
        }

        [Fact]
        public void ThreeDMenuChoosesSceneDetailAndDifficultyShowsTheNotesAndContinueLoadsTheLevel()
        {
            try
            {
                Play.FirstRun("Menu3D");
                Play.Do("frames 1");
                Menu("MenuButton_SelectedScene_4", "MenuButton_Continue");
                // Scene 4 and then Continue move the camera one page, to x = 120.
                Assert.Equal(120f, MenuCamera.x, 3);
                Menu("MenuButton_DetailLevel_2", "MenuButton_Continue", "MenuButton_DifficultyHard", "MenuButton_Continue");
                Assert.Equal(2, GenericSceneConfiguration.DEFAULT_DETAIL_LEVEL);
                Assert.Equal(GenericSceneConfiguration.Difficulty.hard, GenericSceneConfiguration.DIFFICULTY_MODE);
                // Detail level 2, hard difficulty and two more Continues leave the camera at 360,
                // three pages along.
                Assert.Equal(360f, MenuCamera.x, 3);
                Assert.StartsWith("Version 2.1.9.6", Play.Text("TextPackUpdates"));
                Assert.Empty(Engine.Errors);
                Menu("MenuButton_Continue");
                Play.Do("wait 0.5");
                Assert.Equal("Waves", Application.loadedLevelName);
            }
            finally
            {
                // Puts the static detail level and difficulty back to 1 and medium, so later facts
                // start from those values whether or not the asserts passed.
                GenericSceneConfiguration.DEFAULT_DETAIL_LEVEL = 1;
                GenericSceneConfiguration.DIFFICULTY_MODE = GenericSceneConfiguration.Difficulty.medium;
            }
        }

        [Fact]
        public void ThreeDMenuBackReturnsAPageAndASecondSelectionWithinAQuarterSecondIsIgnored()
        {
            Play.FirstRun("Menu3D");
            Play.Do("frames 1");
            Vector3 home = MenuCamera;
            Menu("MenuButton_Continue", "MenuButton_Continue");
            // Two Continues move two pages (240) and Back returns one page.
            Assert.Equal(home.x + 240f, MenuCamera.x, 3);
            Menu("MenuButton_Back");
            Assert.Equal(home.x + 120f, MenuCamera.x, 3);
            Play.Do("click MenuButton_Back", "click MenuButton_Back", "wait 0.3");
            // Two Backs, or two Continues, clicked in the same instant move only one page, because
            // the second click falls inside the quarter second.
            Assert.Equal(home.x, MenuCamera.x, 3);
            Play.Do("click MenuButton_Continue", "click MenuButton_Continue", "wait 0.3");
            Assert.Equal(home.x + 120f, MenuCamera.x, 3);
        }
    }
}
