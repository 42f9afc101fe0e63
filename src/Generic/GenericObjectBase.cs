/*
 * Base of the objects that are switched on only near the camera (traffic vehicles, zones, traffic
 * lights, missions). Start hands over to StartExtended. HandleWorkingState, called by whoever
 * manages the objects, activates the object while the camera is closer than GetWorkingDistance
 * and CanBeEnabled allows it, and deactivates it otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using RALNEVAN.Basics;

namespace RALNEVAN.Generic
{
	public class GenericObjectBase : GenericBaseOfAll
	{
		/// <summary>
		/// Lets the next GetWorkingDistance answer an infinite distance; subclasses clear it when
		/// they read it.
		/// </summary>
		[HideInInspector] public bool temporalInfiniteWorkingDistance = false;

		/// <summary>
		/// The working distance of this object; subclasses decide what 0 means.
		/// </summary>
		public float manualWorkingDistance = 0;

		/// <summary>
		/// Hidden by subclasses that keep their own list of enemies.
		/// </summary>
		[HideInInspector] public List<GenericEnemyBase> enemyList = new List<GenericEnemyBase>();

		void Start()
		{
			StartExtended();
		}

		protected virtual void StartExtended()
		{
		}

		public virtual float GetWorkingDistance()
		{
			return manualWorkingDistance;
		}

		protected virtual bool CanBeEnabled()
		{
			return true;
		}

		public virtual void Resurrect(string zone)
		{
		}

		/// <summary>
		/// Measured from WeAreTheMainCamera.RealCamera, or Camera.main when there is none; with
		/// no camera at all the state is left as it is. Example: at 150 units from the camera
		/// with a working distance of 400 the object is active.
		/// </summary>
		public void HandleWorkingState()
		{
			Camera actualCamera = WeAreTheMainCamera.RealCamera;
			if (!actualCamera)
			{
				return;
			}

			bool working = Vector3.Distance(actualCamera.transform.position, transform.position) < GetWorkingDistance() && CanBeEnabled();
			if (gameObject.activeSelf != working)
			{
				gameObject.SetActive(working);
			}
		}
	}
}
