/*
 * Drives the in-game HUD: life and ammo readouts, a hit flash, the bullet-time mark, crosshair
 * visibility, timed blinking messages, optional mission and score texts, and the pause, reload and
 * back-to-menu keys. Awake looks up every widget by child name under this object and pushes the
 * saved mouse sensitivities to the first-person controller. Update then runs the options handling,
 * the timed texts and the readouts in that order each frame. Pause state lives in
 * GenericSceneConfiguration.PAUSE_MODE, and sensitivity changes are written back through
 * ConfigSaver.
 */
using UnityEngine;
using UnityEngine.UI;

using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.SpecialInput;

namespace RALNEVAN.OneClickWeaponCreator
{
    public class MainHUD : MonoBehaviour
    {
        /// <summary>
        /// Static access point, assigned in Awake; the last MainHUD to wake owns it.
        /// </summary>
        public static MainHUD Singleton = null;

        GenericCrosshair MainCrosshair;
        Fadeable StrokeBG;
        Fadeable BlackBG;

        Text LifeText;
        Text BulletText;
        Text BasicMessage;
        Text SecondaryMessage;

        [HideInInspector]public Fadeable WaveBG;

        /// <summary>
        /// Seconds left for the basic message; ShowBasicMessage sets it and UpdateMessages counts
        /// it down.
        /// </summary>
        float basicMessageCounter;
        /// <summary>
        /// Blink phase that runs from 0 to 0.5 seconds and restarts; the message is visible only in
        /// its upper half.
        /// </summary>
        float basicMessageBlink;

        float secondaryMessageCounter;
        float secondaryMessageBlink;

        Fadeable BulletTimeIdentifier;



