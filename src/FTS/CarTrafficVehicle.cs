/*
 * Drives a traffic car that has two child models: a light "Impostor" that follows the spline, and
 * an optional "Real" model whose CarController takes over once MakeItReal succeeds. Awake finds
 * both children, hides Real, switches its controller off, and gives each direct Impostor child a
 * collision handler and a kinematic Rigidbody. While the car overlaps triggers,
 * OnTriggerStayExtended reads path points to pick the next AI target. For other vehicles,
 * obstacles, the player and red lights it refills the inherited stop counter, and touching a
 * driven car switches it to Real. Each OnEnable puts the car back into impostor mode.
 */
using UnityEngine;

namespace RALNEVAN.FTS
{
    public class CarTrafficVehicle : GenericTrafficVehicle
    {
        /// <summary>
        /// Stays null when the car has no Real child. The impostor comparison in
        /// OnTriggerStayExtended then compares against null.
        /// </summary>
        private RALNEVAN.OneClickCarCreator.CarController carController;

        private GameObject Real;
        private GameObject Impostor;
        private Transform ImpostorCarBody;

        /// <summary>
        /// Seconds counted down in UpdateExtended. While this is above zero, OnTriggerStayExtended
        /// still retargets from path points but ignores all other colliders. With the initial 2,
        /// overlaps in the first two seconds of updates do not stop the car.
        /// </summary>
        private float firstDetectionTime = 2;

