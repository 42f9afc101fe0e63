using UnityEngine;
namespace RALNEVAN.FTS
{
    public class BasicFunctions : MonoBehaviour
    {
        public static GenericTrafficVehicle GetParentTrafficGenericVehicle(Transform t)
        {
            for (Transform t2 = t; t2 != null; t2 = t2.parent)
            {
                GenericTrafficVehicle actualGTV = t2.gameObject.GetComponent<GenericTrafficVehicle>();
                if(actualGTV)
                {
                    return actualGTV;
                }
            }

            return null;
        }

        public static TrafficVehiclePathPoint GetParentTrafficVehiclePathPoint(Transform t)
        {
            for (Transform t2 = t; t2 != null; t2 = t2.parent)
            {
                TrafficVehiclePathPoint actualTVPP = t2.gameObject.GetComponent<TrafficVehiclePathPoint>();
                if(actualTVPP)
                {
                    return actualTVPP;
                }
            }

            return null;
        }

        public static TrafficVehiclePath GetParentTrafficVehiclePath(Transform t)
        {
            for (Transform t2 = t; t2 != null; t2 = t2.parent)
            {
                TrafficVehiclePath actualTVP = t2.gameObject.GetComponent<TrafficVehiclePath>();
                if (actualTVP)
                {
                    return actualTVP;
                }
            }

            return null;
        }

    }
}
