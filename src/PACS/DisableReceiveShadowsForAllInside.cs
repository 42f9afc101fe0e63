/*
 * On Awake, turns off shadow receiving for this object and everything under it through the shared
 * helper.
 */
using UnityEngine;
using RALNEVAN.Basics;

namespace RALNEVAN.PACS{
	public class DisableReceiveShadowsForAllInside : MonoBehaviour {
		
		// Use this for initialization
		void Awake () {
			RALNEVAN.Basics.BasicFunctions.DisableReceiveShadowsForAllInside(transform);
		}
	}
}