        // INITIALIZATION _____________________________________________________________________________
        protected override void AwakeExtended()
        {
            // Real is optional, so it is looked up once to test and once to take it. Impostor and
            // its CarBody child are used without a check, so the prefab must contain both.
            if(RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "Real"))
            {
                this.Real = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "Real").gameObject;
            }
            this.Impostor = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "Impostor").gameObject;
            this.ImpostorCarBody = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.Impostor.transform, "CarBody");

            // We need comprovations in case we are not using the Real Car and this car is only the impostor !!!
            if (this.Real)
            {
                // Real starts hidden with its controller off, so the impostor alone represents the
                // car until MakeItReal.
                this.Real.SetActive(false);
                this.carController = this.Real.gameObject.GetComponent<RALNEVAN.OneClickCarCreator.CarController>();
                this.carController.enabled = false;
            }
            
            // Only direct children of Impostor get the handler and a Rigidbody. Making them
            // kinematic keeps physics forces from moving them.
            foreach(Transform t in this.Impostor.transform)
            {
                t.gameObject.AddComponent<GenericTrafficVehicleImpostorCollisionHandler>();

                if (!t.gameObject.GetComponent<Rigidbody>())
                {
                    t.gameObject.AddComponent<Rigidbody>();
                }

                t.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }

            RALNEVAN.Basics.BasicFunctions.SetIgnoreRaycastLayerForAllChildBoxCollidersInside(this.transform);
        }

 
        // GET FUNCTIONS _____________________________________________________________________________
        public bool GetRealActive()
        {
            // A car built with only an impostor reports false instead of touching a missing
            // object.
            if(!this.Real)
            {
                return false;
            }
            return this.Real.gameObject.activeSelf;
        }

        // SET FUNCTIONS _____________________________________________________________________________
        public override void MakeItReal(string zone)
        {
            // There are two outcomes. If a Real model exists and makeItRealAllowed is set, the car
            // swaps to Real and passes its target to the controller. Otherwise the impostor stops
            // following the spline and its CarBody becomes a dynamic body.
            if (this.Real && this.makeItRealAllowed)
            {
                // Active/desactive the model of the vehicle
                this.Real.SetActive(true);
                this.Impostor.SetActive(false);

                if(!this.AITarget)
                {
                    Debug.Log("There is no AITarget, searching...");

                    // With no target, a linear scan picks the nearest normal path point. The
                    // 999999 start lets any closer point win, and the <= test lets a later point
                    // at equal distance replace an earlier one. For example, points at 12, 5 and 5
                    // units give minIndex 2.
                    float minDistance = 999999;
                    int minIndex = -1;
                    for (int i = 0; i < this.linkedTrafficVehiclePath.NormalTrafficVehiclePathPointList.Count; i++)
                    {
                        float tempDistance = Vector3.Distance(this.transform.position, this.linkedTrafficVehiclePath.NormalTrafficVehiclePathPointList[i].transform.position);
                        if (tempDistance <= minDistance)
                        {
                            minDistance = tempDistance;
                            minIndex = i;
                        }
                    }

                    // minIndex stays -1 only when the path has no normal points, and then AITarget
                    // stays null.
                    if (minIndex != -1)
                    {
                        this.AITarget = this.linkedTrafficVehiclePath.NormalTrafficVehiclePathPointList[minIndex].transform;

                        if (this.AITarget)
                        {
                            // The distance is stored once, when the target is set.
                            // GetDistanceToNextTarget gives the live value.
                            this.totalDistanceToNextTarget = Vector3.Distance(this.transform.position, this.AITarget.transform.position);
                        }
                    }
                }

                if (this.AITarget) // We force the movement control of the car !
                {
                    this.Real.GetComponent<RALNEVAN.OneClickCarCreator.CarController>().SetTarget(this.AITarget);
                }
                else
                {
                    Debug.Log("No AITarget found");
                }
            }
            else
            {
                if (this.Real)
                {
                    this.Real.SetActive(false);
                }

                // GetSplineMovementAllowed now returns false until Resurrect clears this flag.
                this.forceImpostorStoppedIfExists = true;
                
                // The impostor root becomes a kinematic trigger, and CarBody becomes a solid,
                // non-kinematic body of mass 4 that collisions can push. The root must have a
                // Rigidbody and a BoxCollider, and CarBody must have a Collider and a Rigidbody.
                this.Impostor.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                this.Impostor.GetComponent<BoxCollider>().isTrigger = true;

                this.ImpostorCarBody.GetComponent<Collider>().isTrigger = false;
                this.ImpostorCarBody.GetComponent<Rigidbody>().isKinematic = false;
                this.ImpostorCarBody.GetComponent<Rigidbody>().mass = 4;
            }
        }

        protected override void OnDisableExtended()
        {
        }

        /// <summary>
        /// Every enable restores impostor mode: Real hidden, impostor kinematic and a trigger,
        /// controller off. The base OnEnable has already set the stop counter to 0.
        /// </summary>
        protected override void OnEnableExtended()
        {
            if (this.Real)
            {
                this.Real.SetActive(false);
            }
            this.Impostor.SetActive(true);

            this.Impostor.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            this.Impostor.GetComponent<BoxCollider>().isTrigger = true;

            if (this.carController)
            {
                this.carController.enabled = false;
            }
        }

        /// <summary>
        /// Spline movement needs an active impostor and no forced stop. A missing impostor means no
        /// movement.
        /// </summary>
        public override bool GetSplineMovementAllowed()
        {
            if (!this.Impostor)
            {
                return false;
            }
            else
            {
                return this.Impostor.gameObject.activeSelf && !this.forceImpostorStoppedIfExists;
            }
        }

        protected override void ResurrectExtended()
        {
            // Do nothing
        }

        // COLLISION_MANAGEMENT _____________________________________________________________________________
        protected override void OnCollisionEnterExtended(Collision col)
        {
        }

        protected override void OnTriggerStayExtended(Collider col)
        {
            // A trigger that carries a path point retargets the car to that point's
            // LinkedNormalPathPoint, even during the start delay. If the point has no link, the
            // current target is sent to the controller again and its distance measured again.
            TrafficVehiclePathPoint tempTrafficVehiclePathPoint = col.GetComponent<TrafficVehiclePathPoint>();
            if(tempTrafficVehiclePathPoint)
            {
                if(tempTrafficVehiclePathPoint.LinkedNormalPathPoint)
                {
                    this.AITarget = tempTrafficVehiclePathPoint.LinkedNormalPathPoint.transform;
                }

                if (this.AITarget)
                {
                    if (this.Real)
                    {
                        this.Real.GetComponent<RALNEVAN.OneClickCarCreator.CarController>().SetTarget(this.AITarget);
                    }
                    this.totalDistanceToNextTarget = Vector3.Distance(this.transform.position, this.AITarget.transform.position);
                }
            }

            if(this.firstDetectionTime > 0)
            {
                return;
            }

            // Only the first matching branch runs, in this order. The self checks keep a car, or
            // its own impostor, from stopping itself.
            if (col.GetComponent<CarTrafficVehicle>() && this.gameObject.Equals(col.gameObject) == false)
            {
                float tempAngle = RALNEVAN.Basics.BasicFunctions.GetAngleBetweenTwoVector(this.transform.forward, col.transform.forward);
                this.lastDetectedThing = col.transform;
                // Another car or impostor stops this one only under the angle rule in
                // SetCannotBeMovedBySplineCounterByAngle.
                this.SetCannotBeMovedBySplineCounterByAngle(tempAngle);
            }
            else if (col.GetComponent<GenericTrafficVehicleImpostor>() && col.GetComponent<GenericTrafficVehicleImpostor>().CarController.Equals(this.carController) == false)
            {
                float tempAngle = RALNEVAN.Basics.BasicFunctions.GetAngleBetweenTwoVector(this.transform.forward, col.transform.forward);
                this.lastDetectedThing = col.transform;
                this.SetCannotBeMovedBySplineCounterByAngle(tempAngle);
            }
            else if (col.GetComponent<RALNEVAN.Generic.GenericObstacleBase>())
            {
                this.lastDetectedThing = col.transform;
                // Obstacles and the first-person player always stop the car. OnTriggerStay runs
                // every physics step, so the counter keeps refilling and the stop lasts as long as
                // the overlap, plus timeBeforeContinueInTheSpline.
                this.canotBeMovedBySplineCounter = this.timeBeforeContinueInTheSpline;
            }
            else if (col.GetComponent<RALNEVAN.Characters.FirstPerson.RALNEVANFirstPersonController>())
            {
                this.lastDetectedThing = col.transform;
                this.canotBeMovedBySplineCounter = this.timeBeforeContinueInTheSpline;
            }
            else if (col.GetComponent<RALNEVAN.OneClickCarCreator.CarController>())
            {
                this.lastDetectedThing = col.transform;
                // Touching a driven CarController switches this car to its Real model.
                this.MakeItReal("CarTrafficVehicle -> OnTriggerStayExtended B");
            }
            else if (col.GetComponent<GenericTrafficLight>())
            {
                this.lastDetectedThing = col.transform;
                // A light stops the car only while GetRed is true. For a ComplexTrafficLight that
                // includes the orange period.
                if (col.GetComponent<GenericTrafficLight>().GetRed())
                {
                    this.canotBeMovedBySplineCounter = this.timeBeforeContinueInTheSpline;
                }
            }
            else if (col.GetComponent<NonStopZone>())
            {
                // Non-stop and scary zones are only recorded. They do not touch the stop counter.
                this.lastDetectedThing = col.transform;
            }
            else if (col.GetComponent<ScaryZone>())
            {
                this.lastDetectedThing = col.transform;
            }
            else
            {
                // For colliders on child parts of a car, the parents are searched for a
                // CarController other than this car's own.
                OneClickCarCreator.CarController tempCarController = OneClickCarCreator.BasicFunctions.GetParentCarController(col.transform);
                if (tempCarController && tempCarController.Equals(this.carController) == false)
                {
                    this.lastDetectedThing = col.transform;
                    this.MakeItReal("CarTrafficVehicle -> OnTriggerStayExtended C");
                }
            }
        }

        /// <summary>
        /// Sets the braking rule when two vehicles touch. With vehiclePriorityByAngle on, the car
        /// stops only when the other's forward lies strictly within 45 degrees of its own: an angle
        /// of 30 stops it, but 90, a crossing car, does not. With the option off, any such contact
        /// stops it.
        /// </summary>
        private void SetCannotBeMovedBySplineCounterByAngle(float angle)
        {
            if (RALNEVAN.FTS.TrafficVehicleHandler.Singleton.vehiclePriorityByAngle)
            {
                if (angle < 45 && angle > -45)
                {
                    this.canotBeMovedBySplineCounter = this.timeBeforeContinueInTheSpline;
                }
            }
            else
            {
                this.canotBeMovedBySplineCounter = this.timeBeforeContinueInTheSpline;
            }
        }

        // UPDATE _____________________________________________________________________________
        protected override void UpdateExtended()
        {
            // The value keeps falling below zero. Only the > 0 check in OnTriggerStayExtended
            // reads it.
            this.firstDetectionTime -= Time.deltaTime;
        }

        protected override void ReceiveHitExtended(Vector3 origin, Vector3 direction, float damage, float speed)
        {
            // Do nothing for the moment.
        }
    }
}
