/*
 * Pickup box that runs the base action, then has the main character singleton, if present, reload
 * machine-gun weapons.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator{
	public class WeaponRecharger_MachineGun : GenericReinforcementBox{

		protected override void BoxAction ()
		{
			base.BoxAction ();
			
			if (MainCharacter.Singleton) {
				MainCharacter.Singleton.ReloadMachineGunTypeWeapons();
			}
			
		}
	}
}
