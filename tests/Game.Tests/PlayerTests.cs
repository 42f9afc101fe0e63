// xvr5's player (Xvr5.Player.cs): moving and looking, the weapons and their projectiles, impacts, damage, pickups,
// switching characters, the HUD, pause and restart, the settings file, the scene connector and AI soldiers.
using System;
using System.IO;
using System.Linq;
using RALNEVAN.Characters.FirstPerson;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Tests of xvr5's player. Each test resets two statics, starts the scene and plays it through
    /// Play and Engine frames, then reads the HUD text, scene objects and the player's getters.
    /// </summary>
    public class PlayerTests
    {
        static MainCharacter Player => MainCharacter.Singleton;

        /// <summary>A fresh run of xvr5 (the game's statics as a new process has them).</summary>
        static void Start(bool fresh = true)
        {
            // PAUSE_MODE and ConfigSaver.Singleton are static, so without this reset they would
            // carry over from one test to the next.
            GenericSceneConfiguration.PAUSE_MODE = false;
            ConfigSaver.Singleton = null;
            // With fresh set to false, the run reuses the data folder of the run before, so its
            // saved settings are read back.
            if (fresh) Play.FirstRun("xvr5"); else Play.NextRun("xvr5");
        }

        /// <summary>
        /// The true argument includes inactive weapons, so the indices stay stable in hierarchy
        /// order: 0 is the basic gun, 1 the rifle, 2 the shotgun, 3 the machine gun, 4 the grenade
        /// launcher and 5 the bazooka.
        /// </summary>
        static GenericWeapon Weapon(int index) => Player.GetComponentsInChildren<GenericWeapon>(true)[index];

        /// <summary>
        /// Selects the weapon with a full magazine, then waits 1 s of game time before the test
        /// fires.
        /// </summary>
        static void Select(int weapon) { Player.SetSelectedWeapon(weapon, Weapon(weapon).MaxBullets); Play.Do("wait 1"); }

        static bool Until(Func<bool> done, float seconds)
        {
            // Runs single frames until done() holds or the budget runs out; with seconds = 1 and a
            // frame time of 0.02 that is at most 50 frames.
            for (int i = 0; i < seconds / Engine.FrameTime && !done(); i++) Engine.Frame();
            // done() is checked once more and returned instead of throwing, so callers wrap Until
            // in Assert.True.
            return done();
        }

        static string Message => Play.Find("BasicMessage").GetComponent<Text>().text;

        /// <summary>A solid block standing on the ground, d ahead of the player.</summary>
        static GameObject Wall(float d, float x = 0)
        {
            GameObject wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
            wall.name = "TestWall";
            // The cube is 3 high and centred 1.5 up, so it stands on the ground; being 1 deep, its
            // near face is at d − 0.5, which is 11.5 for d = 12.
            wall.transform.position = new Vector3(x, 1.5f, d);
            wall.transform.localScale = new Vector3(4, 3, 1);
            return wall;
        }

        /// <summary>
        /// The AI soldier is found by the name "Soldier" and carries a MainCharacter like the
        /// player does.
        /// </summary>
        static MainCharacter Soldier => Play.Find("Soldier").GetComponent<MainCharacter>();

        [Fact]
        public void MoveAndLookWalkTurnAndPitchThePlayer()
        {
            Start();
            // The ranges mean a speed of about 4–6 per second forward over 1 s and 4–6 sideways
            // over 0.5 s.
            Play.Do("hold W", "wait 1", "release W", "hold D", "wait 0.5", "release D");
            Vector3 p = Player.transform.position;
            Assert.InRange(p.z, 4, 6);
            Assert.InRange(p.x, 2, 3);
            Assert.Equal(0, p.y, 2);

            // Mouse X at 3 for ten frames gives 30 degrees, 1 degree per frame per unit at the
            // start-up X sensitivity of 1; a positive Mouse Y gives a negative camera pitch.
            Play.Do("axis Mouse X 3", "frames 10", "axis Mouse X 0", "axis Mouse Y 2", "frames 10", "axis Mouse Y 0");
            Assert.Equal(30, Player.transform.eulerAngles.y, 1);
            Assert.True(Player.GetComponent<RALNEVANFirstPersonController>().GetMouseLook().CameraRotation.x < 0);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData(80, true)]
        [InlineData(10, false)]
        public void MoveAndLookFallingOverTwoSecondsKillsOnLanding(float height, bool dies)
        {
            Start();
            Player.transform.position = new Vector3(0, height, 0);
            // The player must be grounded and back near y = 0 within 5 s, and two more frames pass
            // before the dead state is read.
            Assert.True(Until(() => Player.GetComponent<CharacterController>().isGrounded && Player.transform.position.y < 0.1f, 5));
            Play.Do("frames 2");
            Assert.Equal(dies, Player.GetDeadState());
        }

        [Fact]
        public void FireCountsDownFlashesAndSendsAPooledBulletThatHurtsAnotherCharacter()
        {
            Start();
            MainCharacter soldier = Soldier;
            soldier.transform.position = new Vector3(0, 0, 15);
            // Three frames of holding Action fire exactly one of the basic gun's 12 rounds, and
            // the muzzle flash renderer is on.
            Play.Do("hold Action", "frames 3");
            Assert.Equal("11/12", Play.Text("BulletText"));
            Assert.True(Weapon(0).transform.Find("WeaponFlash").GetComponent<Renderer>().enabled);
            // Single throws unless exactly one bullet object is active.
            GenericPhyBullet bullet = Object.FindObjectsOfType<GenericPhyBullet>().Single();
            Assert.True(bullet.transform.position.z > 1);
            // The bullet flies for a second, in which it reaches the soldier 15 ahead and lowers
            // its life.
            Play.Do("wait 1", "release Action");
            Assert.True(soldier.GetLife() < 100);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FireSpinsTheMachineGunsBarrels()
        {
            Start();
            Select(3);
            Transform barrels = Weapon(3).transform.Find("Model");
            Quaternion still = barrels.localRotation;
            Play.Do("frames 5");
            // Without fire the barrels keep their rotation, and holding Action for five frames
            // turns them.
            Assert.Equal(still, barrels.localRotation);
            Play.Do("hold Action", "frames 5", "release Action");
            Assert.NotEqual(still, barrels.localRotation);
        }

        [Fact]
        public void FireOnAnEmptyMagazineShowsNoAmmoAndShootsNothing()
        {
            Start();
            // The basic gun is selected with an empty magazine.
            Player.SetSelectedWeapon(0, 0);
            Play.Do("hold Action", "wait 1", "release Action");
            Assert.Equal("NO AMMO!", Message);
            // No bullet object may exist after a second of holding Action on an empty magazine.
            Assert.Empty(Object.FindObjectsOfType<GenericPhyBullet>());
        }

        [Fact]
        public void ImpactsLeaveASparkAndADecalWhereTheBulletHits()
        {
            Start();
            GameObject wall = Wall(12);
            Play.Do("hold Action", "wait 0.5", "release Action");
            Transform decal = Assert.Single(wall.transform.Cast<Transform>());
            Assert.Equal("BulletDecall", decal.name);
            // The decal sits 0.01 in front of the near face at 11.5, as the wall's only child.
            Assert.Equal(11.49f, decal.position.z, 2);
            // The spark is the only object named Spark(Clone) under _PARTICLES.
            Assert.Single(Play.Find("_PARTICLES").transform.Cast<Transform>(), t => t.name == "Spark(Clone)");
        }

        [Fact]
        public void ImpactsOnAMarkedSurfaceShowItsParticleAndNoDecal()
        {
            Start();
            // Marking the wall with blood particles makes the hit show Blood(Clone) and leave no
            // child decal on it.
            DecalAndParticleType mark = Wall(12).AddComponent<DecalAndParticleType>();
            mark.particleType = DecalAndParticleType.ParticleType.blood;
            Play.Do("hold Action", "wait 0.5", "release Action");
            Assert.Single(Play.Find("_PARTICLES").transform.Cast<Transform>(), t => t.name == "Blood(Clone)");
            Assert.Empty(mark.transform.Cast<Transform>());
        }

        [Fact]
        public void ImpactsLeaveDecalsWhenThePoolComesBackToADecalWhoseWallWasDestroyed()
        {
            Start();
            Select(3);
            GameObject first = Wall(12);
            Play.Do("hold Action");
            Assert.True(Until(() => first.transform.childCount > 0, 1));
            Play.Do("release Action", "wait 0.5");
            // Destroying the wall also destroys the decals parented to it, so pool slots still
            // refer to destroyed objects.
            Object.Destroy(first);
            GameObject second = Wall(12);
            // The machine gun gets 100 rounds and fires until empty, within 10 s.
            Player.SetSelectedWeapon(3, 100);
            Play.Do("hold Action");
            Assert.True(Until(() => Player.GetActualWeaponActualBullets() == 0, 10));
            Play.Do("release Action", "wait 0.5");
            // 100 hits go round the whole pool of 100, through the slots whose decals went with the first wall
            Assert.Equal(100, second.transform.Cast<Transform>().Count(t => t));
        }

        [Theory]
        [InlineData(4)]
        [InlineData(5)]
        public void GrenadeLauncherAndBazookaExplodeOnFirstContactAndHurtWithinTheRadius(int weapon)
        {
            Start();
            Wall(15);
            // The soldier stands 2 short of the wall and 3 to the side, near the blast; its
            // MainCharacter is disabled.
            Soldier.transform.position = new Vector3(3, 0, 13);
            Soldier.enabled = false;
            Select(weapon);
            Play.Do("hold Action");
            Assert.True(Until(() => Player.GetActualWeaponActualBullets() < Weapon(weapon).MaxBullets, 3));
            Play.Do("release Action", "wait 1");
            // Holding Action until the count drops spends exactly one round.
            Assert.Equal(Weapon(weapon).MaxBullets - 1, Player.GetActualWeaponActualBullets());
            Assert.Single(Play.Find("_PARTICLES").transform.Cast<Transform>(), t => t.name == "Explosion(Clone)");
            Assert.True(Soldier.GetLife() < 100);
            // The player, 15 from the wall, keeps all 100 life.
            Assert.Equal(100, Player.GetLife());
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData(0, "Spark(Clone)")]
        [InlineData(4, "Explosion(Clone)")]
        [InlineData(5, "Explosion(Clone)")]
        public void ThirdPersonShotsHeadForTheNearestWallOnTheCentreRay(int weapon, string impact)
        {
            Start();
            // Key C switches to the third-person character before the weapon is chosen.
            Play.Do("key C", "frames 2");
            Select(weapon);
            Wall(12);
            // The far wall also lies on the line of fire, so the impact height shows which of the
            // two walls the shot reached.
            Wall(40);
            Play.Do("hold Action");
            Assert.True(Until(() => Player.GetActualWeaponActualBullets() < Weapon(weapon).MaxBullets, 3));
            Play.Do("release Action", "wait 0.5");
            // the centre ray meets the near wall 2.3 up (less the drop on the way); aimed at the far wall a shot meets it below 1.4
            Transform hit = Assert.Single(Play.Find("_PARTICLES").transform.Cast<Transform>(), t => t.name == impact);
            Assert.InRange(hit.position.y, 1.6f, 2.3f);
        }

        [Fact]
        public void AimNarrowsTheViewAndHidesTheCrosshairAndChangeWeaponCycles()
        {
            Start();
            Camera eye = Camera.main;
            Play.Do("press Aim", "wait 0.5");
            // Aiming narrows the field of view from 40 to 35; GameObject.Find sees only active
            // objects, so null means the crosshair is hidden.
            Assert.Equal(35, eye.fieldOfView);
            Assert.Null(Play.Find("MainCrosshair"));
            Play.Do("press Aim", "wait 0.5");
            Assert.Equal(40, eye.fieldOfView);
            Assert.NotNull(Play.Find("MainCrosshair"));

            Play.Do("press ChangeWeapon", "frames 1");
            // One press moves the selection to index 1 at once with its message, and 1 s later the
            // HUD shows the rifle's 30 rounds.
            Assert.Equal(1, Player.GetSelectedWeapon());
            Assert.Equal("RIFLE SELECTED!", Message);
            Play.Do("wait 1");
            Assert.Equal("30/30", Play.Text("BulletText"));
            // Five more presses from 1 give 0, so the selection wraps after the sixth weapon,
            // index 5.
            for (int i = 0; i < 5; i++) Play.Do("press ChangeWeapon", "frames 1");
            Assert.Equal(0, Player.GetSelectedWeapon());
            Assert.Equal("BASIC GUN SELECTED!", Message);
        }

        [Fact]
        public void BulletTimeHalvesTheTimeScaleWhileItsPowerLasts()
        {
            Start();
            // Key Q halves the time scale straight away, and five frames later the bullet-time
            // marker is shown.
            Play.Do("key Q");
            Assert.Equal(0.5f, Time.timeScale);
            Play.Do("frames 5");
            Assert.NotNull(Play.Find("BulletTimeIdentifier"));
            Assert.True(Until(() => Time.timeScale == 1, 10));
            // Time.time is scaled game time; minus 0.1 it rounds to 2 when the scale is back to 1,
            // with the power at 0.
            Assert.Equal(2, Time.time - 0.1f, 0);
            Assert.Equal(0, Player.GetBulletTimePower(), 0);
            // With no power left, pressing BulletTime leaves the scale at 1.
            Play.Do("press BulletTime", "frames 2");
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void DamageLowersLifeWithHitFeedbackAndZeroKills()
        {
            Start();
            // Two attacks of 30 in the same frame leave 70, so only one of them is counted.
            Player.ReceiveAttack(30, "test");
            Player.ReceiveAttack(30, "test");
            Play.Do("frames 1");
            Assert.Equal("70", Play.Text("LifeText"));
            // The StrokeBG hit flash starts almost fully faded in and is gone within a second.
            Assert.True(Play.Find("StrokeBG").GetComponent<Fadeable>().fading > 0.9f);
            Play.Do("wait 1");
            Assert.Null(Play.Find("StrokeBG"));
            // An attack of 80 against 70 life shows 0 on the HUD, kills the player, turns off the
            // controller and lowers the camera to near the ground.
            Player.ReceiveAttack(80, "test");
            Play.Do("wait 1");
            Assert.Equal("0", Play.Text("LifeText"));
            Assert.True(Player.GetDeadState());
            Assert.False(Player.GetComponent<RALNEVANFirstPersonController>().enabled);
            Assert.True(Camera.main.transform.localPosition.y < 0.1f);
        }

        [Theory]
        [InlineData("AmmunitionBox", 1, "ALL WEAPONS REALOADED!")]
        [InlineData("MisilRecharger", 5, "NEW MISIL REALOADED!")]
        [InlineData("WeaponRecharger_BasicGun", 0, "BASIC GUN TYPE REALOADED!")]
        [InlineData("WeaponRecharger_Rifle", 1, "RIFLE TYPE REALOADED!")]
        [InlineData("WeaponRecharger_ShotGun", 2, "SHOTGUN TYPE REALOADED!")]
        [InlineData("WeaponRecharger_MachineGun", 3, "MACHINEGUN TYPE REALOADED!")]
        [InlineData("WeaponRecharger_GrenadeLauncher", 4, "GRENADE LAUNCHER TYPE REALOADED!")]
        [InlineData("WeaponRecharger_Bazooka", 5, "BAZOOKA TYPE REALOADED!")]
        public void PickupsRefillWhatTheirNamesSayHideAndComeBack(string box, int weapon, string message)
        {
            Start();
            GenericWeapon[] weapons = Player.GetComponentsInChildren<GenericWeapon>(true);
            // Every magazine is emptied first, so the refill is visible in the counts.
            foreach (GenericWeapon w in weapons) w.ActualBullets = 0;
            Transform pickup = Play.Find(box).transform;
            Vector3 home = pickup.position;
            // Holding S walks the player backwards along −z from z = −4.5 at the pickup's x until
            // collecting it sends the pickup past x = 1000.
            Player.transform.position = new Vector3(home.x, 0, -4.5f);
            Play.Do("hold S");
            Assert.True(Until(() => pickup.position.x > 1000, 1));
            Play.Do("release S", "frames 1");
            // The player is sent back to the origin, away from the pickup, before its return is
            // awaited.
            Player.transform.position = Vector3.zero;
            Assert.Equal(message, Message);
            // The missile recharger adds one bazooka round; every other pickup fills its weapon to
            // MaxBullets.
            Assert.Equal(weapon == 5 && box == "MisilRecharger" ? 1 : weapons[weapon].MaxBullets, weapons[weapon].ActualBullets);
            // The ammunition box refills all six weapons, and each other pickup refills only one.
            Assert.Equal(box == "AmmunitionBox" ? 6 : 1, weapons.Count(w => w.ActualBullets > 0));
            Play.Do("wait 4");
            // Four seconds later the pickup is back at its home position.
            Assert.Equal(home, pickup.position);
        }

        [Fact]
        public void PickupsMedicamentBoxRestoresLife()
        {
            Start();
            // From 30, the medicament box brings life back to the full 100.
            Player.SetLife(30);
            Player.transform.position = new Vector3(Play.Find("MedicamentBox").transform.position.x, 0, -4.5f);
            Play.Do("hold S", "wait 0.5", "release S");
            Assert.Equal(100, Player.GetLife());
            Assert.Equal("LIFE RESTORED!", Message);
        }

        [Fact]
        public void SwitchPlayableCharacterCarriesWeaponAmmoAndLife()
        {
            Start();
            MainCharacter first = Player;
            // The machine gun has 100 rounds and fires a few; 40 damage and a short walk follow,
            // so the switch has something to carry over.
            Player.SetSelectedWeapon(3, 100);
            Play.Do("wait 1", "hold Action", "frames 10", "release Action");
            Player.ReceiveAttack(40, "test");
            Play.Do("hold W", "frames 10", "release W");
            int ammo = Player.GetActualWeaponActualBullets();
            Vector3 at = first.transform.position;
            // Key C replaces the player with a third-person character at the same position. That
            // character has the same weapon, the same round count and 60 life (100 − 40), and owns
            // the main camera while the first character is inactive.
            Play.Do("key C", "frames 2");
            Assert.NotSame(first, Player);
            Assert.False(first.gameObject.activeSelf);
            Assert.True(Player.ThirdPersonCameraEnabled);
            Assert.Equal(at, Player.transform.position);
            Assert.Equal(3, Player.GetSelectedWeapon());
            Assert.Equal(ammo, Player.GetActualWeaponActualBullets());
            Assert.Equal("60", Play.Text("LifeText"));
            Assert.Same(Player.transform, Camera.main.transform.root);
            // A second press of C brings back the first character object.
            Play.Do("key C", "frames 2");
            Assert.Same(first, Player);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SwitchPlayableCharacterFiresAndBlursThroughTheCameraItSwitchesTo()
        {
            Start();
            Play.Do("key C", "frames 2");
            // The third-person character faces +x with the soldier 15 along that axis, so its
            // shots must leave through its own camera.
            Player.transform.rotation = Quaternion.Euler(0, 90, 0);
            Soldier.transform.position = Player.transform.position + new Vector3(15, 0, 0);
            Play.Do("hold Action", "wait 1", "release Action");
            Assert.True(Soldier.GetLife() < 100);
            Play.Do("key Escape", "frames 2");
            // Pausing turns on Blur on the camera under the current player.
            Assert.True(((MonoBehaviour)Player.GetComponentInChildren<Camera>().GetComponent("Blur")).enabled);
            Play.Do("key Return", "frames 2", "key C", "frames 2");
            // After resuming and switching back, WeAreTheMainCamera.RealCamera is the camera under
            // the first character again.
            Assert.Same(Player.GetComponentInChildren<Camera>(), RALNEVAN.Basics.WeAreTheMainCamera.RealCamera);
        }

        [Fact]
        public void HudShowsLifeAmmoAndMessagesAndPauseBlursAndResumes()
        {
            Start();
            Play.Do("frames 1");
            Camera eye = Camera.main;
            // At start the main camera has bloom on and edge detection and blur off.
            Assert.True(((MonoBehaviour)eye.GetComponent("BloomOptimized")).enabled);
            Assert.False(((MonoBehaviour)eye.GetComponent("EdgeDetection")).enabled);
            Assert.False(((MonoBehaviour)eye.GetComponent("Blur")).enabled);
            Assert.Equal("100", Play.Text("LifeText"));
            Assert.Equal("12/12", Play.Text("BulletText"));
            MainHUD.Singleton.XSensitibitySlider = MainHUD.Singleton.YSensitibitySlider = null;   // a HUD without the sliders
            // Even with both sliders null, a shot five frames earlier still brings the bullet text
            // to 11/12.
            Play.Do("press Action", "frames 5");
            Assert.Equal("11/12", Play.Text("BulletText"));
            RALNEVAN.Basics.BasicFunctions.ShowBasicMessage("HELLO", 2);
            // A message shown through ShowBasicMessage reaches the BasicMessage text within 0.5 s.
            Assert.True(Until(() => Play.Text("BasicMessage") == "HELLO", 0.5f));

            // Escape pauses the game: PAUSE_MODE is set, the time scale is 0, the options menu is
            // shown and blur is on.
            Play.Do("key Escape", "frames 2");
            Assert.True(GenericSceneConfiguration.PAUSE_MODE);
            Assert.Equal(0, Time.timeScale);
            Assert.NotNull(Play.Find("OptionsMenu"));
            Assert.True(((MonoBehaviour)eye.GetComponent("Blur")).enabled);
            Vector3 at = Player.transform.position;
            // Holding W for 20 frames while paused must not move the player.
            Play.Do("hold W", "frames 20", "release W");
            Assert.Equal(at, Player.transform.position);
            // Return resumes the game: the time scale is back to 1, the menu is gone and blur is
            // off.
            Play.Do("key Return", "frames 2");
            Assert.False(GenericSceneConfiguration.PAUSE_MODE);
            Assert.Equal(1, Time.timeScale);
            Assert.Null(Play.Find("OptionsMenu"));
            Assert.False(((MonoBehaviour)eye.GetComponent("Blur")).enabled);
            // A second Escape one frame after the first clears PAUSE_MODE, and one frame later
            // xvr5 is still the loaded level.
            Play.Do("key Escape", "frames 1", "key Escape", "frames 1");
            Assert.False(GenericSceneConfiguration.PAUSE_MODE);
            Assert.Equal("xvr5", Application.loadedLevelName);
        }

        [Fact]
        public void HudRestartReloadsTheLevel()
        {
            Start();
            MainCharacter first = Player;
            // Key R reloads the level; Unity's == null is true for destroyed objects, so the old
            // player is gone and the new one starts at the origin.
            Play.Do("hold W", "wait 0.5", "release W", "key R", "frames 3");
            Assert.True(first == null);
            Assert.Equal(Vector3.zero, Player.transform.position);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, false)]
        [InlineData(false, true)]
        public void HudCrosshairChangesOverAnEnemy(bool enemy, bool night)
        {
            Start();
            GameObject target = Wall(10);
            // A GenericEnemyBase on the wall makes it count as an enemy for the crosshair.
            if (enemy) target.AddComponent<GenericEnemyBase>();
            Object.FindObjectOfType<GenericSceneConfiguration>().NightScene = night;
            Play.Do("wait 1");
            Image crosshair = Play.Find("MainCrosshair").GetComponent<Image>();
            // Over an enemy the crosshair is yellow at scale 3; otherwise it is black at night and
            // white by day, at scale 1.5.
            Assert.Equal(enemy ? Color.yellow : night ? Color.black : Color.white, crosshair.color);
            Assert.Equal(enemy ? 3 : 1.5f, crosshair.transform.localScale.x);
        }

        [Fact]
        public void SettingsOnDiskKeepSensitivitiesCashAndUnlocksForTheNextRun()
        {
            Start();
            // The sensitivities start at 1 and 0.25.
            Assert.Equal(1f, RALNEVANFirstPersonController.XSENSITIBITY);
            Assert.Equal(0.25f, RALNEVANFirstPersonController.YSENSITIBITY);
            ConfigSaver.Singleton.parameters.actualTotalCash = 750;
            ConfigSaver.Singleton.parameters.listOfUnlockedStages[3] = 1;
            // The slider's 3 reaches XSENSITIBITY on the next frame; Mouse X at 1 for ten frames
            // then gives 1 × 3 × 10 = 30 degrees.
            MainHUD.Singleton.XSensitibitySlider.value = 3;
            Play.Do("frames 1", "axis Mouse X 1", "frames 10", "axis Mouse X 0");
            Assert.Equal(3f, RALNEVANFirstPersonController.XSENSITIBITY);
            Assert.Equal(30, Player.transform.eulerAngles.y, 1);

            // The second run reads the settings file written in the same data folder.
            Start(fresh: false);
            ConfigParameters read = ConfigSaver.Singleton.parameters;
            Assert.Equal(750, read.actualTotalCash);
            // Of the first four stage flags, only the ones set to 1 are unlocked: index 0 at start
            // and index 3 set above.
            Assert.Equal(new[] { 1, 0, 0, 1 }, read.listOfUnlockedStages.Take(4));
            Assert.Equal(1, read.listOfUnlockedWeapons[0]);
            Assert.Equal(3f, MainHUD.Singleton.XSensitibitySlider.value);
            Assert.Equal(0.25f, MainHUD.Singleton.YSensitibitySlider.value);
            Assert.Equal(3f, RALNEVANFirstPersonController.XSENSITIBITY);
        }

        [Fact]
        public void SceneFlowFadesTheConnectorsLoadingScreenAcrossLoads()
        {
            // This test starts on SandboxTitle rather than through Start, so it resets PAUSE_MODE
            // by hand.
            GenericSceneConfiguration.PAUSE_MODE = false;
            Play.FirstRun("SandboxTitle");
            SceneConnector connector = SceneConnector.Singleton;
            Play.Do("press PlayTheGameButton");
            Assert.True(Until(() => Application.loadedLevelName == "xvr5", 2));
            // LoadingBG is still shown after xvr5 loads and disappears within a second, while the
            // same connector instance carries over.
            Assert.NotNull(Play.Find("LoadingBG"));
            Assert.True(Until(() => Play.Find("LoadingBG") == null, 1));
            Assert.Same(connector, SceneConnector.Singleton);

            MainCharacter first = Player;
            Play.Do("key R", "frames 5");
            // Five frames after R the loading screen is up and the old player still exists; within
            // a second it is destroyed.
            Assert.NotNull(Play.Find("LoadingBG"));
            Assert.True(first != null);
            Assert.True(Until(() => first == null, 1));
            Assert.Equal("xvr5", Application.loadedLevelName);

            // Two Escapes one frame apart lead to XMainScene within a second, with the connector
            // still the same instance.
            Play.Do("key Escape", "frames 1", "key Escape");
            Assert.True(Until(() => Application.loadedLevelName == "XMainScene", 1));
            Assert.Same(connector, SceneConnector.Singleton);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SceneFlowGenericButtonClicksPlayTheConnectorsSound()
        {
            Play.FirstRun("Menu3D");
            // One second after Menu3D loads, clicking MenuButton_Continue plays the connector's
            // AudioSource.
            Play.Do("wait 1", "click MenuButton_Continue");
            Assert.True(SceneConnector.Singleton.GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void AiSoldiersCloseInTurnShootAndFleeWhenLow()
        {
            Start();
            MainCharacter soldier = Soldier;
            // At (30, 0, −42) the player is within detection, and 4 s later the soldier must
            // target it.
            Player.transform.position = new Vector3(30, 0, -42);
            Play.Do("wait 4");
            Assert.Same(Player.transform, soldier.actualAITarget);
            // The soldier closes to between 4.5 and 6, faces the player within 30 degrees, and
            // lowers its life within 3 s.
            Assert.InRange(Vector3.Distance(soldier.transform.position, Player.transform.position), 4.5f, 6);
            Assert.True(Vector3.Angle(soldier.transform.forward, Player.transform.position - soldier.transform.position) < 30);
            Assert.True(Until(() => Player.GetLife() < 100, 3));

            // At 20 life the soldier flees, opening the gap by more than 3 within a second.
            soldier.SetLife(20);
            float before = Vector3.Distance(soldier.transform.position, Player.transform.position);
            Play.Do("wait 1");
            Assert.True(Vector3.Distance(soldier.transform.position, Player.transform.position) > before + 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AiSoldiersStayQuietBeyondTheirDetectionDistance()
        {
            Start();
            Vector3 post = Soldier.transform.position;
            // At (30, 0, −44), 2 further than in the test above, the soldier holds its post for 2
            // s and the player keeps full life.
            Player.transform.position = new Vector3(30, 0, -44);
            Play.Do("wait 2");
            Assert.Equal(post, Soldier.transform.position);
            Assert.Equal(100, Player.GetLife());
        }
    }
}
