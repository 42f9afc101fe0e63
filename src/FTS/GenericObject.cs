/*
 * On Start, adds itself to TrafficVehicleHandler's genericObjectList, or logs a warning if no
 * handler exists. It answers GetWorkingDistance from the handler's settings or its own manual
 * value.
 */
using UnityEngine;

namespace RALNEVAN.FTS
{
    public class GenericObject : RALNEVAN.Generic.GenericObjectBase
    {
        protected override void StartExtended()
        {
            if(TrafficVehicleHandler.Singleton)
            {
                TrafficVehicleHandler.Singleton.genericObjectList.Add(this);
            }
            else
            {
                Debug.Log("Warning: There is no TrafficVehicleHandler in the scene!");
            }
        }

        public override float GetWorkingDistance()
        {
            // A temporary infinite request is used up on first read: it returns 999999 once, then
            // clears itself.
            if(this.temporalInfiniteWorkingDistance)
            {
                this.temporalInfiniteWorkingDistance = false;
                return 999999;
            }

            if (TrafficVehicleHandler.Singleton)
            {
                // The handler's forced distance comes first. Next comes the handler's distance,
                // used when manualWorkingDistance is 0. Otherwise manualWorkingDistance is used,
                // and without a handler it is returned even if it is 0.
                if(TrafficVehicleHandler.Singleton.forceCarsWorkingDistance)
                {
                    return TrafficVehicleHandler.Singleton.carsWorkingDistance;
                }
                else if (this.manualWorkingDistance == 0)
                {
                    return TrafficVehicleHandler.Singleton.carsWorkingDistance;
                }
            }

            return this.manualWorkingDistance;
        }
    }
}
