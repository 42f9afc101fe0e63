/*
 * A waypoint that links to its next normal point and to optional special points, and picks one of
 * them at random, weighted by each target's probability. Awake builds the combined candidate list,
 * hides the marker's renderer and makes sure a Rigidbody exists; Start registers the point with
 * the traffic handler. Once the path's Start has set linkedPath, moving the point at runtime makes
 * the path rebuild its spline.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Basics;
using RALNEVAN.Generic;


namespace RALNEVAN.FTS
{
    public class TrafficVehiclePathPoint : GenericPathPoint
    {
        public enum cType
        {
            normal = 0,
            special,
        }

        public int index;
        public cType type;
        public TrafficVehiclePathPoint LinkedNormalPathPoint;
        public TrafficVehiclePathPoint LinkedNormalPathPointReverse; //Used if bidirectional is true and path is open
        public List<TrafficVehiclePathPoint> LinkedSpecialTrafficVehiclePathPointList = new List<TrafficVehiclePathPoint>();
        /// <summary>
        /// The normal link comes first, followed by the non-null specials; the list is built once
        /// in Awake.
        /// </summary>
        private List<TrafficVehiclePathPoint> LinkedTotalTrafficVehiclePathPointList = new List<TrafficVehiclePathPoint>();
        public TrafficVehiclePath linkedPath;
        public int probability = 100;
        /// <summary>
        /// Summed once in Awake, while GetRandomPathPoint re-reads each candidate's current
        /// probability as it walks the list.
        /// </summary>
        int totalProbability = 0;
        private bool isEmpty = true;

        //Exp
        private float timeBeforeAllowChanges = 2.0f;
        Vector3 basePosition = Vector3.zero;
        public bool debug = false;
        public int trafficVehicleNumberPerPoint = 1;
        public GenericTrafficVehicle linkedGenericTrafficVehicle = null;

        //------//
        // AWAKE
        //------//

        #region Awake
        void Awake()
        {
            basePosition = transform.position;

            if (LinkedNormalPathPoint)
            {
                LinkedTotalTrafficVehiclePathPointList.Add(LinkedNormalPathPoint);
            }

            for (int i = 0; i < LinkedSpecialTrafficVehiclePathPointList.Count; i++)
            {
                if (LinkedSpecialTrafficVehiclePathPointList[i])
                {
                    LinkedTotalTrafficVehiclePathPointList.Add(LinkedSpecialTrafficVehiclePathPointList[i]);
                }
            }

            for (int i = 0; i < LinkedTotalTrafficVehiclePathPointList.Count; i++)
            {
                totalProbability += LinkedTotalTrafficVehiclePathPointList[i].probability;
            }

            if (GetComponent<Renderer>())
            {
                GetComponent<Renderer>().enabled = false;
            }

            // A kinematic Rigidbody is added only when none exists, so physics never moves the
            // point.
            if (!GetComponent<Rigidbody>())
            {
                gameObject.AddComponent<Rigidbody>().isKinematic = true;
            }
        }
        #endregion

        void Start()
        {
            // Start runs after every object's Awake in the scene, so the handler has had its Awake
            // before this point registers.
            if (TrafficVehicleHandler.Singleton)
            {
                TrafficVehicleHandler.Singleton.TrafficVehiclePathPointList.Add(this);
            }
            else
            {
                Debug.Log("Warning: There is no TrafficVehicleHandler in the scene!");
            }
        }

        //-------//
        // G E T
        //-------//
        #region Get

        public bool IsEmpty
        {
            set
            {
                isEmpty = value;
            }

            get
            {
                return isEmpty;
            }
        }

        #endregion

        //-------//
        // U P D A T E
        //-------//
        #region Update

        void Update()
        {
            if (debug)
            {
            }

            // Moves are ignored during the first two seconds of updates. After that, any change
            // from the recorded position rebuilds the whole path spline with firstTime false, so a
            // point that moves every frame rebuilds it every frame.
            if (basePosition != transform.position && timeBeforeAllowChanges <= 0)
            {
                basePosition = transform.position;
                linkedPath.CreatePathSpline(false);
            }
            timeBeforeAllowChanges -= Time.deltaTime;
        }
        #endregion

        //-------//
        // G E T
        //-------//
        #region Get

        public TrafficVehiclePathPoint GetRandomPathPoint()
        {
            if (LinkedTotalTrafficVehiclePathPointList.Count > 0)
            {
                // Weighted pick: an integer in [0, totalProbability) selects the first candidate
                // whose running sum exceeds it. Example: a normal link of 100 and one special of
                // 50 give a total of 150; draws 0 to 99 pick the normal link and 100 to 149 pick
                // the special. If no candidate is reached, index 0 is returned.
                int randomValue = Random.Range(0, totalProbability);

                int accumulatedProbability = 0;
                int selectedIndex = 0;

                for (int i = 0; i < LinkedTotalTrafficVehiclePathPointList.Count; i++)
                {
                    accumulatedProbability += LinkedTotalTrafficVehiclePathPointList[i].probability;

                    if (randomValue < accumulatedProbability)
                    {
                        selectedIndex = i;
                        break;
                    }
                }

                return LinkedTotalTrafficVehiclePathPointList[selectedIndex];
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}
