/*
 * Static helpers that start at a transform and walk up its parents. Each returns the first
 * component of one FTS type found on the way, or null if the root is passed without a match. The
 * three methods use the same loop and differ only in the component type.
 */
using UnityEngine;
namespace RALNEVAN.FTS
{
    public class BasicFunctions : MonoBehaviour
    {
        public static GenericTrafficVehicle GetParentTrafficGenericVehicle(Transform t)
        {
            // The start transform is checked first, so a component on t itself wins over one on a
            // parent. A null t returns null straight away.
            for (Transform actualTransform = t; actualTransform != null; actualTransform = actualTransform.parent)
            {
                GenericTrafficVehicle actualGTV = actualTransform.gameObject.GetComponent<GenericTrafficVehicle>();
                if(actualGTV)
                {
                    return actualGTV;
                }
            }

            return null;
        }

        public static TrafficVehiclePathPoint GetParentTrafficVehiclePathPoint(Transform t)
        {
            for (Transform actualTransform = t; actualTransform != null; actualTransform = actualTransform.parent)
            {
                TrafficVehiclePathPoint actualTVPP = actualTransform.gameObject.GetComponent<TrafficVehiclePathPoint>();
                if(actualTVPP)
                {
                    return actualTVPP;
                }
            }

            return null;
        }

        public static TrafficVehiclePath GetParentTrafficVehiclePath(Transform t)
        {
            for (Transform actualTransform = t; actualTransform != null; actualTransform = actualTransform.parent)
            {
                TrafficVehiclePath actualTVP = actualTransform.gameObject.GetComponent<TrafficVehiclePath>();
                if (actualTVP)
                {
                    return actualTVP;
                }
            }

            return null;
        }

    }
}
