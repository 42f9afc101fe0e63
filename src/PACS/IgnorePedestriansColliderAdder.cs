/*
 * On Start, adds an IgnorePedestriansCollider to every collider under this object except the
 * wheel colliders.
 */
using UnityEngine;

namespace RALNEVAN.PACS{
	public class IgnorePedestriansColliderAdder : MonoBehaviour {

		void Start () {
			BasicFunctions.AddToChildsIgnoreCollisionsWith(transform);
		}
	}
}
