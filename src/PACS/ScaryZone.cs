/*
 * Sets up a scare zone on awake: adds a GenericObject and calls SetIgnoreRaycastLayer on the
 * zone's object.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using RALNEVAN.FTS;

namespace RALNEVAN.PACS
{
    public class ScaryZone : GenericScaryZone
    {
        public float workingDistance;
        protected override void AwakeExtended()
        {
            GenericObject genericObject = gameObject.AddComponent<GenericObject>();
            // Negative values keep the GenericObject default, while zero is passed on.
            if (workingDistance >= 0)
            {
                genericObject.manualWorkingDistance = workingDistance;
            }
            RALNEVAN.Basics.BasicFunctions.SetIgnoreRaycastLayer(gameObject);
        }

    }
}
