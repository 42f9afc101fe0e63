/*
 * Pickup box that runs the base action, then has the main character singleton, if present, reload
 * bazooka weapons.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator{
	public class WeaponRecharger_Bazooka : GenericReinforcementBox {
		
		protected override void BoxAction ()
		{
			base.BoxAction ();
			
			if (MainCharacter.Singleton) {
				MainCharacter.Singleton.ReloadBazookaTypeWeapons();
			}
			
		}
	}
}
