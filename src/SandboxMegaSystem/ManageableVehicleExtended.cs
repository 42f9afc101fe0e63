/*
 * Turns a traffic vehicle into one the player can drive and damage. StartExtended finds the child
 * transforms named Impostor and Real and adds whichever helpers are missing: a pedestrian-collider
 * ignorer on Real, a 5-unit trigger sphere and a VehicleDetector on Impostor, and on the
 * impostor's CarBody a ManageableVehicleExtendedSpecialChild that reports hits back here. On the
 * real CarBody it adds a VehicleEnemyKiller with an enlarged trigger box. Both a hit and leaving
 * the vehicle call MakeItReal on the traffic vehicle.
 */
using UnityEngine;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.FTS;
using RALNEVAN.Basics;


namespace RALNEVAN.SandboxMegaSystem
{
	public class ManageableVehicleExtended : RALNEVAN.RFPSMP2.ManageableVehicle
	{
		GenericTrafficVehicle actualTrafficVehicle;

		protected override void StartExtended ()
		{			
			actualTrafficVehicle = gameObject.GetComponent<GenericTrafficVehicle> ();
			// The code expects children named Impostor and Real, each with a CarBody child.
			Transform impostor = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName (transform, "Impostor");
			Transform real = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName (transform, "Real");

			if (!real.gameObject.GetComponent<RALNEVAN.PACS.IgnorePedestriansColliderAdder> ()) {
				real.gameObject.AddComponent<RALNEVAN.PACS.IgnorePedestriansColliderAdder> ();
			}

			if (!impostor.GetComponent<SphereCollider> ()) {
				SphereCollider actualCollider = impostor.gameObject.AddComponent<SphereCollider> ();
				actualCollider.isTrigger = true;
				actualCollider.radius = 5f;
			}

			if (!impostor.GetComponent<RALNEVAN.RFPSMP2.VehicleDetector> ()) {
				impostor.gameObject.AddComponent<RALNEVAN.RFPSMP2.VehicleDetector> ();
			}

			Transform sD = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName (impostor, "CarBody");
			if (!sD.GetComponent<ManageableVehicleExtendedSpecialChild> ()) {
				ManageableVehicleExtendedSpecialChild actualSpecialChild = sD.gameObject.AddComponent<ManageableVehicleExtendedSpecialChild> ();
				// This back-reference lets the child forward contacts to ReceiveHit.
				actualSpecialChild.actualManageableVehicleExtended = this;
			}

			Transform fullSym = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName (real, "CarBody");
			// The VehicleEnemyKiller check also guards the trigger box below, so a repeated start
			// adds neither of them twice.
			if (!fullSym.GetComponent<RALNEVAN.RFPSMP2.VehicleEnemyKiller> ()) {
				fullSym.gameObject.AddComponent<RALNEVAN.RFPSMP2.VehicleEnemyKiller> ();

				BoxCollider actualBoxCollider = fullSym.GetComponent<BoxCollider > ();

				BoxCollider newBoxCollider = fullSym.gameObject.AddComponent<BoxCollider> ();
				newBoxCollider.isTrigger = true;
				// The box is built from the existing BoxCollider on CarBody: for example, a size
				// of (2, 1.5, 4) becomes (3, 2.25, 6), so the trigger reaches past the solid body.
				newBoxCollider.size = 1.5f * actualBoxCollider.size;
			}
		}

		public void ReceiveHit (Vector3 origin, Vector3 direction, float damage, float speed, string zone)
		{			
			// Any hit switches the traffic vehicle to its real form, with the zone text included
			// in the MakeItReal message.
			if (actualTrafficVehicle) {
				actualTrafficVehicle.MakeItReal ("ManageableVehicleExtended -> ReceiveHit in zone " + zone);
			}
		}

		protected override void SetInsideVehicleExtended (bool s, string zone)
		{			
			// Calls MakeItReal only when s is false.
			if (actualTrafficVehicle && !s) {
				actualTrafficVehicle.MakeItReal ("ManageableVehicleExtended -> ReceiveHit A");
			}
		}
	}
}
