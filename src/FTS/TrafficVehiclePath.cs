/*
 * Collects the waypoint children of a path object, sorts them into normal and special points and
 * links each one back to this path. Vehicle pools are shared by every path through a static list,
 * one pool per prefab; a path that lists a prefab already pooled is linked to the existing pool
 * instead of getting a new one. Start then attaches a spline component and builds it from the
 * normal points, and points call CreatePathSpline again when they move.
 * GetFreeGenericTrafficVehiclePool shuffles the shared pools and asks each in turn for a free
 * vehicle.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Basics;
using UnityEngine.UI;

namespace RALNEVAN.FTS
{
    public class TrafficVehiclePath : MonoBehaviour
    {
        ///--------
        static int PATH_INDEX = 0;
        [HideInInspector]
        public List<TrafficVehiclePathPoint> NormalTrafficVehiclePathPointList = new List<TrafficVehiclePathPoint>();
        [HideInInspector]
        public List<TrafficVehiclePathPoint> SpecialTrafficVehiclePathPointList = new List<TrafficVehiclePathPoint>();
        public bool seeExperimentalOptions = false;
        ///--------/

        public List<GenericTrafficVehicle> TrafficVehiclePrefabList = new List<GenericTrafficVehicle>();
        /// <summary>
        /// Static, so one list serves every path in the scene; Start appends to it and OnDestroy
        /// drops the pools that no other path is linked to.
        /// </summary>
        static List<GenericTrafficVehiclePool> GenericTrafficVehiclePoolList = new List<GenericTrafficVehiclePool>();
        public int pathVehicledensity = 4;
        public bool useTrafficRoadComponent = false;
        public bool closedPath = true;

        public float CarsSpeedMultiplier = 1;

        ///-------EXPERIMENTAL-------/

        public bool recalculatePathPivotUsingChildPoints = true;
        /// <summary>
        /// Last centroid applied by CalculateCentroid, starting at the BasicDefines sentinel; a
        /// call whose centroid matches it exactly moves nothing.
        /// </summary>
        Vector3 lastCentroid = BasicDefines.TOO_FAR_POSITION;
        public bool useStepSplinePoints = false;
        public int subStepPointsNumber = 40;
        public bool showDebugStepPoints = false;
        public float splinePrecission = 1;
        public bool bidirectional = false;

        ///---------/


        private TrafficPathSpline TrafficPathSpline;


        // Use this for initialization
        void Start()
        {
            PATH_INDEX++;

            //We search all the childs TrafficVehiclePathPoint components ... 
            //  a) Normal ones ... 
            //  b) Special ones ...

            if (TrafficVehiclePrefabList.Count <= 0)
            {
                Debug.Log("WARNING: There are no traffic vehicle prefabs in this path");
            }

            // Only direct children are scanned; a point whose type is neither normal nor special
            // still gets linkedPath set but joins no list.
            foreach (Transform child in transform)
            {
                if (child.GetComponent<TrafficVehiclePathPoint>())
                {
                    if (child.GetComponent<TrafficVehiclePathPoint>().type == TrafficVehiclePathPoint.cType.normal)
                    {
                        NormalTrafficVehiclePathPointList.Add(child.GetComponent<TrafficVehiclePathPoint>());
                    }
                    else if (child.GetComponent<TrafficVehiclePathPoint>().type == TrafficVehiclePathPoint.cType.special)
                    {
                        SpecialTrafficVehiclePathPointList.Add(child.GetComponent<TrafficVehiclePathPoint>());
                    }
                    child.GetComponent<TrafficVehiclePathPoint>().linkedPath = this;
                }
                else
                {
                    Debug.Log("WARNING: " + child.name + " is not a TrafficVehiclePathPoint but it's inside a TrafficVehiclePath " + name);
                }
            }

            //Look for trafficVehiclePrefabs ...
            if (TrafficVehiclePrefabList.Count > 0)
            {
                for (int i = 0; i < TrafficVehiclePrefabList.Count; i++)
                {
                    if (TrafficVehiclePrefabList[i])
                    {
                        bool found = false;

                        // Pools are matched by their base prefab. Example: path A lists prefabs X
                        // and Y and path B lists Y; after both Start calls the list holds two
                        // pools, and Y's pool is linked to both A and B.
                        for (int j = 0; j < GenericTrafficVehiclePoolList.Count; j++)
                        {
                            if (GenericTrafficVehiclePoolList[j].basePrefab.Equals(TrafficVehiclePrefabList[i]))
                            {
                                found = true;
                                GenericTrafficVehiclePoolList[j].AddLinkedTrafficVehiclePath(this);

                                break;
                            }
                        }

                        if (!found)
                        {
                            GenericTrafficVehiclePool GenericTrafficVehiclePool = new GenericTrafficVehiclePool(TrafficVehiclePrefabList[i]);
                            GenericTrafficVehiclePool.AddLinkedTrafficVehiclePath(this);
                            GenericTrafficVehiclePoolList.Add(GenericTrafficVehiclePool);
                        }
                    }
                }
            }
            else
            {
                Debug.Log("WARNING: There are no traffic vehicle prefab list for this TrafficVehiclePath " + name);
            }

            TrafficPathSpline = gameObject.AddComponent<TrafficPathSpline>();
            CreatePathSpline(true);
        }

        public void CreatePathSpline(bool firstTime)
        {
            // Only the normal points and the density reach the spline, so special points take no
            // part in it. Create's return value is ignored, and nothing happens while the spline
            // component is absent.
            if (TrafficPathSpline && TrafficPathSpline.Create(firstTime, this, pathVehicledensity, NormalTrafficVehiclePathPointList, "TrafficVehiclePath -> start"))
            {

            }
        }

        //-------//
        // S
        //-------//
        #region Start
        public void CalculateCentroid()
        {
            // Only children carrying a TrafficVehiclePathPoint count toward the centroid and are
            // detached; any other child stays parented and moves with the path object.
            List<Transform> trafficVehiclePathPointTransformList = new List<Transform>();

            foreach (Transform child in transform)
            {
                if (child.GetComponent<TrafficVehiclePathPoint>())
                {
                    trafficVehiclePathPointTransformList.Add(child);
                }
            }

            Vector3 centroid = RALNEVAN.Basics.BasicFunctions.GetCentroid(trafficVehiclePathPointTransformList);
            if (!centroid.Equals(lastCentroid))
            {
                lastCentroid = centroid;
                for (int i = 0; i < trafficVehiclePathPointTransformList.Count; i++)
                {
                    // Assigning Transform.parent keeps world positions, so detaching first lets
                    // the pivot move without dragging the points, and reattaching leaves every
                    // point where it was in the world while the pivot sits at their centroid.
                    trafficVehiclePathPointTransformList[i].parent = null;
                }

                transform.position = centroid;
                for (int i = 0; i < trafficVehiclePathPointTransformList.Count; i++)
                {
                    trafficVehiclePathPointTransformList[i].parent = transform;
                }
            }
        }
        #endregion

        void OnDestroy()
        {
            // Both fields are static: destroying any one path resets the index for all paths,
            // while the pools stay for the paths still linked to them.
            PATH_INDEX = 0;
            GenericTrafficVehiclePoolList.RemoveAll(pool => pool.RemoveLinkedTrafficVehiclePath(this));
        }

        /// <summary>
        /// In-place Fisher-Yates shuffle that returns the same list object; each step swaps slot i
        /// with a random slot r in [i, n-1]. Example: n = 3, i = 0 and NextDouble 0.7 give r = 0 +
        /// (int)(0.7 * 3) = 2, so slots 0 and 2 swap.
        /// </summary>
        public static List<GenericTrafficVehiclePool> ShuffleGenericTrafficVehiclePoolList(List<GenericTrafficVehiclePool> aList)
        {
            System.Random _random = new System.Random();

            GenericTrafficVehiclePool swappedPool;

            int n = aList.Count;
            for (int i = 0; i < n; i++)
            {
                // NextDouble returns a random number between 0 and 1.
                // ... It is equivalent to Math.random() in Java.
                int r = i + (int)(_random.NextDouble() * (n - i));
                swappedPool = aList[r];
                aList[r] = aList[i];
                aList[i] = swappedPool;
            }

            return aList;
        }

        //-------//
        // G E T
        //-------//
        #region Get

        public GenericTrafficVehicle GetFreeGenericTrafficVehiclePool(bool showDebug)
        {
            // The shared static list itself is reordered, so pool order changes for every path on
            // each call. The result is the first vehicle any pool returns for this path, or null
            // when none does or the list is empty.
            GenericTrafficVehiclePoolList = ShuffleGenericTrafficVehiclePoolList(GenericTrafficVehiclePoolList);
            for (int trafficVehiclePoolListIndex = 0; trafficVehiclePoolListIndex < GenericTrafficVehiclePoolList.Count; trafficVehiclePoolListIndex++)
            {
                GenericTrafficVehicle result = GenericTrafficVehiclePoolList[trafficVehiclePoolListIndex].GetFreeGenericTrafficVehiclePool(this, showDebug);
                if (result)
                {
                    return result;
                }
            }

            return null;
        }
        #endregion

        // Update is called once per frame

        //-------//
        // U P D A T E
        //-------//
        #region Update
        void Update()
        {

        }
        #endregion
    }
}
