/*
 * Spins a wheel while its traffic vehicle is allowed to move along the spline, and turns wheels
 * marked forward by the vehicle's moveDirection. Start finds the owning GenericTrafficVehicle
 * through a parent search and disables this component if there is none, so Update never runs
 * without one.
 */
using UnityEngine;

namespace RALNEVAN.FTS
{
    public class CarTrafficVehicleWheelsRotator : MonoBehaviour
    {
        public bool forward;

        private GenericTrafficVehicle actualGenericTrafficVehicle;
        private Quaternion baseLocalRotation;
        private float rotationX;

        // INITIALIZATION _____________________________________________________________________________
        private void Start()
        {
            this.actualGenericTrafficVehicle = BasicFunctions.GetParentTrafficGenericVehicle(this.transform);
            // Each frame the rotation is rebuilt from this starting rotation, so spin and steering
            // never pile up.
            this.baseLocalRotation = this.transform.localRotation;

            if(!this.actualGenericTrafficVehicle)
            {
                this.enabled = false;
            }
        }

        // UPDATE _____________________________________________________________________________
        private void Update()
        {
            if (this.actualGenericTrafficVehicle.CanBeMovedBySpline == true && this.actualGenericTrafficVehicle.GetSplineMovementAllowed() == true)
            {
                // The wheel spins at 900 degrees per second, kept within 0 to 360. At 60 fps each
                // frame adds 15 degrees.
                this.rotationX += 900 * Time.deltaTime;

                if (this.rotationX >= 360)
                {
                    this.rotationX -= 360;
                }

                float rotationY = 0;
                if (this.forward == true)
                {
                    if (this.actualGenericTrafficVehicle.moveDirection != Vector3.zero)
                    {
                        // The y component of moveDirection is used directly as the steering angle
                        // in degrees. A zero vector leaves the wheel straight.
                        rotationY = this.actualGenericTrafficVehicle.moveDirection.y;
                    }
                }

                this.transform.localRotation = this.baseLocalRotation;
                this.transform.Rotate(new Vector3(-this.rotationX, rotationY, 0));
            }
        }
    }
}
