/*
 * Pickup box that runs the base box action, then gives the main character singleton one more
 * bazooka missile if it exists.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator{
	public class MisilRecharger : GenericReinforcementBox {
		
		protected override void BoxAction ()
		{
			base.BoxAction ();
			
			if (MainCharacter.Singleton) {
				MainCharacter.Singleton.AddANewMisilToBazookaTypeWeapons();
			}
			
		}
	}
}
