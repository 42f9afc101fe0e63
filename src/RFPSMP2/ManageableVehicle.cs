/*
 * Manages a vehicle made of two children found by name, Real and Impostor, and SetInsideVehicle
 * keeps one of them active at a time. Start looks both up and deactivates the vehicle if either is
 * missing. It then decides once whether a traffic vehicle may run, and a vehicle that may not is
 * switched to Impostor at once. Each switch carries position, rotation and, where rigidbodies
 * exist, velocity from the active child to the other. Subclasses extend Start and the switch
 * through the two virtual hooks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.Basics;
using RALNEVAN.OneClickCarCreator;
using RALNEVAN.PACS;

namespace RALNEVAN.RFPSMP2
{
    public class ManageableVehicle : GenericManageableVehicle
    {

        public enum VehicleType
        {
            car,
            motorbike,
            copter,
            plane,
            boat,
            submarine,
            tank,
            drone
        }

        public VehicleType vehicleType;
        /// <summary>
        /// A percentage from 0 to 100, used only when isATrafficVehicle is set.
        /// </summary>
        public float probabilityToBeARunner = 50;
        public bool isATrafficVehicle;

        private Transform Real;
        private Transform Impostor;
        private bool vehicleCanRun = true;

        private VehicleMainCharacterPositionHandler actualVehicleMainCharacterPositionHandler;
        private GenericDecoy actualVehicleDecoy;

		// Start is called before the first frame update
		void Start()
		{
            Real = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "Real");
            Impostor = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "Impostor");
            if (Real)
            {
                if (Real.gameObject.GetComponent<DestructibleObject>())
                {
                    //let it by itself
                    Destroy(Real.gameObject.GetComponent<DestructibleObject>());
                }
            }
            else
            {
                // Start stops here, so the position handler, the decoy and the runner choice are
                // never set.
                Debug.Log("Real not exists in " + gameObject.name);
                gameObject.SetActive(false);
                return;
            }
            if (!Impostor)
            {
                // A missing Impostor also deactivates the vehicle before any switch can use it.
                Debug.Log("Real not exists in " + gameObject.name);
                gameObject.SetActive(false);
                return;
            }
            actualVehicleMainCharacterPositionHandler = Real.GetComponent<VehicleMainCharacterPositionHandler>();
            actualVehicleDecoy = Real.GetComponent<GenericDecoy>();
            // The int overload of Random.Range returns 0 to 99. With the default 50, the values 0
            // to 49 make a runner, a 50% chance; 0 never makes one and 100 always does.
            if (UnityEngine.Random.Range(0,100)<probabilityToBeARunner && isATrafficVehicle)
            {
                vehicleCanRun = true;
            }
            else
            {
                // A non-runner is blocked from becoming real through GenericBaseOfAll, if present,
                // and starts on the Impostor.
                vehicleCanRun = false;
                if (gameObject.GetComponent<GenericBaseOfAll>())
                {
                    gameObject.GetComponent<GenericBaseOfAll>().makeItRealAllowed = false;
                }
                SetInsideVehicle(false, "Start");
            }
            StartExtended();
		}

        protected virtual void StartExtended()
        {

        }

        public GenericVehicleController GetVehicleController()
        {
            return Real.GetComponent<GenericVehicleController>();
        }

        public Vector3 GetAvailablePosition()
        {
            if (actualVehicleMainCharacterPositionHandler)
            {
                return actualVehicleMainCharacterPositionHandler.GetAvailablePosition();
            }
            else
            {
                // Fallback when Real has no position handler: 4 units to Real's right and 2 units
                // up.
                return Real.transform.position + Real.transform.right * 4.0f + Vector3.up * 2;
            }
        }

        public void SetInsideVehicle(bool s, string zone)
        {
            // Syncing runs before the toggle, so it copies from whichever child is active now; only
            // a switch to Real takes the Impostor's pose and leaves the path.
            if (Real.gameObject.activeSelf)
            {
                Impostor.transform.position = Real.transform.position;
                Impostor.transform.rotation = Real.transform.rotation;
                if (Real.GetComponent<Rigidbody>())
                {
                    // Impostor is expected to carry a Rigidbody and a BoxCollider. It is made
                    // non-kinematic and solid so it keeps moving under physics.
                    Impostor.GetComponent<Rigidbody>().velocity = Real.GetComponent<Rigidbody>().velocity;
                    Impostor.GetComponent<Rigidbody>().angularVelocity = Real.GetComponent<Rigidbody>().angularVelocity;
                }
                Impostor.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                Impostor.GetComponent<BoxCollider>().isTrigger = false;
                if (GetComponent<GenericBaseOfAll>())
                {
                    GetComponent<GenericBaseOfAll>().forceImpostorStoppedIfExists = true;
                }
            }
            if (Impostor.gameObject.activeSelf && s)
            {
                Real.transform.position = Impostor.transform.position;
                Real.transform.rotation = Impostor.transform.rotation;
                // Motorbikes get the pose but not the Impostor's velocities.
                if (vehicleType != VehicleType.motorbike)
                {
                    if (Real.GetComponent<Rigidbody>())
                    {
                        Real.GetComponent<Rigidbody>().velocity = Impostor.GetComponent<Rigidbody>().velocity;
                        Real.GetComponent<Rigidbody>().angularVelocity = Impostor.GetComponent<Rigidbody>().angularVelocity;
                    }
                }
                if (GetComponent<GenericBaseOfAll>())
                {
                    GetComponent<GenericBaseOfAll>().outofPathVehicle = true;
                }
            }
            if (Real.GetComponent<GenericVehicleController>().VehicleControllerType == GenericVehicleController.cVehicleControllerType.motorbike)
            {
                if (Real.gameObject.GetComponent<Rigidbody>())
                {
                    // Adds 0.01 on each axis on every call, whichever way the switch goes, so
                    // (1,1,1) becomes (1.01,1.01,1.01) and keeps growing with each swap.
                    Real.gameObject.GetComponent<Rigidbody>().inertiaTensor = Real.gameObject.GetComponent<Rigidbody>().inertiaTensor + 0.01f * Vector3.one;
                }
            }
            Real.gameObject.SetActive(s);
            Impostor.gameObject.SetActive(!s);
            if (Real.gameObject.GetComponent<CarAIControl>())
            {
                // CarAIControl is switched off in both directions. CarController and the decoy
                // follow s, so they run only while Real is active.
                Real.gameObject.GetComponent<CarAIControl>().enabled = false;
            }
            if (Real.gameObject.GetComponent<CarController>())
            {
                Real.gameObject.GetComponent<CarController>().enabled = s;
            }
            if (actualVehicleDecoy)
            {
                actualVehicleDecoy.enabled = s;
            }
            // zone is only passed through to the hook.
            SetInsideVehicleExtended(s, zone);
        }

        protected virtual void SetInsideVehicleExtended(bool s, string zone)
        {

        }
    }
}
