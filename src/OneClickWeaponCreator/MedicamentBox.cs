/*
 * A pickup box that, after the shared pickup sound, adds lifeToRestore to the main character's
 * life.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator {
	public class MedicamentBox : GenericReinforcementBox {
		
		public float lifeToRestore = 100f;
		
		protected override void BoxAction() {
			base.BoxAction();
			if (MainCharacter.Singleton) {
				MainCharacter.Singleton.AddLife(lifeToRestore);
			}
		}
	}
}
