/*
 * When the player's rigid body touches any non-wheel collider under a CarController, collisions
 * between the two are ignored.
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
    public class CharacterRigidBodyController : MonoBehaviour
    {

		private void OnCollisionEnter(Collision col)
		{
            // Wheel colliders still collide with the body.
            if (!col.collider.GetComponent<WheelCollider>())
            {
                //is not wheel
                CarController carController = RALNEVAN.OneClickCarCreator.BasicFunctions.GetParentCarController(col.collider.transform);
                if (carController)
                {
                    //is part of a car
                    RALNEVAN.Basics.BasicFunctions.IgnoreCollisions(col.collider, GetComponent<Collider>());
                }
            }
        }
	}
}
