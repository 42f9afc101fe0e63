/*
 * On each frame the boost key or the Boost button is held, every CarController in the scene, AI
 * cars included, gets EnableBoost. The key comes from KeyActionManager when one exists, and from
 * boostKeyCode otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNEVAN.SpecialInput;

using RALNEVAN.Generic;

namespace RALNEVAN.OneClickCarCreator
{
    public class SimpleBoostManager : MonoBehaviour 
    {
        public KeyCode boostKeyCode = KeyCode.B;


        // Update is called once per frame
        void Update() 
        {
            KeyCode keyCodeToUse = boostKeyCode;

            if(KeyActionManager.Singleton)
            {
                keyCodeToUse = KeyActionManager.Singleton.boostKey;
            }


            if (Input.GetKey(keyCodeToUse) || (RALNEVANCrossPlatformInputManager.ButtonExists("Boost") && RALNEVANCrossPlatformInputManager.GetButton("Boost")))
            {
                // Searched anew on every held frame.
                CarController[] allCars = FindObjectsOfType<CarController>();

                foreach(CarController carController in allCars)
                {
                    if(carController)
                        carController.EnableBoost();
                }
            }
        }

    }
}
