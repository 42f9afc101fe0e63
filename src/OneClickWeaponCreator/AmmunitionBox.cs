/*
 * A pickup box that, after the shared pickup sound, reloads every weapon of the main character.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator {
	public class AmmunitionBox : GenericReinforcementBox {
		
		protected override void BoxAction() {
			base.BoxAction();
			if (MainCharacter.Singleton) {
				MainCharacter.Singleton.ReloadAllWeapons();			
			}
		}
	}
}
