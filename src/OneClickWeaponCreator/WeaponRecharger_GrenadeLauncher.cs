/*
 * Pickup box that runs the base action, then has the main character singleton, if present, reload
 * grenade launcher weapons.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator{
	public class WeaponRecharger_GrenadeLauncher : GenericReinforcementBox {
		
		protected override void BoxAction ()
		{
			base.BoxAction ();
			
			if (MainCharacter.Singleton) {
				MainCharacter.Singleton.ReloadGrenadeLauncherTypeWeapons();
			}
			
		}
	}
}
