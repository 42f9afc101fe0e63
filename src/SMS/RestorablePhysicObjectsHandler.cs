/*
 * Each frame, restores queued props that are farther than restoringDistance from the camera and
 * removes them from the shared static list, so a knocked prop snaps back only once the camera is
 * far away. The camera is WeAreTheMainCamera.RealCamera when set, otherwise Camera.main; with
 * neither, nothing happens that frame.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Basics;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.Generic;

namespace RALNEVAN.SMS
{
	public class RestorablePhysicObjectsHandler : MonoBehaviour
	{
		public float restoringDistance = 200f;

		public static RestorablePhysicObjectsHandler Singleton = null;

		public static List<RestorablePhysicObject> toBeRestoredPhysicObjectsList = new List<RestorablePhysicObject>();

		void Awake()
		{
			Singleton = this;
		}

		void OnDestroy()
		{
			Singleton = null;
			// The list is static, so clearing it here keeps entries from carrying over after this
			// handler is destroyed.
			toBeRestoredPhysicObjectsList.Clear();
		}

		void Update()
		{
			Camera actualCamera = Camera.main;
			if (WeAreTheMainCamera.RealCamera) {
				actualCamera = WeAreTheMainCamera.RealCamera;
			}

			if (!actualCamera) {
				return;
			}

			for (int i = 0; i < toBeRestoredPhysicObjectsList.Count; i++)
			{
				float distance = Vector3.Distance(actualCamera.transform.position, toBeRestoredPhysicObjectsList[i].transform.position);
				// With the default of 200, a prop 250 units away is restored while one 150 units
				// away keeps waiting.
				if (distance > restoringDistance)
				{
					toBeRestoredPhysicObjectsList[i].Restore();
					toBeRestoredPhysicObjectsList.RemoveAt(i);
					// Stepping back after RemoveAt stops the element that moved into slot i from
					// being skipped.
					i--;
				}
			}
		}
	}
}
