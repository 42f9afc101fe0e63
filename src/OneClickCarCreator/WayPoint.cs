/*
 * A track point that hands itself to an enabled car's ChangeWayPoint when that car touches it. It
 * also keeps the unit direction to the next point and shows its mesh only when it is a visible
 * checkpoint.
 */
using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
    public class WayPoint : MonoBehaviour
    {
        public bool isACheckPoint;
        public bool hideAnyway;
        public bool showAnyway;

        private WayPoint nextWayPoint;

        /// <summary>
        /// Sort key that CarManager uses to order the loop; -1 unless assigned.
        /// </summary>
        public int index = -1;

        Vector3 realDirection = Vector3.zero;
      
        public void NewObjectDetected(GameObject obj)
        {
            CarController car = obj.GetComponent<CarController>();

            if(car && car.enabled)
            {
                NewControlledCarDetected(car);
            }

        }


        public void SetNextWayPoint(WayPoint wp)
        {
            nextWayPoint = wp;

            if (nextWayPoint)
            {
                // Stays zero if the next point is null.
                realDirection = (nextWayPoint.transform.position - transform.position).normalized;
            }
           
        }


        public Vector3 GetRealDirection()
        {
            return realDirection;
        }

        private void NewControlledCarDetected(CarController car)
        {
            car.ChangeWayPoint(this);
        }





        //Render
        void Update()
        {
            // Shown when it is a checkpoint that is not hidden, or when showAnyway forces it.
            GetComponent<MeshRenderer>().enabled = (isACheckPoint&&!hideAnyway) || showAnyway;
        }
    }
}
