/*
 * Trigger child of a WayPoint: when a collider belonging to a car enters, the owning car's object
 * is passed to the parent WayPoint.
 */
using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
    public class WayPointDetector : RALNEVAN.Generic.GenericCameraCollisionIgnorer
    {
        WayPoint wayPoint;

        // Start is called before the first frame update
        void Start()
        {
            // Needs a parent holding a WayPoint.
            wayPoint = transform.parent.GetComponent<WayPoint>();
        }

        void OnTriggerEnter(Collider col)
        {
            CarController c;

            c = BasicFunctions.GetParentCarController(col.transform);

            if (c)
                wayPoint.NewObjectDetected(c.gameObject);
        }
    }
}
