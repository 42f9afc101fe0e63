/*
 * Reports the player entering or leaving a vehicle's trigger to the vehicle handler. It also makes
 * the player's CharacterRigidBody collider ignore this detector's BoxCollider. The ignore is tried
 * each frame until all objects are ready, then applied once per enable.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.Basics;
using RALNEVAN.OneClickCarCreator;
using RALNEVAN.PACS;

namespace RALNEVAN.RFPSMP2
{
    public class VehicleDetector : MonoBehaviour
    {
        /// <summary>
        /// True while the ignore still has to be applied.
        /// </summary>
        private bool disableCollisionsWithMainCharacter = true;

        private void OnTriggerExit(Collider col)
        {
            MainCharacter mc1 = col.gameObject.GetComponent<MainCharacter>();
            if (mc1 && VehicleHandler.Singleton)
            {
                VehicleHandler.Singleton.LeaveVehicleNear();
            }
        }

        private void OnTriggerEnter(Collider col)
        {
            MainCharacter mc1 = col.gameObject.GetComponent<MainCharacter>();
            if (mc1 && VehicleHandler.Singleton)
            {
                // The parent must hold the ManageableVehicle; otherwise null is passed.
                VehicleHandler.Singleton.NewVehicleNear(transform.parent.GetComponent<ManageableVehicle>());
            }
        }

        void DisableCollisionsWithMainCharacter()
        {
            if (disableCollisionsWithMainCharacter && MainCharacter.Singleton && MainCharacter.Singleton.isActiveAndEnabled && VehicleHandler.Singleton)
            {
                Transform t = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(MainCharacter.Singleton.transform, "CharacterRigidBody");
                // Retried on later frames while the body or either collider is inactive or
                // disabled.
                if (t.gameObject.activeSelf && t.GetComponent<Collider>().enabled && GetComponent<BoxCollider>().enabled)
                {
                    disableCollisionsWithMainCharacter = false;
                    Physics.IgnoreCollision(t.GetComponent<Collider>(), GetComponent<BoxCollider>());
                }
            }
        }

        private void OnEnable()
        {
            // Re-arms the ignore, so it is applied again each time this object is enabled.
            disableCollisionsWithMainCharacter = true;
        }

        // Update is called once per frame
        void Update()
        {
            DisableCollisionsWithMainCharacter();
        }
    }
}
