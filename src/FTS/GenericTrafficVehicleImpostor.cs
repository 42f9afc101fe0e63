/*
 * Marks an impostor model and links it to its owner. In Awake it takes the CarController from the
 * child named Real under its parent, if there is one, and finds the owning GenericTrafficVehicle
 * through a parent search. CarTrafficVehicle compares this CarController with its own to tell its
 * own impostor from other cars'.
 */
using UnityEngine;

namespace RALNEVAN.FTS
{
    public class GenericTrafficVehicleImpostor : MonoBehaviour
    {
        [HideInInspector]
        public GenericTrafficVehicle parentGenericTrafficVehicle;
        private RALNEVAN.OneClickCarCreator.CarController carController;

        // INITIALIZATION _____________________________________________________________________________
        private void Awake()
        {
            if (RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform.parent, "Real"))
            {
                this.carController = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform.parent, "Real").gameObject.GetComponent<RALNEVAN.OneClickCarCreator.CarController>();
            }

            this.parentGenericTrafficVehicle = BasicFunctions.GetParentTrafficGenericVehicle(this.transform);
        }

        // GET AND SET FUNCTIONS _____________________________________________________________________________
        public RALNEVAN.OneClickCarCreator.CarController CarController
        {
            get
            {
                return this.carController;
            }
        }
    }
}
