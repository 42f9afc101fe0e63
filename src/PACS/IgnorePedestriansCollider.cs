/*
 * On Start, makes the collider of its object ignore the colliders of every individual in the
 * scene, so the pedestrians do not stop a vehicle body.
 */
using UnityEngine;
using RALNEVAN.Generic;

namespace RALNEVAN.PACS{
	public class IgnorePedestriansCollider : MonoBehaviour {

		void Start () {
			Collider actualCollider=GetComponent<Collider>();

			foreach (GenericIndividual gi in FindObjectsOfType<GenericIndividual>()) {
				foreach (Collider c in gi.GetComponentsInChildren<Collider>(true)) {
					Physics.IgnoreCollision(actualCollider,c);
				}
			}
		}
	}
}
