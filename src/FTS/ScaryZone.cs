/*
 * Sphere-based scary zone that, on Awake, adds a GenericObject and calls
 * BasicFunctions.SetIgnoreRaycastLayer on itself.
 */
using UnityEngine;
using RALNEVAN.Generic;
using RALNEVAN.Basics;

namespace RALNEVAN.FTS {
	//Only in 3D
	//Based on a sphere collider
	public class ScaryZone : GenericScaryZone
	{
		protected override void AwakeExtended()
		{
			gameObject.AddComponent<GenericObject>();
			RALNEVAN.Basics.BasicFunctions.SetIgnoreRaycastLayer(gameObject);
		}
	}
}
