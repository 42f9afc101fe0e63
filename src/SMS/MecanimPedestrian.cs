/*
 * Lets weapons damage a pedestrian through the enemy framework. StartExtended marks the object as
 * a manual enemy named PEDESTRIAN and copies that name to the pedestrian's GenericIndividual. The
 * hit and kill overrides both forward the impact to that individual's ReceiveHit. The force passed
 * along is the weapon's damage, or 100 when no weapon is given. IndividualHandlerExtended adds
 * this component at runtime.
 */
using UnityEngine;
using RALNEVAN.OneClickMissionCreator;
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.PACS;

namespace RALNEVAN.SMS
{
	public class MecanimPedestrian : GenericEnemy
	{
		GenericIndividual actualPedestrianIndividual;

		protected override void StartExtended()
		{
			// Expects a GenericIndividual on the same object; StartExtended uses it straight away
			// to set its hudName.
			actualPedestrianIndividual = gameObject.GetComponent<GenericIndividual>();
			manualEnemy = true;
			hudName = "PEDESTRIAN";
			actualPedestrianIndividual.hudName = hudName;
		}

		protected override void UpdateSoundsExtended()
		{

		}

		protected override void UpdateCharacterStatesByCharacterStateExtended()
		{

		}

		protected override void GetShootedExtendedEvenMore(GenericWeaponBase actualWeapon,
			Vector3 o,
			Vector3 p,
			float strikeSpeed,
			float lifeDamage)
		{
			if (actualPedestrianIndividual)
			{
				float weaponForce = 100f;
				if (actualWeapon)
				{
					// For example, a weapon with damage 35 passes 35 as the force, and a hit
					// without a weapon passes 100.
					weaponForce = actualWeapon.damage;
				}
				actualPedestrianIndividual.ReceiveHit(actualWeapon, o, p, weaponForce, strikeSpeed);
			}
		}

		protected override void KillExtended(GenericWeaponBase actualWeapon,
			Vector3 o,
			Vector3 p,
			float strikeSpeed,
			bool forceEnemyExplosion)
		{
			if (actualPedestrianIndividual)
			{
				float weaponForce = 100f;
				if (actualWeapon)
				{
					weaponForce = actualWeapon.damage;
				}
				// A kill forwards the impact in exactly the same way as a hit.
				actualPedestrianIndividual.ReceiveHit(actualWeapon, o, p, weaponForce, strikeSpeed);
			}
		}

		protected override void ResurrectExtended()
		{
			
		}
	}
}
