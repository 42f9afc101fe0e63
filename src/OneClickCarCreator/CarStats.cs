/*
 * Tracks how long a player car has been going the wrong way, judged by the distance to its current
 * target against a saved distance. A car with an enabled CarAIControl on the same object always
 * keeps the counter at 0.
 */
using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
    public class CarStats : MonoBehaviour
    {
        private CarController carController;
        private float wrongWayCounter;

        public int numWayPointsPassed = -1;
        /// <summary>
        /// Reference distance set through ResetLastDistanceToTargetSaved; the special call saves it
        /// 1 unit shorter.
        /// </summary>
        private float lastDistanceToTargetSaved = 999999;

        

        void Start()
        {
            carController = gameObject.GetComponent<CarController>();
        }

        public void ResetLastDistanceToTargetSaved(bool special)
        {
            if(special)
                lastDistanceToTargetSaved = GetDistanceToNextTarget()-1f;
            else
            lastDistanceToTargetSaved = GetDistanceToNextTarget();
        }


        public bool GetWrongWayMoreThanXSeconds(float x)
        {
            return wrongWayCounter > x;
        }


        private bool GetWrongWay()
        {
            // Wrong way when the car is farther from its target than it was on passing the last waypoint.
            return lastDistanceToTargetSaved < GetDistanceToNextTarget();

        }

        public float GetDistanceToNextTarget()
        {
            // Returns 0 without a controller or target.
            if (carController && carController.GetActualTarget())
            {
                return Vector3.Distance(transform.position, carController.GetActualTarget().position);
            }
            else
                return 0;
        }

        public void Update()
        {
            // Needs a CarAIControl on this object, and runs every frame.
            if (!GetComponent<CarAIControl>().enabled)
            {
                if (GetWrongWay())
                {
                    wrongWayCounter += Time.deltaTime;
                    Mathf.Clamp(wrongWayCounter, 0f, 1000f);
                }
                else
                {
                    wrongWayCounter = 0f;
                }
            }
            else
            {
                wrongWayCounter = 0f;
            }
        }
    }
}
