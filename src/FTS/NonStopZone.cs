/*
 * Sphere-based non-stop zone that adds a GenericObject component on Awake.
 */
using UnityEngine;
using RALNEVAN.Generic;

namespace RALNEVAN.FTS {
	//Based on a sphere collider
	public class NonStopZone : GenericNonStopZone
	{
		void Awake()
		{
			gameObject.AddComponent<GenericObject>();
		}
	}
}
