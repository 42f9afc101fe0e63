/*
 * Pickup box that runs the base box action, then has the main character singleton, if present,
 * reload weapons.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator{
	public class WeaponRecharger_ShotGun : GenericReinforcementBox{

		protected override void BoxAction ()
		{
			base.BoxAction ();
			
			if (MainCharacter.Singleton) {
				MainCharacter.Singleton.ReloadShotGunTypeWeapons();
			}
			
		}
	}
}
