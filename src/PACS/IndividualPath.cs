/*
 * A closed walking path for pedestrians. Its points are the children of its object that are not
 * individuals, in hierarchy order; the last point leads back to the first. Pedestrians placed
 * under the path find it through BasicFunctions.GetParentIndividualPath.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Generic;

namespace RALNEVAN.PACS{
	public class IndividualPath : MonoBehaviour {

		[HideInInspector]
		public List<Transform> pathPointList=new List<Transform>();

		void Awake () {
			foreach (Transform child in transform) {
				if (!child.GetComponent<GenericIndividual>()) {
					pathPointList.Add(child);
				}
			}
		}
	}
}
