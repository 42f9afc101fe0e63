/*
 * Builds the track loop at scene start. All WayPoint objects are gathered and sorted by index;
 * when accurate waypoints are on, they are replaced by five times as many copies spaced evenly
 * along a spline through them. Each waypoint is then linked to the next, with the last closing
 * back to the first. The static Singleton gives cars the list and their current target by index,
 * and subclasses load level data through Load, which runs after the loop is built.
 */
using UnityEngine;
using RALNEVAN.Basics;
using RALNEVAN.SpecialInput;
using System.Collections.Generic;
using System.Linq;
using RALNEVAN.Generic;

namespace RALNEVAN.OneClickCarCreator
{
    public class CarManager : MonoBehaviour 
    {
        public static CarManager Singleton = null;

        public bool automaticAcceleration;

        public bool createAccurarateWaypoints = true;

        public float inputDirectionalSensitivity = 1f;

        protected List<WayPoint> wayPointList = new List<WayPoint>();

        private void Start()
        {
            Singleton = this;

            List<WayPoint> wayPointListTMP = new List<WayPoint>();


            List<UnityEngine.Object> wayList = FindObjectsOfType(typeof(WayPoint)).ToList();

            for (int i = 0; i < wayList.Count; i++)
            {
                wayPointListTMP.Add(wayList[i] as WayPoint);
            }

            // Sorting by index sets the driving order; LINQ OrderBy keeps the scene-find order for
            // equal indexes.
            wayPointListTMP = wayPointListTMP.OrderBy(x => x.index).ToList();


            BuildFinalWayPoints(wayPointListTMP);

            //Load level settings
            Load();

            int baseWidth = 1024;

            float defaultAspecRatio = 16f/9f;

            // Forces a 1024 x 576 full-screen resolution.
            Screen.SetResolution(baseWidth, (int)(baseWidth / defaultAspecRatio), true);
        }


        //Creamos waypoints mas cercanos entre si para mejorar las colisiones contra los bots y para que detecten mejor la curvatura exacta del coche
        void BuildFinalWayPoints(List<WayPoint> originalWayPointList)
        {
            if (createAccurarateWaypoints && originalWayPointList.Count > 0)
            {
                GenericSplineFunction splineFunction = new GenericSplineFunction();

                for (int i = 0; i < originalWayPointList.Count; i++)
                {
                    originalWayPointList[i].transform.parent = null;
                      
                    // The spline follows list order, and the last point is flagged through the
                    // second argument.
                    splineFunction.AddPoint(originalWayPointList[i].transform.position, i == originalWayPointList.Count - 1);
                }

                splineFunction.Restart();

                Vector3 scale = originalWayPointList[0].transform.localScale;


                //Create new waypoints

                GameObject goContainer = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists("_ACCURATE_WAYPOINTS");

                // Five per original, capped at 1000: 10 originals give 50, and 300 give 1000.
                int waypointCount = 5 * originalWayPointList.Count;

                if (waypointCount > 1000)
                    waypointCount = 1000;


                for (int i = 0; i < waypointCount; i++)
                {
                    // Every copy clones the first original, so it needs a Renderer and a WayPoint;
                    // child colliders that are not triggers are removed, leaving the trigger ones.
                    GameObject goWaypoint = Instantiate(originalWayPointList[0].gameObject);

                    RALNEVAN.Basics.BasicFunctions.DestroyAllChildsCollidersThatNotAreTriggers(goWaypoint.transform);

                    goWaypoint.gameObject.name = "accurateWaypoint_" + i;

                    WayPoint wayP = goWaypoint.GetComponent<WayPoint>();
                    wayP.index = i;
                    // Only the first copy is a checkpoint, so only it is shown by WayPoint.Update
                    // unless its flags say otherwise.
                    wayP.isACheckPoint = i == 0;

                    // Even arc-length step: a 500 unit spline with 50 copies puts one every 10
                    // units, the first at the start.
                    float increaseNum = splineFunction.TotalLength / waypointCount;

                    goWaypoint.transform.localScale = scale;
                    goWaypoint.transform.position = splineFunction.GetPoint(i * increaseNum);
                    goWaypoint.transform.parent = goContainer.transform;

                    Color debugColor = goWaypoint.GetComponent<Renderer>().material.color;
                    debugColor.a = 0.25f;
                    goWaypoint.GetComponent<Renderer>().material.color = debugColor;

                    wayPointList.Add(wayP);
                }



                //Destroy Original waypoints
                for (int i = 0; i < originalWayPointList.Count; i++)
                {
                    // Originals are removed at once, so only the copies remain in this scene.
                    DestroyImmediate(originalWayPointList[i].gameObject);
                }


            }
            else
            {
                // Without the spline, the sorted originals are used as they are.
                wayPointList = originalWayPointList.ToList();
            }


            for (int i = 0; i < wayPointList.Count; i++)
            {
                //shenough para evitar overflow
                if (i == wayPointList.Count - 1)
                {

                    // The last waypoint links back to the first, so the track is a closed loop.
                    wayPointList[i].SetNextWayPoint(wayPointList[0]);

                }
                else
                {
                    wayPointList[i].SetNextWayPoint(wayPointList[i + 1]);
                }

            }

        }

        protected virtual void Load()
        { 
        }

        public List<WayPoint> GetWayPointList()
        {
            return wayPointList;
        }

        public WayPoint GetActualWayPointTargetByCarController(CarController carController)
        {
            // The car's index must lie within the list; it is not checked.
            return wayPointList[carController.GetActualWayPointIndex()];
        }
    }
}
