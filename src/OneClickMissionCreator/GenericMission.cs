/*
 * Base mission placed in the scene as a trigger marker, run as a state machine in Update:
 * inactive, then initialising, working, finishing, paying and done. Start builds the marker's
 * minimap icon, camera facing and fading material, then calls LoadGenericSpecifics, LoadSpecifics
 * and Reset in that order so subclasses set up before their first reset. Standing in the trigger
 * and pressing the start button begins the mission if its disk flag is 1 and no other mission
 * runs. Subclasses do their work in DoWorkingThings and end it with Finish or Fail; paying adds
 * the reward, marks the mission done on disk, saves both stores and force-starts any linked
 * mission.
 */
using UnityEngine;
using RALNEVAN.RFPSMP2;
using RALNEVAN.PACS;
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.OneClickAdvertising;

namespace RALNEVAN.OneClickMissionCreator
{
    public class GenericMission : GenericObjectBase
    { 
        /// <summary>
        /// inactive and done are the resting states; GetWeAreInsideAMission and
        /// GetActualMissionWorking are true in the other four.
        /// </summary>
        public enum cState
        {
            inactive,
            initialising,
            working,
            finishing,
            paying,
            done
        }

        //--------------------------------
        //specifics for all missions

        public int index = -1;
        /// <summary>
        /// Only gates the description text in OnTriggerStay; starting the mission does not check
        /// it.
        /// </summary>
        public bool missionEnabled = false;

        public bool showAdsOnEnd = false;
        
        public string missionText = "UNDEFINED";
        public int missionPayment = 500;
        
        protected bool startingTextOn = true;
        protected bool startingSoundOn = true;

        protected bool endingTextOn = true;
        protected bool endingSoundOn = true;

        /// <summary>
        /// After payment it is started with force, so it begins even if another mission is marked
        /// as working.
        /// </summary>
        protected GenericMission linkedMission = null;

        public GenericMission.cState state = GenericMission.cState.inactive;

        /// <summary>
        /// Only read in OnTriggerStay, where true lets the description text show.
        /// </summary>
        protected bool cantBeStarted = true;

        // This value should left at 2.0f
        float counterFinishingAndPaying = 2.0f;

        GenericSplineFunction splineForVisuals = null;
        
        /// <summary>
        /// Set to 0.5 each physics step the main character is inside the trigger and reduced every
        /// frame, so a positive value means contact within roughly the last half second.
        /// </summary>
        float weAreInsideMissionTriggerCounter = 0.0f;

        //-------------------------------------------------

        void Start()
        {
            splineForVisuals = new GenericSplineFunction();
            splineForVisuals.AddPoint(transform.localScale, false);
            splineForVisuals.AddPoint(transform.localScale * 1.5f, false);
            splineForVisuals.AddPoint(transform.localScale, true);

            MiniMapIndicator mminicator = gameObject.AddComponent<MiniMapIndicator>();
            // Uses the whole main texture of this object's renderer as the minimap sprite; the
            // cast needs that texture to be a Texture2D.
            Rect rect = new Rect(0, 0, GetComponent<Renderer>().material.mainTexture.width, GetComponent<Renderer>().material.mainTexture.height);
            mminicator.indicatorTexture = Sprite.Create((Texture2D)GetComponent<Renderer>().material.mainTexture, rect, new Vector2(0.5f, 0.5f), 100.0f);

            SimpleFaceCamera sface = gameObject.AddComponent<SimpleFaceCamera>();
            sface.fixedRotation = new Vector3(90, 0, 0);

            gameObject.AddComponent<NormalMaterial>();

            LoadGenericSpecifics();
            LoadSpecifics();

            Reset();
        }

        protected virtual void LoadGenericSpecifics()
        {
        }

        protected virtual void LoadSpecifics()
        {
            //This is the only method you have to override for your mission, 
            //here you can do the stuff you want, it is only called once, don't worry, every time you reset
            //we won't load the models again, just for the first time.
            //you will be provided or not with a linked object with this gameobject in the scene.
        }

        public virtual void ContactTriggerReached()
        {
        }

        void OnTriggerStay(Collider col)
        {
            // Only inactive missions react to the trigger.
            if (GetToDoMission() == false)
            {
                return;
            }

            if (RALNEVAN.Basics.BasicFunctions.GetIsMainCharacter(col.name))
            {
                if (missionEnabled == true)
                {
                    if (MainHUD.Singleton != null)
                    {
                        if (state == GenericMission.cState.inactive && cantBeStarted)
                        {
                            MainHUD.Singleton.ShowMissionDescriptionText(missionText, 0.2f);
                        }
                    }
                }
                // Refreshed for any main-character contact, even when missionEnabled is false, so
                // the start button still works.
                weAreInsideMissionTriggerCounter = 0.5f;
            }
        }

        void InitialiseMissionWhenItsPossible(bool force)
        {
            // index must be a valid slot in the disk list (0 to MAX_MISSIONS - 1); a value of 1
            // means the mission is still to be done.
            if (MissionDiskSaver.Singleton.listOfMissionsToBeDone[index] == 1)
            {
                if (state == GenericMission.cState.inactive)
                {
                    if (MissionHandler.Singleton != null)
                    {
                        // force bypasses the one-mission-at-a-time check, which linked missions
                        // rely on.
                        if (MissionHandler.Singleton.GetActualMissionWorking() == false || force)
                        {
                            MissionHandler.Singleton.SetActualEnabledMission(this);

                            // Clears the description text once the mission is accepted.
                            MainHUD.Singleton.ShowMissionDescriptionText(string.Empty, 0.0f);
                            state = GenericMission.cState.initialising;
                        }
                    }
                }
            }
        }

