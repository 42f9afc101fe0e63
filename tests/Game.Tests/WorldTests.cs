/*
 * Checks the xvr5 scene's world behaviour by starting it with Play.FirstRun, driving frames, time,
 * keys and input axes, and then reading back transforms, lights, render settings, texts and
 * console output. Scene objects are looked up by name through FindAny, so hidden objects can still
 * be inspected. Console output is captured by Logged for the checks that look for printed text.
 * Several tests also scan Engine.Errors, so that an exception thrown inside a component makes the
 * test fail even when its visible result looks right.
 */
using System;
using System.IO;
using System.Linq;
using RALNEVAN.Basics;
using RALNEVAN.Characters.FirstPerson;
using RALNEVAN.DayNightHandler;
using RALNEVAN.OneClickWeaponCreator;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>xvr5's day and night, visual effects and small scene components (Xvr5.World.cs).</summary>
    public class WorldTests
    {
        /// <summary>
        /// Looks the object up with FindAny and then takes its component. If neither search finds
        /// the name, there is no object to call GetComponent on, so the failure shows up here
        /// rather than in the assertion.
        /// </summary>
        static T Get<T>(string name) where T : Component => FindAny(name).GetComponent<T>();

        /// <summary>By name, inactive objects included.</summary>
        static GameObject FindAny(string name) =>
            BasicFunctions.GetGameObjectInChildsByName(Play.Find("World").transform, name) ?? Play.Find(name);

        /// <summary>
        /// Returns everything written to Console while run executes.
        /// </summary>
        static string Logged(Action run)
        {
            // The current writer is saved because Console.SetOut replaces it for the whole
            // process. Anything else that prints during run also ends up in this log.
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            // The finally block puts the original writer back even if run throws, so a failed test
            // never leaves the console redirected for later tests.
            try { run(); } finally { Console.SetOut(console); }
            return log.ToString();
        }

        [Fact]
        public void DayAndNightTurnsTheSunDimsTheLightRaisesTheMoonBuildsFogAndLightsTheLampsAtNight()
        {
            Play.FirstRun("xvr5");
            DayNightHandler cycle = UnityEngine.Object.FindObjectOfType<DayNightHandler>();
            Light sun = Get<Light>("Sun");
            GameObject moon = FindAny("Moon"), lamp = FindAny("StreetLamp0");
            Assert.True(sun.transform.forward.y < -0.8f);            // morning: the sun shines down
            Assert.False(lamp.activeSelf);
            Assert.False(moon.activeSelf);
            Assert.Equal(0f, RenderSettings.fogDensity);

            // Speeds the cycle up so that one test can pass through night and back to morning
            // within a few dozen frames.
            cycle.cycleSpeed = 300;                                  // six degrees a frame
            Play.Do("frames 25");                                    // about 210 degrees: night
            Assert.True(sun.transform.forward.y > 0);
            Assert.Equal(LightShadows.None, sun.shadows);
            Assert.Equal(0.5f, RenderSettings.ambientIntensity, 3);
            Assert.Equal(0.5f, sun.intensity, 3);
            Assert.True(lamp.activeSelf && FindAny("LampLight").activeInHierarchy);
            Assert.True(moon.activeSelf);
            Assert.Equal(300f, moon.transform.position.y, 1);
            NormalMaterial moonFade = moon.GetComponent<NormalMaterial>();
            // Partway into the night the moon is expected to be neither fully faded nor fully
            // opaque. The next line checks that its renderer's alpha follows the same Fading
            // value.
            Assert.InRange(moonFade.Fading, 0.5f, 0.99f);
            Assert.Equal(moonFade.Fading, moon.GetComponent<Renderer>().material.color.a, 2);
            Assert.True(RenderSettings.fog);
            Assert.InRange(RenderSettings.fogDensity, 0.002f, 0.02f);

            Play.Do("frames 35");                                    // past 360: morning again
            Assert.False(lamp.activeSelf);
            Assert.Equal(LightShadows.Soft, sun.shadows);
            Assert.False(moon.activeSelf);
            Assert.Equal(0f, RenderSettings.fogDensity);

            // With staticTime set, the sun's rotation must stay exactly where it was over ten more
            // frames.
            cycle.staticTime = true;
            Quaternion frozen = sun.transform.rotation;
            Play.Do("frames 10");
            Assert.Equal(frozen, sun.transform.rotation);
            Assert.DoesNotContain(Engine.Errors, e => e.StackTrace.Contains("DayNight"));
        }

        [Fact]
        public void FadeIsClampedToItsRangeAndTimedVisibilityFadesOutAndHides()
        {
            Play.FirstRun("xvr5");
            GuiImage hint = Get<GuiImage>("HintImage");
            // With the counter at 0.1, three updates of 0.5 first raise Fading, and the result is
            // capped at 0.8. The six updates that follow take it down to 0 and deactivate the
            // image.
            hint.ManualEnabledCounter = 0.1f;
            for (int i = 0; i < 3; i++) Engine.Frame(() => hint.ManualEnabledUpdate(0.5f));
            Assert.Equal(0.8f, hint.Fading);                          // clamped at maxFading
            Assert.Equal(0.8f, hint.GetComponent<Image>().color.a, 3);
            for (int i = 0; i < 6; i++) Engine.Frame(() => hint.ManualEnabledUpdate(0.5f));
            Assert.Equal(0f, hint.Fading);
            Assert.False(hint.gameObject.activeSelf);

            // When minFading is set above maxFading, even a full increase of 1 leaves Fading at
            // the minimum of 0.9.
            hint.minFading = 0.9f;                                    // min over max: min wins
            hint.IncreaseFading(1);
            Assert.Equal(0.9f, hint.Fading);

            GuiElement compass = Get<GuiElement>("CompassElement");
            Vector3 home = compass.transform.position;
            compass.SetFadingAndHide(0.4f, false);
            Play.Do("frames 1");
            Assert.Equal(home, compass.transform.position);
            Assert.Equal(0.3f, compass.GetComponent<GUITexture>().color.a, 3);
            // The inset width is 64 pixels expressed as a fraction of the screen width. For
            // example, a 1280-pixel-wide screen gives 0.05.
            Assert.Equal(64f / Screen.width, compass.GetComponent<GUITexture>().pixelInset.width, 5);
            // A fade of 1 with false leaves Fading at 0 and moves the element far off to the side.
            // A fade of 5 with true is clamped to 1 and brings it back to its starting position.
            compass.SetFadingAndHide(1, false);
            Assert.Equal(0f, compass.Fading);
            Assert.True(compass.transform.position.x > 99999);
            compass.SetFadingAndHide(5, true);
            Assert.Equal(1f, compass.Fading);
            Assert.Equal(home, compass.transform.position);
            Assert.DoesNotContain(Engine.Errors, e => e.StackTrace.Contains("Gui"));
        }

        [Fact]
        public void VisualsSpinScrollBlinkFaceTheCameraAndRescaleBonesAfterAnimation()
        {
            Play.FirstRun("xvr5");
            Transform spinner = FindAny("LoadingSpinner").transform;
            float spin = spinner.eulerAngles.z;
            Play.Do("wait 0.2");
            // An 18-degree turn over 0.2 seconds means 90 degrees a second. Mathf.Repeat wraps the
            // expected angle, so a start of 350 expects 8.
            Assert.Equal(Mathf.Repeat(spin + 18, 360), spinner.eulerAngles.z, 1);

            // The water's texture offset is expected to equal elapsed time scaled by 0.1
            // horizontally and 0.05 vertically.
            Assert.Equal(Time.time * new Vector2(0.1f, 0.05f), Get<Renderer>("Water").material.mainTextureOffset);

            Light beacon = Get<Light>("BeaconLight0"), inverse = Get<Light>("BeaconLight1");
            Material neon = Get<Renderer>("NeonSign").material;
            int changes = 0;
            bool last = beacon.enabled;
            // For each of 25 frames the two beacons must be in opposite states, and the neon
            // texture must match the first beacon. Every switch of the first beacon is counted.
            for (int i = 0; i < 25; i++)
            {
                Play.Do("frames 1");
                Assert.NotEqual(beacon.enabled, inverse.enabled);
                Assert.Equal(beacon.enabled ? "NeonOn" : "NeonOff", neon.mainTexture.name);
                if (beacon.enabled != last) changes++;
                last = beacon.enabled;
            }
            Assert.Equal(2, changes);                                 // on and off twice a second

            Play.Find("MainCharacter").transform.rotation = Quaternion.Euler(0, 30, 0);
            Input.SetAxis("Mouse Y", 40);                             // the camera pitches too
            Play.Do("frames 1");
            Input.SetAxis("Mouse Y", 0);
            // The billboard must match only the character's 30-degree yaw, to within 0.1 degree,
            // even though the camera is also pitched.
            Assert.True(Quaternion.Angle(Quaternion.Euler(0, 30, 0), FindAny("Billboard").transform.rotation) < 0.1f);

            Transform head = FindAny("Head").transform;
            // The scale is set to 3 inside the frame, and after that frame it is expected back at
            // 1.5, so the head is rescaled after the animation step.
            Engine.Frame(() => head.localScale = 3 * Vector3.one);    // what an animation would set
            Assert.Equal(1.5f * Vector3.one, head.localScale);
        }

        [Fact]
        public void PropsSwitchByCameraDistanceAndByChanceAndProbesShowOnlyWhileFIsHeld()
        {
            Play.FirstRun("xvr5");
            Transform player = Play.Find("MainCharacter").transform;
            Play.Do("frames 1");
            Assert.True(FindAny("NearProp").activeSelf);
            Assert.False(FindAny("FarProp").activeSelf);
            // Moving the player far from the props swaps which of the two is active.
            player.position = new Vector3(40, 0, -400);
            Play.Do("frames 1");
            Assert.False(FindAny("NearProp").activeSelf);
            Assert.True(FindAny("FarProp").activeSelf);

            // The crates are kept or removed by chance, so the test only requires at least one and
            // at most seven to remain active.
            int kept = FindAny("RandomCrates").transform.Cast<Transform>().Count(c => c.gameObject.activeSelf);
            Assert.InRange(kept, 1, 7);

            GameObject probe = FindAny("AngleProbe");
            Assert.False(probe.activeSelf);
            // Holding F for two frames must both show the probe and print an angle line. After
            // release, the probe is hidden and nothing more is printed.
            string log = Logged(() => Play.Do("hold F", "frames 2"));
            Assert.True(probe.activeSelf);
            Assert.Contains("Angle: ", log);
            Play.Do("release F", "frames 1");
            Assert.False(probe.activeSelf);
            Assert.DoesNotContain("Angle: ", Logged(() => Play.Do("frames 2")));
        }

        [Fact]
        public void SetUpHelpersHideMoveDestroyPreRunAndConfigureOnTheirFirstFrames()
        {
            Play.FirstRun("xvr5");
            Assert.False(FindAny("MobileControls").activeSelf);
            Assert.False(FindAny("EditorHelpers").activeSelf);
            // The notice object stays active, but its DisableOnStandAlone component is expected to
            // be switched off.
            Assert.True(FindAny("StandAloneNotice").activeSelf);      // only the component is switched off
            Assert.False(Get<DisableOnStandAlone>("StandAloneNotice").enabled);

            // On the first frame, the terrain's local origin marker is moved onto the terrain,
            // while the world and spawn origins stay at zero.
            Assert.Equal(FindAny("Terrain").transform.position, FindAny("TerrainLocalOrigin").transform.position);
            Assert.Equal(Vector3.zero, FindAny("WorldOrigin").transform.position);
            Assert.Equal(Vector3.zero, FindAny("SpawnOrigin").transform.position);

            ParticleEmitter smoke = Get<ParticleEmitter>("FlareSmoke");
            // The smoke is expected to have been pre-simulated for 100 seconds and to be emitting
            // from the start.
            Assert.Equal(100f, smoke.SimulatedTime);
            Assert.True(smoke.emit);

            Terrain terrain = Get<Terrain>("Terrain");
            // Terrain detail is lowered: a pixel error of 200, and no trees or detail objects at
            // any distance.
            Assert.Equal(200f, terrain.heightmapPixelError);
            Assert.Equal(0f, terrain.treeDistance);
            Assert.Equal(0f, terrain.detailObjectDistance);
            Assert.Equal(0f, terrain.detailObjectDensity);

            // The smoke object must still exist after 0.9 seconds and be gone by 1.1 seconds. Its
            // Ember child survives with no parent.
            Play.Do("wait 0.9");
            Assert.NotNull(Play.Find("FlareSmoke"));
            Play.Do("wait 0.2");
            Assert.Null(Play.Find("FlareSmoke"));
            Assert.Null(Play.Find("Ember").transform.parent);         // the children were let go first
        }

        [Fact]
        public void SignsShowTheirTextThePasswordAsAsterisksAndTheScoreWithTwoDecimals()
        {
            Play.FirstRun("xvr5");
            Play.Do("frames 1");
            Assert.Equal("WELCOME TO XVR5", Play.Text("WelcomeSign"));
            Assert.Equal("****", Play.Text("PasswordSign"));
            Assert.Equal("SCORE 12", Play.Text("ScoreSign"));
            // The decimals sign shows only the two digits after the point, so the starting score
            // reads as 12 and 50.
            Assert.Equal("50", Play.Text("Decimals"));

            GenericScore score = Get<GenericScore>("ScoreSign");
            // With 4.0625, the fractional part times 100 is 6.25, so the decimals sign shows 06
            // with a leading zero and the main sign shows SCORE 4. The decimals sign also takes
            // the score's material colour.
            score.valor = 4.0625f;
            score.GetComponent<Renderer>().material.color = Color.red;
            Play.Do("frames 1");
            Assert.Equal("SCORE 4", Play.Text("ScoreSign"));
            Assert.Equal("06", Play.Text("Decimals"));
            Assert.Equal(Color.red, Get<Renderer>("Decimals").material.color);

            Get<GenericText>("PasswordSign").ChangeColor(Color.green);
            Play.Do("frames 1");
            Assert.Equal(Color.green, Get<TextMesh>("PasswordSign").color);
            Assert.DoesNotContain(Engine.Errors, e => e.StackTrace.Contains("GenericScore") || e.StackTrace.Contains("GenericText"));
        }

        [Fact]
        public void GroundedDetectorFollowsTheCratesContactWithTheGround()
        {
            Play.FirstRun("xvr5");
            IsGroundedDetector crate = Get<IsGroundedDetector>("GroundedCrate");
            Play.Do("frames 2");
            Assert.True(crate.IsOnGrounded);
            // Lifting the crate five units breaks its ground contact within one frame. Putting it
            // back restores the contact.
            crate.transform.position += 5 * Vector3.up;
            Play.Do("frames 1");
            Assert.False(crate.IsOnGrounded);
            crate.transform.position -= 5 * Vector3.up;
            Play.Do("frames 1");
            Assert.True(crate.IsOnGrounded);
        }

        [Fact]
        public void WeAreTheMainCameraGivesThePlayersCameraAndKeepsItOn()
        {
            Play.FirstRun("xvr5");
            Camera eye = Play.Find("FirstPersonCamera").GetComponent<Camera>();
            // The camera returned by RealCamera must be the player's own camera, and it must be
            // both enabled and Unity's main camera.
            Assert.Same(eye, WeAreTheMainCamera.RealCamera);
            Assert.True(eye.enabled);
            Assert.Same(eye, Camera.main);
        }

        [Fact]
        public void StepsPlayWhileThePlayerMovesAndNotWhileItStands()
        {
            Play.FirstRun("xvr5");
            Transform player = Play.Find("MainCharacter").transform;
            AudioSource steps = player.GetComponent<AudioSource>();
            Play.Do("frames 5");
            Assert.False(steps.isPlaying);
            // Five vertical moves of 0.3 must not start the steps sound. The three horizontal
            // moves of 0.15 that follow start it at a volume of 0.01.
            for (int i = 0; i < 5; i++) { player.position += new Vector3(0, 0.3f, 0); Play.Do("frames 1"); }
            Assert.False(steps.isPlaying);                            // height changes are no steps
            for (int i = 0; i < 3; i++) { player.position += new Vector3(0.15f, 0, 0); Engine.Frame(); }
            Assert.True(steps.isPlaying);
            Assert.Equal(0.01f, steps.volume);
        }

        [Fact]
        public void FirstPersonFeelSetsTheLookSensitivitiesAndBobsTheCameraOnLanding()
        {
            Play.FirstRun("xvr5");
            Transform player = Play.Find("MainCharacter").transform, eye = Play.Find("FirstPersonCamera").transform;
            Assert.Equal(1f, RALNEVANFirstPersonController.XSENSITIBITY);
            Assert.Equal(0.25f, RALNEVANFirstPersonController.YSENSITIBITY);
            Input.SetAxis("Mouse X", 10);
            Play.Do("frames 1");
            Input.SetAxis("Mouse X", 0);
            // With an X sensitivity of 1, a mouse X input of 10 over one frame turns the character
            // 10 degrees.
            Assert.Equal(10f, player.eulerAngles.y, 2);

            float lowest = eye.localPosition.y;
            Play.Do("press Jump");
            // Runs at most 100 frames, stopping only once the camera has dipped to 1.55 or lower
            // and has risen back to at least 1.6. The lowest height seen is recorded along the
            // way.
            for (int i = 0; i < 100 && (lowest > 1.55f || eye.localPosition.y < 1.6f); i++) { Play.Do("frames 1"); lowest = Mathf.Min(lowest, eye.localPosition.y); }
            Assert.Equal(1.5f, lowest, 1);                            // 1.6 less the bob's 0.1
            Assert.Equal(1.6f, eye.localPosition.y, 3);
        }

        [Fact]
        public void ThePlayersModelTakesItsAnimationEvents()
        {
            Play.FirstRun("xvr5");
            GameObject model = Play.Find("MainMesh");
            string log = Logged(() =>
            {
                // Each event name is sent with a float argument of 1. If the model has no method
                // for one of them, a message containing no receiver is expected in the captured
                // log.
                foreach (string animationEvent in new[] { "ExecuteEvent", "ExecuteEventNoUpperTransition", "ItemUsed", "TurnoffCollider", "footStep" })
                    model.SendMessage(animationEvent, 1f);                // as the clip's events arrive
            });
            Assert.DoesNotContain("no receiver", log);
        }
    }
}