        // Use this for initialization
        void Awake()
        {
            Singleton = this;
            // The config must be loaded before the slider values and controller sensitivities are
            // read from ConfigSaver.Singleton below.
            ConfigSaver.LoadIfNotExists();
            MainCrosshair = GameObject.Find("MainCrosshair").GetComponent<GenericCrosshair>();
            OptionsMenu = GameObject.Find("OptionsMenu");
            if (OptionsMenu)
            {
                // The options canvas is enabled and its object hidden, so showing the object later
                // during pause displays it.
                OptionsMenu.GetComponent<Canvas>().enabled=true;
                OptionsMenu.gameObject.SetActive(false);
            }

			PlayerButtons=RALNEVAN.Basics.BasicFunctions.GetGameObjectInChildsByName(this.transform,"PlayerButtons");
			CarButtons=RALNEVAN.Basics.BasicFunctions.GetGameObjectInChildsByName(this.transform,"CarButtons");
			AirButtons=RALNEVAN.Basics.BasicFunctions.GetGameObjectInChildsByName(this.transform,"AirButtons");

            StrokeBG = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "StrokeBG").GetComponent<Fadeable>();
            BlackBG = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "BlackBG").GetComponent<Fadeable>();
            BulletTimeIdentifier = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "BulletTimeIdentifier").GetComponent<Fadeable>();
            LifeText = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "LifeText").GetComponent<Text>();
            BulletText = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "BulletText").GetComponent<Text>();
            BasicMessage = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "BasicMessage").GetComponent<Text>();
            SecondaryMessage = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "SecondaryMessage").GetComponent<Text>();

            // WaveBG, both sliders, the mission texts and the score text are optional and are only
            // assigned when a child of that name exists; the other widgets are looked up without
            // such a check.
            if (RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "WaveBG"))
            {
                WaveBG = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "WaveBG").GetComponent<Fadeable>();
            }


                if (RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "XSensitibitySlider"))
                {
                    XSensitibitySlider = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "XSensitibitySlider").GetComponent<UnityEngine.UI.Slider>();
                    // The slider starts at the saved value, so HandleOptions sees no change and
                    // does not save until the player moves it.
                    XSensitibitySlider.value = ConfigSaver.Singleton.parameters.actualXSensitibity;
                }


                if (RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "YSensitibitySlider"))
                {
                    YSensitibitySlider = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "YSensitibitySlider").GetComponent<UnityEngine.UI.Slider>();
                    YSensitibitySlider.value = ConfigSaver.Singleton.parameters.actualYSensitibity;
                }



            // Applied even when no slider exists, so saved sensitivities take effect in any scene
            // with this HUD.
            RALNEVAN.Characters.FirstPerson.RALNEVANFirstPersonController.XSENSITIBITY = ConfigSaver.Singleton.parameters.actualXSensitibity;
            RALNEVAN.Characters.FirstPerson.RALNEVANFirstPersonController.YSENSITIBITY = ConfigSaver.Singleton.parameters.actualYSensitibity;

            LoadMissionTexts();
            LoadScoreTexts();


        }

        void LoadScoreTexts()
        {
            // Records whether a ScoreText child exists; SetScoreText checks the Text reference
            // itself instead.
            scoreHUDExists = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "ScoreText");

            if (scoreHUDExists)
            {
                ScoreText = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "ScoreText").GetComponent<Text>();
            }
        }

        void UpdateScoreTexts()
        {

            if (scoreHUDExists)
            {
               
            }

        }

        public void SetScoreText(string t)
        {
            if (ScoreText)
            {
                ScoreText.text = t;
            }
        }

        void LoadMissionTexts()
        {
            // The whole mission group is keyed on MissionDescriptionText alone; the other four
            // children are expected whenever it is present.
            missionHUDExists = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "MissionDescriptionText");

            if (missionHUDExists)
            {
                MissionDescriptionText = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "MissionDescriptionText").GetComponent<Text>();
                MissionDescriptionBG = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "MissionDescriptionBG").GetComponent<RawImage>();
                MissionStartingButton = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "MissionStartingButton").GetComponent<Image>();
                MissionMinimalInformationText = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "MissionMinimalInformationText").GetComponent<Text>();
                MisisionSpecificInformationText = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "MisisionSpecificInformationText").GetComponent<Text>();
            }
        }

        void UpdateMissionTexts()
        {
            if (missionHUDExists)
            {
                //each text shows while its time lasts; the description comes with its background and the button that starts the mission
                MissionDescriptionText.enabled = MissionDescriptionTextTimer > 0;
                MissionDescriptionBG.enabled = MissionDescriptionTextTimer > 0;
                MissionStartingButton.enabled = MissionDescriptionTextTimer > 0;
                MissionMinimalInformationText.enabled = MissionMinimalInformationTextTimer > 0;
                MisisionSpecificInformationText.enabled = MisisionSpecificInformationTextTimer > 0;
            }

            // Timers count down every frame even without a mission HUD and keep going negative; a
            // text is shown only while its timer is above zero.
            MissionDescriptionTextTimer -= Time.deltaTime;
            MissionMinimalInformationTextTimer -= Time.deltaTime;
            MisisionSpecificInformationTextTimer -= Time.deltaTime;
        }

        /// <summary>
        /// Shows text for time seconds; the description, its background and the start button stay
        /// visible until the timer runs out.
        /// </summary>
        public void ShowMissionDescriptionText(string text, float time)
        {
            // The timer is set even when there is no mission HUD, where it then has no visible
            // effect.
            MissionDescriptionTextTimer = time;

            if (missionHUDExists)
            {
                MissionDescriptionText.text = text;
            }
        }

        public void ShowMissionMinimalInformationText(string text, float time)
        {
            MissionMinimalInformationTextTimer = time;

            if (missionHUDExists)
            {
                MissionMinimalInformationText.text = text;
            }
        }

        public void ShowMisisionSpecificInformationText(string text, float time)
        {
            MisisionSpecificInformationTextTimer = time;

            if (missionHUDExists)
            {
                MisisionSpecificInformationText.text = text;
            }
        }


		private UnityEngine.GameObject OptionsMenu;

        [HideInInspector]
        public UnityEngine.GameObject PlayerButtons;

        [HideInInspector]
        public UnityEngine.GameObject CarButtons;

        [HideInInspector]
        public UnityEngine.GameObject AirButtons;


            [HideInInspector]
            public UnityEngine.UI.Slider XSensitibitySlider;
            [HideInInspector]
            public UnityEngine.UI.Slider YSensitibitySlider;

        /// <summary>
        /// Handles pause, reload and back-to-menu input, keeps the options menu visible only while
        /// paused, and saves changes made with the sensitivity sliders.
        /// </summary>
        void HandleOptions()
        {

            if (Input.GetKeyDown(KeyCode.Escape)||RALNEVANCrossPlatformInputManager.GetButtonUp("Pause"))
            {
                // Pressing pause while already paused leaves for the menu rather than just
                // resuming; from play it only sets pause.
                if (GenericSceneConfiguration.PAUSE_MODE)
                {

                    if (SceneConnector.Singleton)
                    {
                        SceneConnector.Singleton.GoToMenu();
                    }
                    else
                    {
                        Debug.Log("NOTE: There is no SceneConnector");
                    }
                    GenericSceneConfiguration.PAUSE_MODE = false;

                }
                else
                {

                    GenericSceneConfiguration.PAUSE_MODE = true;
                }

				

            }



            

            // Mirrored every frame, so any code that sets PAUSE_MODE also shows or hides the
            // options menu through this line.
            if(OptionsMenu){
				OptionsMenu.gameObject.SetActive(GenericSceneConfiguration.PAUSE_MODE);
			}








            // Reload works both in and out of pause; without a SceneConnector the active scene is
            // reloaded by name.
            if (Input.GetKeyDown(KeyCode.R)||RALNEVANCrossPlatformInputManager.GetButtonUp("ReloadScene"))
            {
                if (SceneConnector.Singleton)
                {
                    SceneConnector.Singleton.GoToActualLevel();
                }
                else
                {
                    SceneConnector.JustReloadActualScene();
                }


            }

            if (GenericSceneConfiguration.PAUSE_MODE)
            {
                // Return or ContinueToGame only resumes; it never leaves the level.
                if (Input.GetKeyDown(KeyCode.Return) || RALNEVANCrossPlatformInputManager.GetButtonUp("ContinueToGame"))
                {
                    Debug.Log("ContinueToGame");
                    GenericSceneConfiguration.PAUSE_MODE = false;

                }
            }

            if (GenericSceneConfiguration.PAUSE_MODE && RALNEVANCrossPlatformInputManager.GetButtonUp("BackToMenu"))
            {
                Debug.Log("BackToMenu");
                GenericSceneConfiguration.PAUSE_MODE = false;
                if (SceneConnector.Singleton)
                {
                    SceneConnector.Singleton.GoToMenu();
                }
                else
                {
                    Debug.Log("NOTE: There is no SceneConnector");
                }
            }




            // Sensitivity handling runs only while a main character exists.
            if (!MainCharacter.Singleton)
            {
                return;
            }



       


                // Slider values are copied into the config every frame, but the config is saved
                // only on a frame where they differ from the controller's current sensitivities.
                if (XSensitibitySlider) ConfigSaver.Singleton.parameters.actualXSensitibity = XSensitibitySlider.value;
                if (YSensitibitySlider) ConfigSaver.Singleton.parameters.actualYSensitibity = YSensitibitySlider.value;

                if(RALNEVAN.Characters.FirstPerson.RALNEVANFirstPersonController.XSENSITIBITY!= ConfigSaver.Singleton.parameters.actualXSensitibity|| RALNEVAN.Characters.FirstPerson.RALNEVANFirstPersonController.YSENSITIBITY!= ConfigSaver.Singleton.parameters.actualYSensitibity){

                    RALNEVAN.Characters.FirstPerson.RALNEVANFirstPersonController.XSENSITIBITY= ConfigSaver.Singleton.parameters.actualXSensitibity;
                    RALNEVAN.Characters.FirstPerson.RALNEVANFirstPersonController.YSENSITIBITY= ConfigSaver.Singleton.parameters.actualYSensitibity;
                    ConfigSaver.Singleton.SaveConfig();

                }




           
            

        }


        bool crosshairAllowed = true;
        /// <summary>
        /// Write-only switch; Update shows the crosshair only while it is true.
        /// </summary>
        public bool CrosshairAllowed
        {
            set
            {
                crosshairAllowed = value;
            }
        }

        bool missionHUDExists;
        Text MissionDescriptionText;
        RawImage MissionDescriptionBG;
        Image MissionStartingButton;




        Text MissionMinimalInformationText;
        Text MisisionSpecificInformationText;

        float MissionDescriptionTextTimer;
        float MissionMinimalInformationTextTimer;
        float MisisionSpecificInformationTextTimer;


        bool scoreHUDExists;
        Text ScoreText;

 

        float timeBeforeAutoReloadSceneOnDead = 24;


        /// <summary>
        /// Restarts the hit flash at full opacity; Update then fades it out and hides it once its
        /// fading reaches 0.
        /// </summary>
        public void NewStrike()
        {

            StrokeBG.fading = 1;


        }

        /// <summary>
        /// Shows text blinking for time seconds; the blink phase is not reset, so the first visible
        /// moment can come up to a quarter second later.
        /// </summary>
        public void ShowBasicMessage(string text, float time)
        {
            basicMessageCounter = time;
            BasicMessage.text = text;

        }

        public void ShowSecondaryMessage(string text, float time)
        {
            secondaryMessageCounter = time;
            SecondaryMessage.text = text;

        }

        private void UpdateMessages()
        {

            // Visible while time remains and the blink phase is past 0.25 s; since the phase wraps
            // after 0.5 s, that is roughly a quarter second on and a quarter second off.
            BasicMessage.enabled = basicMessageCounter > 0 && basicMessageBlink > 0.25f;
            basicMessageBlink += Time.deltaTime;
            if (basicMessageBlink > 0.5f)
            {
                basicMessageBlink = 0;
            }

            // Clamping before the subtraction keeps an idle counter at minus one frame's time
            // instead of drifting further below zero.
            if (basicMessageCounter <= 0)
            {
                basicMessageCounter = 0;
            }
            basicMessageCounter -= Time.deltaTime;



            // Same blink and countdown scheme as the basic message.
            SecondaryMessage.enabled = secondaryMessageCounter > 0 && secondaryMessageBlink > 0.25f;
            secondaryMessageBlink += Time.deltaTime;
            if (secondaryMessageBlink > 0.5f)
            {
                secondaryMessageBlink = 0;
            }

            if (secondaryMessageCounter <= 0)
            {
                secondaryMessageCounter = 0;
            }
            secondaryMessageCounter -= Time.deltaTime;

        }



        void Update()
        {
            HandleOptions();
            UpdateMissionTexts();
            UpdateScoreTexts();
            UpdateMessages();



            // Readouts, flash and crosshair update only while a main character exists; the
            // messages and mission texts above keep running without one.
            if (MainCharacter.Singleton)
            {
                // Life is truncated, not rounded, so 37.9 shows as 37; bullets show as
                // current/max, for example 12/30.
                LifeText.text = ((int)MainCharacter.Singleton.GetLife()).ToString();
                BulletText.text = MainCharacter.Singleton.GetActualWeaponActualBullets() + "/" + MainCharacter.Singleton.GetActualWeaponMaxBullets();

                //the hit feedback fades out, the bullet time mark shows while it works
                StrokeBG.DecrementFading();
                StrokeBG.gameObject.SetActive(StrokeBG.GetFading() > 0);
                BulletTimeIdentifier.SetFadingByExternal(MainCharacter.Singleton.GetBulletTimeEnabled());
                BulletTimeIdentifier.gameObject.SetActive(BulletTimeIdentifier.GetFading() > 0);

                // The crosshair stays on except when aiming in first person; crosshairAllowed can
                // hide it in every case.
                bool thirdPersonCrosshair = true;

                if (MainCharacter.Singleton && MainCharacter.Singleton.AimEnabled && !MainCharacter.Singleton.ThirdPersonCameraEnabled)
                {
                    thirdPersonCrosshair = false;
                }

                MainCrosshair.gameObject.SetActive(thirdPersonCrosshair && crosshairAllowed);
            }
        }






    }


}
