/*
 * Runs the traffic for one scene: it holds the global traffic settings behind a static Singleton
 * and, each frame, calls HandleWorkingState on a slice of the registered GenericObjects instead of
 * all of them. The slice moves forward every frame and wraps to the start once it passes the end
 * of the list, while the very first frame handles every object. Subclasses can add work for each
 * frame through UpdateExtended, which runs after the slice.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using RALNEVAN.Basics;

namespace RALNEVAN.FTS {
	public class TrafficVehicleHandler : MonoBehaviour
	{
		public static TrafficVehicleHandler Singleton = null;

		void Awake()
		{
			// Set on Awake and overwritten by any later handler, so the last handler to wake is
			// the one that pools and other callers read.
			Singleton = this;
		}
						
		public int maxPool = 9;
		public bool drawPathsInRealTime = true;
		public bool vehiclePriorityByAngle = true;

		public bool forceCarsWorkingDistance = true;
		public int carsWorkingDistance = 400; //>WARNING this also depends of the screen resolution
		/// <summary>
		/// Returns the private workingDistance, which is 100000, not carsWorkingDistance.
		/// </summary>
		public int WorkingDistance
		{
			get
			{
				return workingDistance;
			}
		}

		public int jumpForGenericObjectCounter = 10;

		public float GlobalCarsSpeedMultiplier = 1.0f;

		public float probabilityToGetRunnerCars = 20.0f;

		public Vector2 timeRangeBetweenUpdates = new Vector2(0, 0.02f);
		public float workingDistancePercetangeToApplyRange = 75;
		//This counter is for performance
		int actualGenericObjectCounter = 0;
		//Raycast data

		public bool setToTerrainPosition = true;
		public bool setToTerrainNormals = true;
		public float timeRangeBetweenRayCasting = 0.02f;

		public float normalFacingSpeed = 9.0f;

		public bool forceNoJumpForGenericObject = false;

		public bool simulateFramerateForDebug = false;
		public int targetFramerateForDebug = 30;

		//The distance before the superBrake takes effect (if the other vehicle does not move or moves slowly) 
		public float globalMaxDistanceBeforeEnableSuperBrake = 9.0f;

		public bool useGlobalSuperBrake = false;

		[HideInInspector]
		public List<GenericObject> genericObjectList = new List<GenericObject>();
		
		[HideInInspector]
		public List<TrafficVehiclePathPoint> TrafficVehiclePathPointList = new List<TrafficVehiclePathPoint>();
		
		bool firstTime = true;
		
		bool showFirstTimeWarnings = true;
		
		void HandlePerformance()
		{
			// Example with jumpForGenericObjectCounter 10 and 25 objects: successive frames handle
			// indices 0-9, 10-19 and 20-24, then the counter reaches 3, and 30 >= 25 resets it to
			// 0.
			int minValue = actualGenericObjectCounter * jumpForGenericObjectCounter;
			int maxValue = (actualGenericObjectCounter + 1) * jumpForGenericObjectCounter;
			
			//Always Handle the All genericobject for the first time, because there are not being Handled on Awake anymore (performance)
			if (firstTime || forceNoJumpForGenericObject)
			{
				firstTime = false;
				
				minValue = 0;
				maxValue = genericObjectList.Count;
			}
			
			for (int i = minValue; i < Mathf.Min(maxValue, genericObjectList.Count); i ++)
			{		
				if (genericObjectList[i])
				{
					genericObjectList[i].HandleWorkingState();
				}
				else
				{
					// Entries whose object was destroyed are dropped from the list here; the next
					// object moves into this slot, so the same index is handled again.
					genericObjectList.RemoveAt(i);
					i--;
				}
			}
			
			actualGenericObjectCounter ++;
			if ((actualGenericObjectCounter) * jumpForGenericObjectCounter >= genericObjectList.Count)	
			{
				actualGenericObjectCounter = 0;
			}
		}
		
		void Update()
		{
			Camera globalCamera = Camera.main;
			
			if (WeAreTheMainCamera.RealCamera)
			{
				globalCamera = WeAreTheMainCamera.RealCamera;
			}
			
			// Only the first frame without a camera is skipped; once the warning has been shown,
			// later frames run the update even with no camera.
			if (!globalCamera && showFirstTimeWarnings)
			{
				showFirstTimeWarnings = false;
				
				Debug.Log("WARNING: There is no MainCamera defined or Camera in the scene with the MainCamera Tag");
				
				return;
			}
			
			HandlePerformance();
			
			UpdateExtended();
		}
		
		//For 3D Trafficvehicle
		protected virtual void UpdateExtended()
		{
			//Add userDefine code (not mandatory)
		}
		
		int workingDistance = 100000;
	}
}