        //-------------------------------
        //implementation
        public bool GetToDoMission()
        {
            return state == GenericMission.cState.inactive;
        }

        public bool GetWeAreInsideAMission()
        {
            return state != GenericMission.cState.inactive && state != GenericMission.cState.done;
        }

        public virtual void Reset()
        {
        }

        public bool GetActualMissionWorking()
        {
            if (state != GenericMission.cState.inactive && state != GenericMission.cState.done)
            {
                return true;
            }
            
            return false;
        }

        public void Finish()
        {
            // Restarts the 2-second delay so the ending message waits about 2 seconds after the
            // call.
            counterFinishingAndPaying = 2.0f;
            state = GenericMission.cState.finishing;
        }

        public void Fail()
        {
            MainHUD.Singleton.ShowMisisionSpecificInformationText("Mission failed", 4.0f);

            // The disk flag stays 1, so a failed mission can be started again from its trigger.
            Reset();
            state = GenericMission.cState.inactive;
        }

        public bool VisibleInMap
        {
            get { return gameObject.activeSelf == true && state == GenericMission.cState.inactive; }
        }

        void HandleDebug()
        {
        }

        //-------------------------------------------------

        void Update()
        {
            HandleDebug();

            // Passes true once the player has been out of the trigger for over half a second and
            // the mission is inactive; fading speed scales with frame time.
            gameObject.GetComponent<NormalMaterial>().SetFadingByState(weAreInsideMissionTriggerCounter <= 0.0f && GetToDoMission(), 4.0f * Time.deltaTime);

            weAreInsideMissionTriggerCounter -= Time.deltaTime;
            if (weAreInsideMissionTriggerCounter > 0.0f)
            {
                // The button or the M key only counts while the trigger counter is still positive.
                if (RALNEVAN.SpecialInput.RALNEVANCrossPlatformInputManager.GetButtonUp("MissionStartingButton") || Input.GetKeyDown(KeyCode.M))
                {
                    InitialiseMissionWhenItsPossible(false);
                }
            }
            
            switch (state)
            {
                case GenericMission.cState.inactive:
                    break;

                case GenericMission.cState.initialising:
                    if (startingSoundOn)
                    {
                        MissionHandler.Singleton.PlayMissionStartedSound();
                    }

                    if (startingTextOn)
                    {
                        if(MainHUD.Singleton != null)
                        MainHUD.Singleton.ShowMisisionSpecificInformationText("Mission starting", 2.0f);
                    }

                    // Resets again when starting, so each run begins from fresh subclass state;
                    // moving to working in the same frame plays the start sound and text once.
                    Reset();
                    state = GenericMission.cState.working;
                    break;

                case GenericMission.cState.working:
                    DoWorkingThings();
                    break;

                case GenericMission.cState.finishing:
                    // Timeline from Finish: about 2 seconds to the ending message, then the
                    // counter is restarted and payment follows about 2 seconds later, roughly 4
                    // seconds in all.
                    if (counterFinishingAndPaying <= 0.0f)
                    {
                        if (MainHUD.Singleton != null && endingTextOn)
                        {
                            MainHUD.Singleton.ShowMisisionSpecificInformationText("Well done", 4.0f);
                        }

                        if (endingSoundOn)
                        {
                            MissionHandler.Singleton.PlayMissionCompletedSound();
                        }

                        counterFinishingAndPaying = 2.0f;

                        state = GenericMission.cState.paying;
                    }
                    counterFinishingAndPaying -= Time.deltaTime;
                    break;

                case GenericMission.cState.paying:
                    if (counterFinishingAndPaying <= 0.0f)
                    {
                        if (MainHUD.Singleton != null && missionPayment > 0)
                        {
                            MissionHandler.Singleton.PlayGetMoneySoundSound();
                            MainHUD.Singleton.ShowMisisionSpecificInformationText("You win " + missionPayment + "$", 4.0f);
                        }

                        //payment
                        SavegamesHandler.Singleton.parameters.playerMoney += missionPayment;

                        // Writing 0 to the slot stops this mission from starting again until the
                        // disk flags are restored.
                        MissionDiskSaver.Singleton.listOfMissionsToBeDone[index] = 0;
                        MissionDiskSaver.Singleton.SaveConfig();

                        SavegamesHandler.Singleton.SaveConfig();

                        if (linkedMission != null)
                        {
                            linkedMission.InitialiseMissionWhenItsPossible(true);
                        }

                        if (AdversitingHandler.Singleton != null && showAdsOnEnd)
                        {
                            AdversitingHandler.Singleton.ShowVideo(true, "paying");
                        }

                        // No transition out of done appears in this class.
                        state = GenericMission.cState.done;
                    }
                    counterFinishingAndPaying -= Time.deltaTime;
                    break;

                case GenericMission.cState.done:
                    break;
            }
        }

        protected virtual void DoWorkingThings()
        {
            //if you want that this mission increases some value while its working, just put
            //your code here
        }
    }
}
