/*
 * Static helpers that find a collider's vehicle and make the player's body ignore a collider.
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
    public class BasicFunctions : MonoBehaviour
    {
        /// <summary>
        /// Walks from t itself up through its parents and returns the nearest ManageableVehicle, or
        /// null past the root.
        /// </summary>
        public static ManageableVehicle GetParentManageableVehicle(Transform t)
        {
            Transform tt = t.transform;
            while (tt != null)
            {
                ManageableVehicle mv1 = tt.gameObject.GetComponent<ManageableVehicle>();
                if (mv1)
                {
                    return mv1;
                }
                tt = tt.parent;
            }
            return null;
        }

        public static void DisableCollisionsWithMainCharacter(Collider col)
        {
            if (MainCharacter.Singleton && MainCharacter.Singleton.gameObject.activeSelf && VehicleHandler.Singleton)
            {
                Transform t = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(MainCharacter.Singleton.transform, "CharacterRigidBody");
                // Applied on every call that passes the checks, with no once-only flag as in
                // VehicleDetector. Inactive objects and disabled colliders are skipped.
                if (t.gameObject.activeSelf && col.gameObject.activeSelf && t.GetComponent<Collider>().enabled && col.enabled)
                {
                    Physics.IgnoreCollision(t.GetComponent<Collider>(), col);
                }
            }
        }
    }
}
