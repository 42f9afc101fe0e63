/*
 * Builds a closed route from the TrafficVehiclePathPoint children of its object and turns a
 * distance along that route into a position. The children are collected and sorted by name. Their
 * positions and running distances are cached, with the first point repeated at the end to close
 * the loop. GetRoutePosition then finds the segment that holds a distance and interpolates along
 * it with Catmull-Rom or with straight lines. The component disables itself on Awake, so its
 * Update does not run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using RALNEVAN.Basics;

namespace RALNEVAN.FTS {
	[ExecuteInEditMode]
	public class PathLineDrawer : MonoBehaviour
	{		
		public float editorVisualisationSubsteps = 100;

		public bool showPointsColorAndSizeSettings = false;
		public bool drawNotSmoothLinesAndArrows = false;
		
		public Color normalPathPointsColor = Color.red;
		public Color normalPathColor = Color.blue;
		public Color normalArrowsColor = Color.red;
		
		public Color specialPathPointsColor = Color.blue;
		public Color specialPathColor = Color.yellow;
		public Color specialArrowsColor = Color.red;

		public Color borderColor = Color.black;

		public float sphereSize = 3.0f;
				
		List<TrafficVehiclePathPoint> TrafficVehiclePathPointList = new List<TrafficVehiclePathPoint>();
				
		int numPoints;
		
		bool smoothRoute = true;
		
		Vector3[] points;
	    
		float[] distances;
		float Length;
		
	    int p0n;
		int p1n;
		int p2n;
		int p3n;
		float i;
	    Vector3 P0;
		Vector3 P1;
		Vector3 P2;
		Vector3 P3;
		
		public void Awake()
		{
			CalculateTrafficVehiclePathPointList();
			CachePositionsAndDistances();
			numPoints = TrafficVehiclePathPointList.Count;
			enabled = false;
		}
		
		void OnDrawGizmos()
		{
			DrawGizmos();	
		}
		
		void OnDrawGizmosSelected()
		{
			DrawGizmos();
		}	
					
		void CalculateTrafficVehiclePathPointList()
		{
			TrafficVehiclePathPointList.Clear();
			
			foreach (Transform pathPoint in transform)
			{
				if (pathPoint.GetComponent<TrafficVehiclePathPoint>())
				{
					TrafficVehiclePathPointList.Add(pathPoint.GetComponent<TrafficVehiclePathPoint>());
				}
				else
				{
					Debug.Log("WARNING: " + pathPoint.name + " is not a TrafficVehiclePathPoint but it's inside a TrafficVehiclePath " + transform.name);
				}
			}
			
			// The order comes from the names, not from the hierarchy, and names are compared as
			// strings, so Point10 sorts before Point2.
			TrafficVehiclePathPointList = TrafficVehiclePathPointList.OrderBy(x => x.name).ToList();
		}

		public void DrawGizmos()
		{
			return;
		}
			
		/// <summary>
		/// Length is taken once from the last running distance and kept, and dist wraps into [0,
		/// Length). Example with distances 0, 10, 25, 40: dist 58 wraps to 18, the scan stops at
		/// point 2, the segment runs from point 1 to point 2, and i is (18-10)/15, about 0.53.
		/// </summary>
		public Vector3 GetRoutePosition(float dist)
		{		
			int point = 0; //Index of the Current Point (Index of the PathPoint)
			
			if(Length == 0) 
			{
				Length = distances[distances.Length - 1];
			}
			dist = Mathf.Repeat(dist, Length);
			while(distances[point] < dist) 
			{
				point ++;
			}
			
			p1n = (point - 1 + numPoints) % numPoints;				
			p2n = point;			
						
			i = Mathf.InverseLerp(distances[p1n], distances[p2n], dist);			
						
			if(smoothRoute) 
			{
				// The points before and after the segment give the spline its tangents; the modulo
				// wraps them across the start of the loop.
				p0n = (point - 2 + numPoints) % numPoints;
				p3n = (point + 1) % numPoints;
				
	            p2n = p2n % numPoints;
	            		
	            P0 = points[p0n];
				P1 = points[p1n];
				P2 = points[p2n];
				P3 = points[p3n];
	            

					
				return CatmullRom(P0, P1, P2 , P3, i);
			}
	        
			p1n = (point - 1 + numPoints) % numPoints;
	        p2n = point;
	        return Vector3.Lerp(points[p1n], points[p2n], i);
			
		}
		
		Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float i)
	    {
	        // Uniform Catmull-Rom: i = 0 gives p1 and i = 1 gives p2, so neighbouring segments
	        // meet exactly at the path points.
	        return 0.5f * (2 * p1 + (-p0 + p2) * i + (2*p0 - 5*p1 + 4*p2 - p3) * i * i + (-p0 + 3*p1 - 3*p2 + p3) * i * i * i);
	    }
		
		void CachePositionsAndDistances()
		{
			// transform.childCount + 1 because we need to connect the last PathPoint with the first PathPoint
			if (TrafficVehiclePathPointList.Count > 0)
			{
				// One extra slot holds the first point again, with the full loop length as its
				// distance; for points A, B, C the distances are 0, AB, AB+BC and AB+BC+CA.
				points = new Vector3[TrafficVehiclePathPointList.Count + 1];
				distances = new float[TrafficVehiclePathPointList.Count + 1];
				
				float accumulateDistance = 0;
				
				for (int i = 0; i < points.Length; ++i)
				{
					TrafficVehiclePathPoint firstPathPoint = TrafficVehiclePathPointList[(i)%TrafficVehiclePathPointList.Count];
					TrafficVehiclePathPoint secondPathPoint = TrafficVehiclePathPointList[(i+1)%TrafficVehiclePathPointList.Count];
					
					if (firstPathPoint != null && secondPathPoint != null)
					{
						Vector3 CurrentCarPathPosition = firstPathPoint.transform.position;
						Vector3 NextCarPathPosition = secondPathPoint.transform.position;
						
						float distancesBetweenActualPointAndNextPoint = (CurrentCarPathPosition - NextCarPathPosition).magnitude;
						
						points[i] = TrafficVehiclePathPointList[(i)%TrafficVehiclePathPointList.Count].transform.position;
						
						distances[i] = accumulateDistance;
						accumulateDistance+= distancesBetweenActualPointAndNextPoint;	
					}
				}
			}			
		}
		
		void Update ()
		{

	    }
	}
}
