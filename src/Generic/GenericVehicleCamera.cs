/*
 * Chase camera of a vehicle: every LateUpdate it moves toward a point behind and above its
 * vehicleController's object and looks at that object. NormalUpdate eases by deltaTime x
 * followSpeed, so a large deltaTime (VehicleHandler passes 9999) snaps it into place at once.
 * Without a vehicleController it stays where it is.
 */
using UnityEngine;

namespace RALNEVAN.Generic
{
    public class GenericVehicleCamera : MonoBehaviour
    {
        public GenericVehicleController vehicleController;

        float distance = 6f;
        float height = 2.5f;
        float lookHeight = 1f;
        float followSpeed = 5f;

        void LateUpdate()
        {
            NormalUpdate(Time.deltaTime);
        }

        public void NormalUpdate(float deltaTime)
        {
            if (!vehicleController)
            {
                return;
            }

            Transform vehicle = vehicleController.transform;

            Vector3 wantedPosition = vehicle.position - distance * vehicle.forward + height * Vector3.up;

            // 0 keeps the camera still and 1 or more puts it exactly at the wanted pose.
            float factor = Mathf.Clamp01(deltaTime * followSpeed);

            transform.position = Vector3.Lerp(transform.position, wantedPosition, factor);

            Quaternion wantedRotation = Quaternion.LookRotation(vehicle.position + lookHeight * Vector3.up - transform.position);

            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, factor);
        }
    }
}
