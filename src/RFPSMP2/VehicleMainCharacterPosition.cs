/*
 * Marks one exit spot on a vehicle and tracks whether it is free. On awake, the marker hides its
 * renderer and registers with the VehicleMainCharacterPositionHandler on its parent vehicle
 * controller. If either is missing, it deactivates itself. Its trigger then turns Available off
 * when a foreign collider enters and on when one leaves, and the handler reads this when choosing
 * where to put the player.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.Basics;
using RALNEVAN.OneClickCarCreator;
using RALNEVAN.PACS;

namespace RALNEVAN.RFPSMP2
{
    public class VehicleMainCharacterPosition : MonoBehaviour
    {
        /// <summary>
        /// The handler sorts spots ascending by this value and offers the lowest free one first.
        /// </summary>
        public int index; //bigger is the last

        GenericVehicleController parentGenericVehicleController;
        VehicleMainCharacterPositionHandler parentVehicleMainCharacterPositionHandler;
        /// <summary>
        /// Starts free until some collider enters.
        /// </summary>
        bool available = true;

        private void Awake()
        {
            if (gameObject.GetComponent<Renderer>())
            {
                gameObject.GetComponent<Renderer>().enabled = false;
            }
            parentGenericVehicleController = RALNEVAN.Basics.BasicFunctions.GetParentGenericVehicleController(transform);
            if (parentGenericVehicleController)
            {
                parentVehicleMainCharacterPositionHandler = parentGenericVehicleController.GetComponent<VehicleMainCharacterPositionHandler>();
                if (parentVehicleMainCharacterPositionHandler)
                {
                    parentVehicleMainCharacterPositionHandler.AddVehicleMainCharacterPosition(this);
                }
                else
                {
                    // A spot without a handler is switched off and never offered.
                    gameObject.SetActive(false);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public bool Available
        {
            get
            {
                return available;
            }
        }

        /// <summary>
        /// Bullets, missiles, grenades, the player, the play-area delimiter and parts of this
        /// spot's own vehicle never block the spot.
        /// </summary>
        private void OnTriggerEnter(Collider col)
        {
            if (col.gameObject.GetComponent<GamePlayAreaDelimiter>())
            {
                return; //ignore
            }
            if (col.gameObject.GetComponent<MainCharacter>())
            {
                return; //ignore
            }
            if (col.gameObject.GetComponent<GenericPhyBullet>())
            {
                return; //ignore
            }
            if (col.gameObject.GetComponent<GenericPhyMisil>())
            {
                return; //ignore
            }
            if (col.gameObject.GetComponent<GenericPhyGrenade>())
            {
                return; //ignore
            }
            // Checked by the object's name, for colliders that carry no MainCharacter component.
            if (RALNEVAN.Basics.BasicFunctions.GetIsMainCharacter(col.gameObject.name))
            {
                return; //ignore
            }
            GenericVehicleController gvc = RALNEVAN.Basics.BasicFunctions.GetParentGenericVehicleController(col.transform);
            // Colliders under the same vehicle controller as this spot are ignored. A collider
            // with no controller parent, or under another vehicle's controller, counts.
            if (gvc && parentGenericVehicleController && gvc.gameObject.Equals(parentGenericVehicleController.gameObject))
            {
                //ignore
            }
            else
            {
                available = false;
            }
        }

        private void OnTriggerExit(Collider col)
        {
            // Uses the same filter as entry, so only colliders that could block the spot free it
            // again.
            if (col.gameObject.GetComponent<GamePlayAreaDelimiter>())
            {
                return; //ignore
            }
            if (col.gameObject.GetComponent<MainCharacter>())
            {
                return; //ignore
            }
            if (col.gameObject.GetComponent<GenericPhyBullet>())
            {
                return; //ignore
            }
            if (col.gameObject.GetComponent<GenericPhyMisil>())
            {
                return; //ignore
            }
            if (col.gameObject.GetComponent<GenericPhyGrenade>())
            {
                return; //ignore
            }
            if (RALNEVAN.Basics.BasicFunctions.GetIsMainCharacter(col.gameObject.name))
            {
                return; //ignore
            }
            GenericVehicleController gvc = RALNEVAN.Basics.BasicFunctions.GetParentGenericVehicleController(col.transform);
            if (gvc && parentGenericVehicleController && gvc.gameObject.Equals(parentGenericVehicleController.gameObject))
            {
                //ignore
            }
            else
            {
                // The flag is a single boolean, so the latest enter or exit decides it. With two
                // blockers inside, one leaving frees the spot.
                available = true;
            }
        }

    }
}
