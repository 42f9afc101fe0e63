/*
 * Static hierarchy helpers. One adds IgnorePedestriansCollider to every collider under a root
 * except wheel colliders. The other climbs from a transform to the nearest IndividualPath.
 */
using UnityEngine;

namespace RALNEVAN.PACS{
	public class BasicFunctions : MonoBehaviour {
		
		public static void AddToChildsIgnoreCollisionsWith(Transform src) {
			// The existing-component check means a repeated call adds nothing twice.
			if ( (src.GetComponent<Collider>()) && (!src.GetComponent<WheelCollider>()) && (!src.GetComponent<IgnorePedestriansCollider>())) {
				src.gameObject.AddComponent<IgnorePedestriansCollider>();
			}
			
			foreach(Transform child in src) {
				AddToChildsIgnoreCollisionsWith(child);
			}
		}

		
		public static IndividualPath GetParentIndividualPath(Transform t){
			Transform searching=t;
			// The search starts at t itself, so t's own IndividualPath wins; it returns null once
			// past the root.
			while(searching!=null){
				if(searching.gameObject.GetComponent<IndividualPath>()){
					return searching.gameObject.GetComponent<IndividualPath>();
				}
				searching=searching.parent;

			}
			return null;
		}				
		

		
		
	}
}
