/*
 * Pickup box that runs the base action, then calls ReloadAKTypeWeapons on the main character
 * singleton if it exists.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator{
	public class WeaponRecharger_Rifle : GenericReinforcementBox {
		
		protected override void BoxAction ()
		{
			base.BoxAction ();
			
			if (MainCharacter.Singleton) {
				MainCharacter.Singleton.ReloadAKTypeWeapons();
			}
			
		}
	}
}
