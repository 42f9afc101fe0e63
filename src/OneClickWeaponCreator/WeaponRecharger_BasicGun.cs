/*
 * Pickup box that runs the base action, then has the main character singleton, if present, reload
 * basic-gun weapons.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator{
	public class WeaponRecharger_BasicGun : GenericReinforcementBox{

		protected override void BoxAction ()
		{
			base.BoxAction ();
			
			if (MainCharacter.Singleton) {
				MainCharacter.Singleton.ReloadBasicGunTypeWeapons();
			}
			
		}
	}
}
