/*
 * On Awake, turns off shadow casting for this object and everything under it through the shared
 * helper.
 */
using UnityEngine;
using RALNEVAN.Basics;

namespace RALNEVAN.PACS{
	public class DisableCastShadowsForAllInside : MonoBehaviour {

		// Use this for initialization
		void Awake () {
			RALNEVAN.Basics.BasicFunctions.DisableCastShadowsForAllInside(transform);
		}
	}
}
