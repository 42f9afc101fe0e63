/*
 * Sits on the impostor car body and turns contacts into hits on its ManageableVehicleExtended.
 * Trigger and collision entries both go through one check. It ignores the parent object and
 * impostor traffic vehicles, and it accepts bullets, missiles, grenades, the main character and
 * vehicle controllers. Each accepted contact calls ReceiveHit with a fixed 20 for both damage and
 * speed.
 */
using UnityEngine;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.Generic;

namespace RALNEVAN.SandboxMegaSystem
{
	public class ManageableVehicleExtendedSpecialChild : MonoBehaviour
	{
		[HideInInspector]
		public ManageableVehicleExtended actualManageableVehicleExtended;

		void OnTriggerEnter (Collider col)
		{			
			DoOnColliderDetection (col);
		}

		void OnCollisionEnter (Collision col)
		{
			DoOnColliderDetection (col.collider);
		}

		void DoOnColliderDetection (Collider col)
		{
			if (actualManageableVehicleExtended) {
				// Contacts with the parent object are ignored, so the vehicle cannot hit itself.
				if (transform.parent && col.gameObject.Equals (transform.parent.gameObject)) {
					return;
				}

				bool weaponHit = false;

				if (col.gameObject.GetComponent<GenericPhyBullet> ()) {
					weaponHit = true;
				}
				if (col.gameObject.GetComponent<GenericPhyMisil> ()) {
					weaponHit = true;
				}
				if (col.gameObject.GetComponent<GenericPhyGrenade> ()) {
					weaponHit = true;
				}
				if (col.gameObject.GetComponent<MainCharacter> ()) {
					weaponHit = true;
				}
				if (col.gameObject.GetComponent<GenericVehicleController> ()) {
					weaponHit = true;
				}

				// This runs last so an impostor overrides any earlier match; for example, an
				// object with both a vehicle controller and an impostor component does not count
				// as a hit.
				if (col.gameObject.GetComponent<RALNEVAN.FTS.GenericTrafficVehicleImpostor> ()) {
					weaponHit = false;
				}

				if (weaponHit) {					
					actualManageableVehicleExtended.ReceiveHit (col.transform.position,
						col.transform.forward,
						20f,
						20f,
						"ManageableVehicleExtendedSpecialChild -> DoOnColliderDetection"
					);					
				}
			}		
		}
	}
}
