/*
 * Moves a fixed set of traffic vehicle slots along a spline built from a path's linked points.
 * Pooled vehicles are attached to slots near the camera and released from slots far from it.
 * Create orders the path points by following their LinkedNormalPathPoint chain and can resample
 * them into evenly spaced step points along a Catmull-Rom route (GetRoutePosition). It then fills
 * movementSpline and, when firstTime is true, spreads the slots evenly along it. FixedUpdate then
 * calls UpdateSpline every physics step, which advances each slot by a speed from the vehicle's
 * acceleration or braking state, moves a hidden marker and periodically sets the vehicle on the
 * ground below. The per-slot lists share one index and are filled only when Create runs with
 * firstTime, so that call must come before any slot is used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RALNEVAN.Basics;
using RALNEVAN.FTS;
using RALNEVAN.Generic;

namespace RALNEVAN.FTS
{
	public class TrafficPathSpline : MonoBehaviour
	{
//General
		GenericSplineFunction movementSpline = null;
		TrafficVehiclePath linkedPath = null;

//Smooth route
		int numPoints;
		/// <summary>
		/// points holds the ordered path positions plus a wrap-around copy of the first; distances
		/// holds the cumulative route distance to each, so distances[0] is 0 and the last entry is
		/// the closed-loop length kept in Length.
		/// </summary>
		Vector3[] points;
		float[] distances;
		float Length;

		/// <summary>
		/// Scratch indices, blend factor and control points written by each GetRoutePosition call.
		/// </summary>
		int p0n; 
		int p1n;
		int p2n;
		int p3n;
		float i;
		Vector3 P0;
		Vector3 P1;
		Vector3 P2;
		Vector3 P3;

		/// <summary>
		/// Per-slot lists, all indexed by the same slot number: distance along movementSpline,
		/// speed, acceleration factor in 0..1, sampled position, assigned vehicle (null when free),
		/// marker transform, last ground Y and normal, and countdown timers.
		/// </summary>
		List<float> lengthList = new List<float>();
		List<float> speedList = new List<float>();
		List<float> speedListMultiplier = new List<float>();
		List<Vector3> positionList = new List<Vector3>();
		List<GenericTrafficVehicle> linkedGenericTrafficVehicleList = new List<GenericTrafficVehicle>();
		List<Transform> positionListTransform = new List<Transform>();
		List<float> positionListLastY = new List<float>();
		List<Vector3> positionListLastTerrainNormal = new List<Vector3>();
		List<float> updateTimerList = new List<float>();
		List<float> rayCastingTimerList = new List<float>();
		List<float> firstTImeHereCounterList = new List<float>();

		List<GameObject> stepPointsList = new List<GameObject>();

		/// <summary>
		/// Scales slot speed in UpdateSpline; Create overwrites this default in both of its
		/// branches.
		/// </summary>
		float splineExtraSpeed = 10;

		bool debugEnabled = false;
		/// <summary>
		/// Selects Catmull-Rom over straight-line interpolation in GetRoutePosition and in
		/// step-point sampling; it starts true.
		/// </summary>
		bool smoothRoute = true;

		void Start()
		{
			// Create later replaces this with the path passed to it.
			linkedPath = GetComponent<TrafficVehiclePath>();
		}

		public bool Create(bool firstTime, TrafficVehiclePath path, float pathVehicledensity, List<TrafficVehiclePathPoint> trafficVehiclePathPointList, string zone)
		{
			linkedPath = path;

			// At least 100 steps, or the path point count if larger, then scaled by
			// splinePrecission; e.g. 150 points at precision 2 give 300. The value only matters
			// when movementSpline is first built; later calls clear and reuse it.
			int splineStepPoints = 100;

			if (trafficVehiclePathPointList.Count>splineStepPoints)
			{
				splineStepPoints = trafficVehiclePathPointList.Count;
			}

			splineStepPoints = (int)(splineStepPoints * linkedPath.splinePrecission);

			if (movementSpline == null)
			{
				movementSpline = new GenericSplineFunction(splineStepPoints);
			}

			movementSpline.Clear();
			List<TrafficVehiclePathPoint> actualTrafficVehiclePathPointList = new List<TrafficVehiclePathPoint>();

			//Select the farthest walking point from the very first, since maybe some pieces of the chain are broken
			float maxDistanceValue= -1;
			int maxDistanceIndex = -1;
			for (int i = 0; i < trafficVehiclePathPointList.Count; i++)
			{
				if (trafficVehiclePathPointList[i])
				{
					float actualDistance = 0;
					if (i<trafficVehiclePathPointList.Count-1)
					{
						if (trafficVehiclePathPointList[i].LinkedNormalPathPointReverse && trafficVehiclePathPointList[i+1] && trafficVehiclePathPointList[i+1].LinkedNormalPathPointReverse)
						{
							actualDistance = (trafficVehiclePathPointList[i].LinkedNormalPathPointReverse.transform.position - trafficVehiclePathPointList[i+1].LinkedNormalPathPointReverse.transform.position).magnitude;
						}
						else
						{
							Debug.Log (linkedPath.name+" has some problem with the LinkedNormalPathPointReverse A for "+i);
						}
					}
					else
					{
						if (trafficVehiclePathPointList[i].LinkedNormalPathPointReverse && trafficVehiclePathPointList[0] && trafficVehiclePathPointList[0].LinkedNormalPathPointReverse)
						{
							actualDistance = (trafficVehiclePathPointList[i].LinkedNormalPathPointReverse.transform.position - trafficVehiclePathPointList[0].LinkedNormalPathPointReverse.transform.position).magnitude;
						}
						else
						{
							Debug.Log (linkedPath.name+" has some problem with the LinkedNormalPathPointReverse B for "+i);
						}
					}

					if (actualDistance > maxDistanceValue)
					{
						maxDistanceValue = actualDistance;
						maxDistanceIndex = i;
					}
				}
				else
				{
					Debug.Log("NULL trafficVehiclePathPointList "+i);
				}
			}

			// If every entry is null, maxDistanceIndex stays -1 and this index is out of range.
			TrafficVehiclePathPoint auxiliarPathPoint = trafficVehiclePathPointList[maxDistanceIndex];

			// Collects points along the forward links from the start until the chain returns to it
			// or a link is missing.
			while (true)
			{
				actualTrafficVehiclePathPointList.Add(auxiliarPathPoint);

				if (auxiliarPathPoint.LinkedNormalPathPoint)
				{
					auxiliarPathPoint = auxiliarPathPoint.LinkedNormalPathPoint;

					if (auxiliarPathPoint == trafficVehiclePathPointList[maxDistanceIndex])
					{
						break;
					}
				}
				else
				{
					Debug.Log (linkedPath.name+" has some problem with the LinkedNormalPathPoint A for "+auxiliarPathPoint.name);
					break;
				}
			}

			if (linkedPath.useStepSplinePoints)
			{
				List<Vector3> stepPointsppply = new List<Vector3> ();

				// numPoints excludes the wrap-around slot, so GetRoutePosition's modulo arithmetic
				// wraps indices back to the first point.
				numPoints = actualTrafficVehiclePathPointList.Count;

				if (actualTrafficVehiclePathPointList.Count>0)
				{
					points = new Vector3[actualTrafficVehiclePathPointList.Count + 1];
					distances = new float[actualTrafficVehiclePathPointList.Count + 1];

					float dist = 0;

					// Runs count+1 times; the last pass stores the first point again with the full
					// loop length, e.g. segments of 10, 15 and 20 give distances 0, 10, 25, 45.
					for (int i = 0; i < points.Length; i++)
					{
						TrafficVehiclePathPoint pointA = actualTrafficVehiclePathPointList [i % actualTrafficVehiclePathPointList.Count];
						TrafficVehiclePathPoint pointB = actualTrafficVehiclePathPointList [(i + 1) % actualTrafficVehiclePathPointList.Count];

						if (pointA!=null && pointB!=null)
						{
							Vector3 p0 = pointA.transform.position;
							Vector3 p1 = pointB.transform.position;

							points [i] = actualTrafficVehiclePathPointList [i % actualTrafficVehiclePathPointList.Count].transform.position;
							distances [i] = dist;
							dist += (p0 - p1).magnitude;
						}
					}
				}
				// Length is the closed-loop length even for open paths, because the last segment
				// returns to the first point.
				Length = distances[distances.Length - 1];

				//Creating the actual Spline Points
				Vector3 lastAuxiliarPosition = actualTrafficVehiclePathPointList[0].transform.position;

				if (smoothRoute)
				{
					bool considerStepPoint = true;
					float steppingDistance = 0;

					// Samples the smoothed route every Length/subStepPointsNumber units, offset by
					// 1; e.g. Length 450 with 90 sub steps samples at 1, 6, 11 and so on.
					while (steppingDistance<Length)
					{
						Vector3 stepPoint = GetRoutePosition (steppingDistance+1);

						Vector3[] positions = new Vector3[]{lastAuxiliarPosition,stepPoint};

						// On open paths, once the previous or current sample comes within 2 units
						// of the last path point, considerStepPoint turns false and is not reset,
						// so that sample and all later ones are dropped and the route does not
						// wrap back to the start.
						if (GetComponent<TrafficVehiclePath>() && !GetComponent<TrafficVehiclePath>().closedPath)
						{
							for (int i = 0; i < positions.Length; i++)
							{
								if (Vector3.Distance(positions[i],actualTrafficVehiclePathPointList[actualTrafficVehiclePathPointList.Count-1].transform.position) < 2)
								{
									considerStepPoint = false;
								}
							}
						}

						if (considerStepPoint)
						{
							bool stepPointAlreadyExists = false;

							// A sample within 0.25 units of any kept step point is discarded.
							for (int i = 0; i < stepPointsppply.Count; i++)
							{
								if (Vector3.Distance(stepPoint,stepPointsppply[i]) < 0.25f)
								{
									stepPointAlreadyExists = true;
								}
							}

							if (!stepPointAlreadyExists)
							{
								stepPointsppply.Add((stepPoint));
							}
						}

						lastAuxiliarPosition = stepPoint;
						steppingDistance += Length / linkedPath.subStepPointsNumber;
					}
				}
				else
				{
					//Use this for using the lines, but this is not recomended

					for (int i = 0; i < actualTrafficVehiclePathPointList.Count; i++)
					{
						Vector3 actualAuxiliarPosition = actualTrafficVehiclePathPointList[(i+1)%actualTrafficVehiclePathPointList.Count].transform.position;
						Gizmos.DrawLine(lastAuxiliarPosition, actualAuxiliarPosition);
						lastAuxiliarPosition = actualAuxiliarPosition;
					}
				}		

				//Here it is the bezier or spline one (which use the real points i think)
				GenericSplineFunction splineA = new GenericSplineFunction(actualTrafficVehiclePathPointList.Count);

				if (path.closedPath)
				{
					for (int i = 0; i < actualTrafficVehiclePathPointList.Count; i++)
					{
						splineA.AddPoint(actualTrafficVehiclePathPointList[i].transform.position,false);
					}
					splineA.AddPoint(actualTrafficVehiclePathPointList[0].transform.position,true);
				}
				else
				{
					//For delivery vehicles an open path is better
					for (int i = 0; i < actualTrafficVehiclePathPointList.Count; i++)
					{
						splineA.AddPoint(actualTrafficVehiclePathPointList[i].transform.position,(i==actualTrafficVehiclePathPointList.Count-1));
					}
				}

				//Here it is the actual step based spline one (which use the step points i think)
				if (linkedPath.showDebugStepPoints)
				{
					// Replaces markers from an earlier Create call with one green cylinder per
					// kept step point, grouped under a per-path container.
					for (int i = 0; i < stepPointsList.Count; i++)
					{
						Destroy (stepPointsList[i]);
					}
					stepPointsList.Clear();

					GameObject container = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists ("_STEP_POINTS");
					GameObject containerB = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists (name + "_StepSpline");
					containerB.transform.parent = container.transform;

					for (int i = 0; i < stepPointsppply.Count; i++)
					{
						GameObject primitiveAAA = GameObject.CreatePrimitive (PrimitiveType.Cylinder);
						Destroy (primitiveAAA.GetComponent<Collider> ());
						primitiveAAA.GetComponent<Renderer> ().material.color = Color.green;
						primitiveAAA.name = "StepPoint_"+i;
						primitiveAAA.transform.parent = containerB.transform;
						primitiveAAA.transform.position = stepPointsppply [i];
						stepPointsList.Add(primitiveAAA);
					}
				}

				List<Vector3> newPositions = new List<Vector3>();

				// Closed paths repeat the first step point so the spline ends where it starts;
				// open paths pass true only with the last point.
				if (path.closedPath)
				{
					for (int i = 0; i < stepPointsppply.Count; i++)
					{
						movementSpline.AddPoint(stepPointsppply[i],false);
						newPositions.Add(stepPointsppply[i]);
					}
						
					movementSpline.AddPoint(stepPointsppply[0],true);
					newPositions.Add(stepPointsppply[0]);
				}
				else
				{
					//For delivery vehicles an open path is better
					for (int i = 0; i < stepPointsppply.Count; i++)
					{
						movementSpline.AddPoint(stepPointsppply[i],(i == stepPointsppply.Count-1));
						newPositions.Add(stepPointsppply[i]);
					}
				}

				// Polyline length through the points just added to movementSpline.
				float newLenmgth = 0;

				for (int i = 1; i < newPositions.Count; i++)
				{
					newLenmgth += Vector3.Distance(newPositions[i-1],newPositions[i]);
				}

				// The speed scale grows with step-point count per unit length; e.g. 100 step
				// points over 800 units give (400/800*100)/200 = 0.25.
				splineExtraSpeed = (400 / newLenmgth * stepPointsppply.Count) / 200;
			}
			else
			{
				//Standard spline method (using the center of the spline)

				splineExtraSpeed = 0.025f;

				// Without step points the spline passes through the ordered path points and a
				// fixed speed scale is used.
				if (path.closedPath)
				{
					for (int i = 0; i < actualTrafficVehiclePathPointList.Count; i++)
					{
						movementSpline.AddPoint(actualTrafficVehiclePathPointList[i].transform.position,false);
					}
					movementSpline.AddPoint(actualTrafficVehiclePathPointList[0].transform.position,true);
				}
				else
				{
					//For delivery vehicles an open path is better
					for (int i = 0; i < actualTrafficVehiclePathPointList.Count; i++)
					{
						movementSpline.AddPoint(actualTrafficVehiclePathPointList[i].transform.position,(i==actualTrafficVehiclePathPointList.Count-1));
					}
				}
			}

			GameObject containerD = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists ("_DEBUG");
			GameObject containerC = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists(path.gameObject.name+"_debug");
			containerC.transform.parent = containerD.transform;

			// Slots are spaced evenly by spline length; e.g. TotalLength 1000 and density 4 put
			// them at 0, 250, 500 and 750. Calls with firstTime false keep the existing slots and
			// their distances.
			float interval = movementSpline.TotalLength / pathVehicledensity;

			for (int i = 0; i < pathVehicledensity; i++)
			{
				float length = interval * i;

				if (firstTime)
				{
					GameObject primitiveAAA = GameObject.CreatePrimitive (PrimitiveType.Cube);
					DestroyImmediate (primitiveAAA.GetComponent<Collider> ());
					primitiveAAA.transform.localScale = new Vector3 (1, 1, 2);
					primitiveAAA.GetComponent<Renderer> ().material.color = Color.black;
					// Each marker cube carries a slot's position and heading; UpdateSpline places
					// the vehicle from it.
					primitiveAAA.GetComponent<Renderer> ().enabled = debugEnabled;
					primitiveAAA.name = path.gameObject.name+"_pathVehicledensity_"+(i+1);
					primitiveAAA.transform.parent = containerC.transform;
					primitiveAAA.transform.position = movementSpline.GetPoint (length);

					positionListTransform.Add(primitiveAAA.transform);
					positionListLastTerrainNormal.Add(Vector3.forward);
					// Ground Y starts at the TOO_FAR_POSITION sentinel so UpdateSpline can tell
					// that no raycast has landed yet.
					positionListLastY.Add(BasicDefines.TOO_FAR_POSITION.y);
					lengthList.Add (length);
					speedList.Add (0);
					speedListMultiplier.Add (0);
					updateTimerList.Add (0);
					rayCastingTimerList.Add (0);
					// A counter of 1 makes UpdateSpline snap the vehicle's rotation until about a
					// second of its moving updates has passed.
					firstTImeHereCounterList.Add (1);

					positionList.Add (movementSpline.GetPoint(length));
					linkedGenericTrafficVehicleList.Add (null);
				}
			}

			// Forced updates attach pooled vehicles to slots whatever the camera distance and
			// place them before the first physics step.
			for (int z = 0; z < 20; z++)
			{
				UpdateSpline(true);
			}

			return true;
		}

		/// <summary>
		/// Uniform Catmull-Rom: i = 0 returns p1 and i = 1 returns p2, with p0 and p3 shaping the
		/// tangents.
		/// </summary>
		Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float i)
		{
			return 0.5f * ((2.0f * p1) + ((-p0 + p2) * i)
				+ (((2.0f * p0) - (5.0f * p1) + (4.0f * p2) - p3) * (i * i))
				+ ((-p0 + (3.0f * p1) - (3.0f * p2) + p3) * (i * i * i)));
		}

		//Public method, to get a position
		public Vector3 GetRoutePosition(float dist)
		{
			int pointIndex = 0;

			// Takes Length from distances when it is unset, so Create must have filled distances
			// first.
			if (Length == 0f)
			{
				Length = distances[distances.Length - 1];
			}

			// Wraps any distance, negatives included, into 0..Length.
			dist = Mathf.Repeat(dist, Length);

			//FIND CORRECT POINT
			while (distances[pointIndex] < dist)
				pointIndex++;

			// pointIndex is the first entry with distance at least dist, so the segment runs from
			// the previous point to it; e.g. distances 0, 10, 25, 45 and dist 12 give p1n 1, p2n 2
			// and i = 2/15. At dist 0, p1n wraps to the last point and InverseLerp gives 1,
			// returning the first point.
			p1n = ((pointIndex - 1) + numPoints) % numPoints;
			p2n = pointIndex;
			i = Mathf.InverseLerp(distances[p1n], distances[p2n], dist);

			if (smoothRoute)
			{
				// The neighbours before and after the segment, wrapped by numPoints so that
				// pointIndex equal to numPoints maps back to the first point.
				p0n = ((pointIndex - 2) + numPoints) % numPoints;
				p3n = (pointIndex + 1) % numPoints;
				p2n = p2n % numPoints;
				P0 = points[p0n];
				P1 = points[p1n];
				P2 = points[p2n];
				P3 = points[p3n];

				return CatmullRom(P0, P1, P2, P3, i);
			}
			else
			{
				// The straight-line case can read points[numPoints], the wrap-around copy of the
				// first point.
				p1n = ((pointIndex - 1) + numPoints) % numPoints;
				p2n = pointIndex;

				return Vector3.Lerp(points[p1n], points[p2n], i);
			}
		}

		/// <summary>
		/// Places a point every 4 units along each straight segment between consecutive path
		/// points, the last joining the first; the segment start itself is not added, so a 10 unit
		/// segment yields points at 4 and 8, and one shorter than 4 yields none.
		/// </summary>
		List<Vector3> CreateDistanceBasedStepPoints (List<TrafficVehiclePathPoint> actualTrafficVehiclePathPointList)
		{
			List<Vector3> temporalList = new List<Vector3> ();

			//DISTANCE based
			for (int i = 0; i < actualTrafficVehiclePathPointList.Count; i++)
			{
				TrafficVehiclePathPoint currentPoint = actualTrafficVehiclePathPointList [i];
				TrafficVehiclePathPoint nextPoint = actualTrafficVehiclePathPointList [0];

				if (i < actualTrafficVehiclePathPointList.Count - 1)
				{
					nextPoint = actualTrafficVehiclePathPointList [i + 1];
				}

				float actualDistance = Vector3.Distance (currentPoint.transform.position, nextPoint.transform.position);
				float distance = 4;
				int divisionNumber = (int)(actualDistance / distance);
				Vector3 direction = (nextPoint.transform.position - currentPoint.transform.position).normalized;
				float actualDistanceB = 0;

				for (int j = 0; j < divisionNumber; j++)
				{
					actualDistanceB += distance;
					temporalList.Add (currentPoint.transform.position + (direction * actualDistanceB));
				}
			}

			//Create the debug points
			if (linkedPath.showDebugStepPoints)
			{
				// Replaces earlier debug markers with one blue cylinder per generated point.
				for (int i = 0; i < stepPointsList.Count; i++)
				{
					Destroy (stepPointsList[i]);
				}

				stepPointsList.Clear();

				GameObject container = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists ("_DISTANCE_STEP_POINTS");
				GameObject containerB = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists (name + "_StepSpline");
				containerB.transform.parent = container.transform;

				for (int i = 0; i < temporalList.Count; i++)
				{
					GameObject primitiveAAA = GameObject.CreatePrimitive (PrimitiveType.Cylinder);
					Destroy (primitiveAAA.GetComponent<Collider> ());
					primitiveAAA.GetComponent<Renderer> ().material.color = Color.blue;
					primitiveAAA.name = "StepPoint_" + i;
					primitiveAAA.transform.parent = containerB.transform;
					primitiveAAA.transform.position = temporalList [i];
					stepPointsList.Add (primitiveAAA);
				}
			}

			return temporalList;
		}

		public void FixedUpdate()
		{
			// Runs once per physics step; besides this, Create's forced calls are the only ones
			// that move vehicles.
			UpdateSpline ();
		}

		void UpdateSpline (bool force = false)
		{
			if (!TrafficVehicleHandler.Singleton)
			{
				return;
			}

			Camera actualCamera = Camera.main;

			// When forced, the camera is not checked and each slot's distance stays 0, so every
			// slot counts as in range.
			if (!force)
			{
				//If its not forced, we get the camera
				if (WeAreTheMainCamera.RealCamera)
				{
					actualCamera = WeAreTheMainCamera.RealCamera;
				}

				if (!actualCamera)
				{
					return;
				}
			}

			for (int i = 0; i < positionList.Count; i++)
			{
				float actualDistance = 0;

				//We only check distance if neccessary
				if (!force)
				{
					actualDistance = Vector3.Distance (actualCamera.transform.position, positionList [i]);
				}

				if (actualDistance < TrafficVehicleHandler.Singleton.WorkingDistance)
				{
					// An in-range slot takes a vehicle from the path's pool; if none is free, the
					// slot stays empty and is retried next step.
					if (!linkedGenericTrafficVehicleList [i])
					{
						GenericTrafficVehicle actualPref = linkedPath.GetFreeGenericTrafficVehiclePool (force);

						if (actualPref)
						{
							actualPref.gameObject.SetActive(true);
							actualPref.canBeEnabled = true;
							actualPref .linkedTrafficVehiclePath = linkedPath;
							linkedGenericTrafficVehicleList [i] = actualPref;
						}
					}
				}
				else
				{
					// Out-of-range vehicles are deactivated and released unless flagged
					// outofPathVehicle, in which case they keep the slot.
					if (linkedGenericTrafficVehicleList [i] && !linkedGenericTrafficVehicleList [i].outofPathVehicle)
					{
						linkedGenericTrafficVehicleList [i].gameObject.SetActive (false);
						linkedGenericTrafficVehicleList [i].canBeEnabled = false;
						linkedGenericTrafficVehicleList [i] = null;
					}
				}

				if (linkedGenericTrafficVehicleList [i])
				{
					// Movement runs when the vehicle allows spline movement, or always during
					// forced updates.
					if (linkedGenericTrafficVehicleList [i].GetSplineMovementAllowed () || force)
					{
						//The traffic vehicle will be controlled by the path spline
						if (linkedGenericTrafficVehicleList [i].CanBeMovedBySpline)
						{
							//No things around this vehicle to be affected, you can use the path acceleration
							speedListMultiplier [i] += linkedGenericTrafficVehicleList [i].impostorAceleration * Time.fixedDeltaTime;
						}
						else
						{
							//There are som things in the way, you should break
							float auxiliarDistanceToDetectedThing = 999999;

							if (linkedGenericTrafficVehicleList [i].lastDetectedThing)
							{
								auxiliarDistanceToDetectedThing = Vector3.Distance (linkedGenericTrafficVehicleList [i].transform.position, linkedGenericTrafficVehicleList [i].lastDetectedThing.position);
							}

							// Closer than this to the last detected object, the factor drops by
							// 10000 per second; e.g. at a 0.02 s step that is 200, so after the
							// clamp it reaches 0 in one step.
							float callamezMaxDistanceFirstBreakCar = linkedGenericTrafficVehicleList [i].maxDistanceBeforeEnableSuperBrake; 

							//Override the distance for stoping this way
							if (TrafficVehicleHandler.Singleton.useGlobalSuperBrake)
							{
								callamezMaxDistanceFirstBreakCar = TrafficVehicleHandler.Singleton.globalMaxDistanceBeforeEnableSuperBrake; 
							}

							//If you are very close, we stop no matter what
							if (auxiliarDistanceToDetectedThing < callamezMaxDistanceFirstBreakCar)
							{
								speedListMultiplier [i] -= 10000 * Time.fixedDeltaTime;
							}
							else
							{
								speedListMultiplier [i] -= linkedGenericTrafficVehicleList [i].impostorDeceleration * Time.fixedDeltaTime;
							}
						}

						//Traffic vehicles can't go backwards
						speedListMultiplier [i] = Mathf.Clamp (speedListMultiplier [i], 0, 1);

						//This method instead of InfMotionAlgorithn it requires a very high speed since we are supposed to route very long distances
						speedList [i] = 50 * splineExtraSpeed * linkedGenericTrafficVehicleList [i].impostorMaxSpeed * speedListMultiplier[i] * linkedPath.CarsSpeedMultiplier * TrafficVehicleHandler.Singleton.GlobalCarsSpeedMultiplier;

						// The speed above gives, with splineExtraSpeed 0.025, impostorMaxSpeed 20
						// and all multipliers 1, 50*0.025*20 = 25 units of spline length per
						// second.
						linkedGenericTrafficVehicleList [i].actualImpostorSpeed = speedList [i];	
						linkedGenericTrafficVehicleList [i].actualImpostorAcceleration = speedListMultiplier [i];	
						lengthList [i] += speedList [i] * Time.fixedDeltaTime;

						// Wraps by one loop length for closed and open paths alike; a step longer
						// than a whole loop would leave the distance above TotalLength.
						if (lengthList [i] >= movementSpline.TotalLength)
						{
							lengthList [i] = lengthList [i] - movementSpline.TotalLength;
						}

						positionList [i] = movementSpline.GetPoint (lengthList [i]);

						// The heading runs from the marker's previous position to the new one;
						// when the slot has not moved, the zero vector keeps the old heading.
						Vector3 forwardToLook = (positionList [i] - positionListTransform [i].transform.position).normalized;

						positionListTransform [i].transform.position = positionList [i];

						if (forwardToLook != Vector3.zero)
						{
							positionListTransform [i].transform.forward = forwardToLook;
							linkedGenericTrafficVehicleList [i].moveDirection = forwardToLook;
						}

						// The marker moves every step, but the vehicle is placed only when its
						// update timer runs out.
						if (updateTimerList[i] <= 0 || force)
						{
							updateTimerList[i] = TrafficVehicleHandler.Singleton.timeRangeBetweenUpdates.x;

							// Distant vehicles wait the longer y interval; e.g. at 50 percent of a
							// working distance of 200, vehicles more than 100 from the camera.
							if (actualDistance > (TrafficVehicleHandler.Singleton.workingDistancePercetangeToApplyRange / 100) * linkedGenericTrafficVehicleList [i].GetWorkingDistance ())
							{
								updateTimerList [i] = TrafficVehicleHandler.Singleton.timeRangeBetweenUpdates.y;
							}

							Vector3 actualPos = positionListTransform [i].transform.position;

							if (TrafficVehicleHandler.Singleton.setToTerrainPosition || TrafficVehicleHandler.Singleton.setToTerrainNormals)
							{
								//Raycast from top, don't need terrains
								if (rayCastingTimerList [i] <= 0 || force)
								{
									rayCastingTimerList [i] = TrafficVehicleHandler.Singleton.timeRangeBetweenRayCasting;

									// Casts straight down from the marker position shifted back
									// along the vehicle's forward by offsetToFaceNormals; the
									// highest eligible hit is kept.
									RaycastHit[] allRaycastHits = Physics.RaycastAll (new Ray (actualPos - (linkedGenericTrafficVehicleList [i].offsetToFaceNormals * linkedGenericTrafficVehicleList [i].transform.forward), Vector3.down));

									//Get which terrain is the closest one to the object
									float closestTerrainDistance = -BasicDefines.TOO_FAR_POSITION.y;
									int closestIndex = -1;
									int indexB = 0;
									foreach (RaycastHit hit in allRaycastHits)
									{
										//This things must influence the positioning on the floating map
										bool canEvaluateThisHit = false;

										// With the road component option only TrafficPathRoad hits
										// count; otherwise any hit counts except parts of a
										// traffic vehicle.
										if (linkedPath.useTrafficRoadComponent)
										{
											if (hit.transform.gameObject.GetComponent<TrafficPathRoad>())
											{
												canEvaluateThisHit = true;
											}
										}
										else
										{
											canEvaluateThisHit = true;

											//Avoid to collide against itself
											if (BasicFunctions.GetParentTrafficGenericVehicle (hit.transform))
											{
												canEvaluateThisHit = false;
											}
										}

										if (canEvaluateThisHit)
										{
											//We get the element which is closer (cuz of car crecions)
											if (hit.point.y > closestTerrainDistance)
											{
												closestTerrainDistance = hit.point.y;
												closestIndex = indexB;
											}
										}

										indexB++;
									}

									//If we collided against something
									if (closestIndex != -1)
									{
										if (TrafficVehicleHandler.Singleton.setToTerrainPosition)
										{
											positionListLastY [i] = allRaycastHits [closestIndex].point.y;
										}

										if (TrafficVehicleHandler.Singleton.setToTerrainNormals)
										{
											positionListLastTerrainNormal [i] = allRaycastHits [closestIndex].normal;
										}
									}		
								}

								//We assign that last Y in case we don't want to ray cast
								if (positionListLastY [i] == BasicDefines.TOO_FAR_POSITION.y)
								{
									// Until a raycast lands, the vehicle sits 1.5 units below the
									// marker, as in the placement used without terrain.
									positionListLastY [i] = actualPos.y - 1.5f;
								}

								actualPos.y = positionListLastY [i];

							}
							else
							{
								actualPos = positionListTransform [i].transform.position - (1.5f * Vector3.up);
							}

							linkedGenericTrafficVehicleList[i].transform.position = actualPos;

							if (TrafficVehicleHandler.Singleton.setToTerrainNormals)
							{
								Quaternion lastcalcualteRot = linkedGenericTrafficVehicleList[i].transform.rotation;

								// Crossing this path object's right axis with the ground normal
								// gives a forward along the slope; the marker's yaw is then
								// applied on top.
								Vector3 cross = Vector3.Cross (base.transform.right, positionListLastTerrainNormal[i]);

								if (cross!=Vector3.zero)
								{
									lastcalcualteRot = Quaternion.LookRotation(cross, positionListLastTerrainNormal[i]);
								}

								lastcalcualteRot *= Quaternion.AngleAxis(positionListTransform[i].transform.rotation.eulerAngles.y, Vector3.up);

								//This way we avoid vehicle to lerp when they are created in the slope
								if (force || firstTImeHereCounterList[i] > 0)
								{
									linkedGenericTrafficVehicleList [i].transform.rotation = lastcalcualteRot;
								}
								else
								{
									// After the snap period the rotation eases toward the target
									// at normalFacingSpeed.
									linkedGenericTrafficVehicleList[i].transform.rotation = Quaternion.Lerp(linkedGenericTrafficVehicleList[i].transform.rotation, lastcalcualteRot, TrafficVehicleHandler.Singleton.normalFacingSpeed * Time.deltaTime);
								}
							}
							else
							{
								linkedGenericTrafficVehicleList[i].transform.rotation = positionListTransform[i].transform.rotation;
							}
						}

						// Timers count down on every moving step, not only when they fire; inside
						// FixedUpdate Time.deltaTime returns the fixed step.
						updateTimerList[i] -= Time.deltaTime;
						rayCastingTimerList[i] -= Time.deltaTime;
						firstTImeHereCounterList[i] -= Time.deltaTime;
					}
				}
			}	
		}
	}
}
