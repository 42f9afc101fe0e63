/*
 * Spins its object by rotationVector degrees every frame, a fixed step not scaled by time, while
 * the main character singleton wants action.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator{
	public class OnShootingRotator : MonoBehaviour {
		
		public Vector3 rotationVector=Vector3.zero;
		
		// Update is called once per frame
		void Update () {
			if (MainCharacter.Singleton&&MainCharacter.Singleton.GetWeWantAction()) {
				transform.Rotate(rotationVector);
			}
		}
	}
}
