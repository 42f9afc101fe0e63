/*
 * Drives the language, menu and VR app flow the way a player would, through Play: FirstRun starts
 * a fresh run (optionally in a given scene and system culture), Do sends host commands such as
 * clicks and frame counts, and Text and Find read what the scene shows. Results are checked in
 * stored PlayerPrefs keys, in Application.loadedLevelName and in whether named objects exist.
 * NextRun starts again, so a test can check what a later run does with values stored earlier.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AppFlowTests
    {
        /// <summary>
        /// Both Spain cultures (es-ES and ca-ES) give Spanish, while fr-FR, which has no language
        /// of its own here, falls back to English.
        /// </summary>
        [Theory]
        [InlineData("es-ES", "Spanish", "CONFIRMA EL IDIOMA DEL JUEGO")]
        [InlineData("fr-FR", "English", "PLEASE CONFIRM YOUR LANGUAGE")]
        [InlineData("ca-ES", "Spanish", "CONFIRMA EL IDIOMA DEL JUEGO")]
        public void FirstRunPicksTheLanguageFromTheSystem(string culture, string language, string shown)
        {
            Play.FirstRun(culture: culture);
            Assert.Equal(language, PlayerPrefs.GetString("XOptionsLanguage"));
            Assert.Equal(shown, Play.Text("XSelectedLanguageText"));
        }

        [Fact]
        public void LanguageButtonsRelabelTheIntroPanel()
        {
            // Starts without a culture argument, so the Russian labels come only from the button
            // click.
            Play.FirstRun();
            Play.Do("click XRussianButton");
            Assert.Equal("ПОЖАЛУЙСТА ПОДТВЕРДИТЕ ВАШ ЯЗЫК", Play.Text("XSelectedLanguageText"));
            Assert.Equal("РУССКИЙ", Play.Text("XRussianText"));
        }

        [Fact]
        public void ContinueShowsLoadingThenTheMenuAndTheNextRunGoesStraightThere()
        {
            Play.FirstRun();
            Play.Do("click XSpanishButton", "click XOKContinueButton");
            // The loading text is checked right after the click, before any frame runs, so the
            // scene change comes no sooner than the next frame.
            Assert.Equal("CARGANDO", Play.Text("XLoadingText"));
            Play.Do("frames 1");
            Assert.Equal("XMainScene", Application.loadedLevelName);
            Assert.Equal("JUGAR", Play.Text("XStartText"));

            // This run reaches the main scene after one frame with no clicks, so the language
            // confirmed in the first run must carry over.
            Play.NextRun();
            Play.Do("frames 1");
            Assert.Equal("XMainScene", Application.loadedLevelName);
        }

        [Fact]
        public void MainMenuPanelsFollowTheLanguageAndTheButtons()
        {
            Play.FirstRun(culture: "de-DE");
            Play.Do("click XOKContinueButton", "frames 1", "click XOptionsButton");
            Assert.Null(Play.Find("XMainPanel"));
            Assert.Equal("OPTIONEN", Play.Text("XOptionsPanelTitle"));
            // Quality buttons count from 1 and quality levels from 0, so XQuality6 gives level 5
            // and XQuality1 gives level 0.
            Play.Do("click XGraphicsButton", "click XQuality6Button");
            Assert.Equal(5, QualitySettings.GetQualityLevel());
            Play.Do("click XQuality1Button");
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Play.Do("click XBackToOptionsButton", "click XBackToMainMenuButton");
            Assert.NotNull(Play.Find("XMainPanel"));
            Play.Do("click XExitButton");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void ControllerModeIsStoredAndContinueLoadsTheGame()
        {
            Play.FirstRun("XMainScene");
            Play.Do("click XStartButton", "click XVRModeContinueButton");
            // The continue button is missing until a controller mode is picked, and clicking
            // XVRJoy both stores the mode and brings the button back.
            Assert.Null(Play.Find("XVRModeContinueButton"));
            Play.Do("click XVRJoyButton");
            Assert.Equal("XVRJoy", PlayerPrefs.GetString("XControllerMode"));
            Assert.NotNull(Play.Find("XVRModeContinueButton"));
            Play.Do("click XVRModeContinueButton");
            Assert.Equal("LOADING . . .", Play.Text("XLoadingText"));
            Play.Do("frames 1");
            Assert.Equal("xvr5", Application.loadedLevelName);
        }

        [Fact]
        public void ContinueWithNoStoredModeDoesNothing()
        {
            Play.FirstRun("XMainScene");
            Play.Do("click XStartButton");
            // Called directly because the continue button cannot be clicked before a mode is
            // picked; with nothing stored, the scene must stay and the control panel must remain.
            GameObject.FindObjectOfType<XVRMainMenu>().XVRModeContinue();
            Play.Do("frames 1");
            Assert.Equal("XMainScene", Application.loadedLevelName);
            Assert.NotNull(Play.Find("XControlPanel"));
        }

        [Theory]
        [InlineData("XVRGaze", true, true, false)]
        [InlineData("XNONVR", false, false, true)]
        public void TheGameSceneAppliesTheStoredControllerMode(string mode, bool vr, bool gaze, bool nonVr)
        {
            Play.FirstRun("XMainScene");
            // Set between runs, so the game scene finds the mode already stored when it starts.
            PlayerPrefs.SetString("XControllerMode", mode);
            // XVRGaze turns on the VR object, the gaze input module and the gaze target; XNONVR
            // shows only the non-VR object.
            Play.NextRun("xvr5");
            Assert.Equal(vr, Play.Find("XVRObject1") != null);
            Assert.Equal(nonVr, Play.Find("XNonVRObject1") != null);
            Assert.Equal(gaze, Object.FindObjectOfType<GazeInputModule>().enabled);
            Assert.Equal(gaze, Play.Find("XGazeTarget21") != null);
        }

        [Fact]
        public void TheGameSceneStoresNonVrWhenNoModeWasStored()
        {
            Play.FirstRun("xvr5");
            Assert.Equal("XNONVR", PlayerPrefs.GetString("XControllerMode"));
        }

        [Fact]
        public void CrosshairFollowsItsTargetAndTheHeadsYaw()
        {
            Play.FirstRun("xvr5");
            GameObject head = Play.Find("Head");
            // The head turns 90 degrees about y, and two frames later the target must carry that
            // yaw (to 2 decimals) while the crosshair sits exactly on the target.
            head.transform.localEulerAngles = new Vector3(0, 90, 0);
            Play.Do("frames 2");
            Transform target = Play.Find("CrosshairTarget").transform;
            Assert.Equal(target.position, Play.Find("Crosshair").transform.position);
            Assert.Equal(90f, target.localEulerAngles.y, 2);
        }

        [Fact]
        public void WorldLimitShowsWhileSomethingIsInside()
        {
            Play.FirstRun("xvr5");
            var body = new GameObject("Body", typeof(BoxCollider), typeof(Rigidbody));
            // Gravity is off so the body stays wherever it is put.
            body.GetComponent<Rigidbody>().useGravity = false;
            var wall = Play.Find("WorldLimit").GetComponent<MeshRenderer>();
            // At z = 60 the wall renderer is on within a frame; back at the origin it is off
            // again.
            body.transform.position = new Vector3(0, 0, 60);
            Play.Do("frames 1");
            Assert.True(wall.enabled);
            body.transform.position = Vector3.zero;
            Play.Do("frames 1");
            Assert.False(wall.enabled);
        }
    }
}
