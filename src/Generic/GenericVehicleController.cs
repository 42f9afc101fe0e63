/*
 * Base of every drivable vehicle controller (a CarController is one). ManageableVehicle finds it on
 * its Real child to learn the kind of vehicle, and VehicleHandler hands it to the vehicle camera
 * and sets useSuperEasySettings from its superSpeedCars flag when the player gets in.
 */
using UnityEngine;

namespace RALNEVAN.Generic
{
    public class GenericVehicleController : MonoBehaviour
    {
        public enum cVehicleControllerType
        {
            car,
            motorbike
        }

        public cVehicleControllerType VehicleControllerType = cVehicleControllerType.car;

        public bool useSuperEasySettings = false;
    }
}
