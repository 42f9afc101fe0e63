/*
 * CarTrafficVehicle adds this to each impostor part. It turns physical hits on that part into
 * reactions of the owning vehicle, which a parent search finds in Awake.
 */
using UnityEngine;

namespace RALNEVAN.FTS
{
    public class GenericTrafficVehicleImpostorCollisionHandler : MonoBehaviour
    {
        private GenericTrafficVehicle actualGenericTrafficVehicle;

        // INITIALIZATION _____________________________________________________________________________
        private void Awake()
        {
            this.actualGenericTrafficVehicle = BasicFunctions.GetParentTrafficGenericVehicle(this.transform);
        }

        // COLLISION MANAGEMENT _____________________________________________________________________________
        private void OnCollisionEnter(Collision col)
        {
            // A killer object switches the owning vehicle to its real model. A collider whose name
            // the base library reports as the main character is disabled instead.
            if (col.collider.GetComponent<GenericTrafficVehicleKiller>())
            {
                this.actualGenericTrafficVehicle.MakeItReal("GenericTrafficVehicleImpostorCollisionHandler -> OnCollisionEnter");
            }
            else if (RALNEVAN.Basics.BasicFunctions.GetIsMainCharacter(col.collider.name))
            {
                col.collider.enabled = false;
            }
        }
    }
}
