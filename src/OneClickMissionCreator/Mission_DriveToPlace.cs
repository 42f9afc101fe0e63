/*
 * Mission that asks the player to reach placeToGo while in an allowed vehicle type. Car and bike
 * flags accept land vehicles, plane and helicopter flags accept air vehicles. While the player
 * drives an accepted type the destination and its minimap icon are shown with a distance readout,
 * and getting within 4 units horizontally calls Finish. Being out of a vehicle after more than 1
 * second of accepted driving fails the mission; otherwise it only prompts to take a car.
 */
using UnityEngine;
using RALNEVAN.RFPSMP2;
using RALNEVAN.PACS;
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using RALNEVAN.OneClickWeaponCreator;

namespace RALNEVAN.OneClickMissionCreator
{
    public class Mission_DriveToPlace : GenericMission
    {
        enum cOwnState
        {
            driving,
            finishing
        }

        //Linked stuff
        public Transform placeToGo = null;

        //Variables in the inspector
        public bool weCanUseACar = false;
        public bool weCanUseAnHelicopter = false;
        public bool weCanUseABike = false;
        public bool weCanUseAPlane = false;

        //--------------------------------
        //Own variables
        Mission_DriveToPlace.cOwnState ownState = Mission_DriveToPlace.cOwnState.driving;

        public float timeDrivingBeforeFinishing = 60.0f;
        float counterDriving = 0.0f;

        float counterBeforeRealFinish = 0.0f;

        protected bool weNeedAPlane = true;

        //-------------------------------------------------

        protected override void LoadGenericSpecifics()
        {
            // Hides the destination icon until a run begins; placeToGo must carry a
            // MiniMapIndicator.
            placeToGo.GetComponent<MiniMapIndicator>().isActive = false;
        }

        public override void Reset()
        {
            counterBeforeRealFinish = 0.0f;
            // Hides the destination between runs; it only reappears while driving an accepted
            // vehicle.
            placeToGo.gameObject.SetActive(false);
            placeToGo.GetComponent<MiniMapIndicator>().isActive = false;
            ownState = Mission_DriveToPlace.cOwnState.driving;
        }

        protected override void DoWorkingThings()
        {
            switch (ownState)
            {
                case Mission_DriveToPlace.cOwnState.driving:

                    //If the main character is controlling a vehicle, we are talking about cars and so on
                    if (GenericMainCharacter.GenericSingleton.controllableType != GenericMainCharacter.cControllableType.continuous)
                    {
                        bool actiPlaceToGo = false;

                        // Flags only widen the accepted types, e.g. weCanUseACar with the player
                        // in an air vehicle leaves actiPlaceToGo false.
                        if (weCanUseACar == true && GenericMainCharacter.GenericSingleton.controllableType == GenericMainCharacter.cControllableType.land)
                        {
                            actiPlaceToGo = true;
                        }
                        if (weCanUseABike == true && GenericMainCharacter.GenericSingleton.controllableType == GenericMainCharacter.cControllableType.land)
                        {
                            actiPlaceToGo = true;
                        }
                        if (weCanUseAPlane == true && GenericMainCharacter.GenericSingleton.controllableType == GenericMainCharacter.cControllableType.air)
                        {
                            actiPlaceToGo = true;
                        }
                        if (weCanUseAnHelicopter == true && GenericMainCharacter.GenericSingleton.controllableType == GenericMainCharacter.cControllableType.air)
                        {
                            actiPlaceToGo = true;
                        }

                        placeToGo.gameObject.SetActive(actiPlaceToGo);
                        placeToGo.GetComponent<MiniMapIndicator>().isActive = actiPlaceToGo;

                        if (actiPlaceToGo)
                        {
                            counterDriving += Time.deltaTime;

                            Vector3 pos = placeToGo.transform.position;
                            // Heights are zeroed so the distance is horizontal; flying 50 units
                            // above the point still finishes once within 4 units of it on the
                            // ground plane.
                            pos.y = 0;

                            Vector3 mainCharPos = GenericMainCharacter.GenericSingleton.transform.position;
                            mainCharPos.y = 0;

                            float distance = Vector3.Distance(pos, mainCharPos);

                            // The cast truncates, so 12.9 shows as "12 yards left".
                            MainHUD.Singleton.ShowMisisionSpecificInformationText((int)distance + " yards left", 1.0f);

                            if (distance < 4.0f)
                            {
                                placeToGo.gameObject.SetActive(false);
                                placeToGo.GetComponent<MiniMapIndicator>().isActive = false;
                                // Finish moves the base state out of working, so this method is
                                // not called again for this run.
                                Finish();
                            }
                        }
                        else
                        {
                            // Each set flag issues its own message call in this order, so with
                            // several flags the helicopter text is the last one sent.
                            if (weCanUseACar)
                            {
                                MainHUD.Singleton.ShowMisisionSpecificInformationText("This is not a car", 1.0f);
                            }
                            if (weCanUseABike)
                            {
                                MainHUD.Singleton.ShowMisisionSpecificInformationText("This is not a bike", 1.0f);
                            }
                            if (weCanUseAPlane)
                            {
                                MainHUD.Singleton.ShowMisisionSpecificInformationText("This is not a plane", 1.0f);
                            }
                            if (weCanUseAnHelicopter)
                            {
                                MainHUD.Singleton.ShowMisisionSpecificInformationText("This is not an helicopter", 1.0f);
                            }
                        }
                    }
                    else
                    {
                        // counterDriving counts seconds spent in an accepted vehicle; leaving it
                        // after more than 1 second fails, while a shorter stint only prompts.
                        if (counterDriving > 1.0f)
                        {
                            MainHUD.Singleton.ShowMisisionSpecificInformationText("You need to drive more time", 2.0f);

                            placeToGo.gameObject.SetActive(false);
                            placeToGo.GetComponent<MiniMapIndicator>().isActive = false;
                            Fail();
                        }
                        else
                        {
                            MainHUD.Singleton.ShowMisisionSpecificInformationText("Take a car", 2.0f);
                        }

                        // Cleared every frame on foot, so the next accepted driving starts
                        // counting from 0.
                        counterDriving = 0;
                    }
                    break;

                case Mission_DriveToPlace.cOwnState.finishing:

                    placeToGo.gameObject.SetActive(false);
                    placeToGo.GetComponent<MiniMapIndicator>().isActive = false;

                    if (counterBeforeRealFinish <= 0.0f)
                    {
                        Finish();
                    }
                    counterBeforeRealFinish -= Time.deltaTime;
                    break;
                
            }
        }
    }
}
