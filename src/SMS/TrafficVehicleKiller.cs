/*
 * A trigger that removes the vehicles entering it. If the player has to leave a vehicle, the main
 * character is first moved to that vehicle's available position. The vehicle is then parked at the
 * far position and deactivated.
 */
using UnityEngine;
using RALNEVAN.RFPSMP2;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.Generic;
using RALNEVAN.Basics;

namespace RALNEVAN.SMS
{
	public class TrafficVehicleKiller : MonoBehaviour
	{
		void OnTriggerEnter (Collider col)
		{						
			ManageableVehicle actualManageableVehicle = RALNEVAN.RFPSMP2.BasicFunctions.GetParentManageableVehicle (col.transform);
			// The activeSelf check skips vehicles that are already switched off.
			if (actualManageableVehicle && actualManageableVehicle.gameObject.activeSelf) {
				if (VehicleHandler.Singleton && GenericMainCharacter.GenericSingleton &&
					VehicleHandler.Singleton.CheckIfWeHaveToLeaveThisVehicle (actualManageableVehicle)) {
					// The character is moved out before the vehicle is parked and deactivated, so
					// it is not carried off with it.
					MainCharacter.Singleton.transform.position = actualManageableVehicle.GetAvailablePosition ();
				}

				actualManageableVehicle.transform.position = RALNEVAN.Basics.BasicDefines.TOO_FAR_POSITION;
				if (actualManageableVehicle.GetComponent<Rigidbody> ()) {
					actualManageableVehicle.GetComponent<Rigidbody> ().inertiaTensor = actualManageableVehicle.GetComponent<Rigidbody> ().inertiaTensor + 0.01f * Vector3.one;
				}
				actualManageableVehicle.gameObject.SetActive (false);
			}
		}
	}
}
