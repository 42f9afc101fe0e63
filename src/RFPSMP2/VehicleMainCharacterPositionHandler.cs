/*
 * Collects a vehicle's exit spots and returns the first free one in index order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.Basics;
using RALNEVAN.OneClickCarCreator;
using RALNEVAN.PACS;

namespace RALNEVAN.RFPSMP2
{
    public class VehicleMainCharacterPositionHandler : MonoBehaviour
    {
        List<VehicleMainCharacterPosition> VehicleMainCharacterPositionList = new List<VehicleMainCharacterPosition>();

        public void AddVehicleMainCharacterPosition(VehicleMainCharacterPosition v)
        {
            VehicleMainCharacterPositionList.Add(v);
            // Re-sorted after every add. OrderBy is stable, so equal indexes keep their
            // registration order.
            VehicleMainCharacterPositionList = VehicleMainCharacterPositionList.OrderBy(x => x.index).ToList();
        }

        public Vector3 GetAvailablePosition()
        {
            // The lowest free index wins.
            for (int i=0;i< VehicleMainCharacterPositionList.Count; i++)
            {
                if (VehicleMainCharacterPositionList[i].Available)
                {
                    return VehicleMainCharacterPositionList[i].transform.position;
                }
            }
            // With no spots, or none free, the result is 4 units to the handler's right, without
            // the upward offset that ManageableVehicle's fallback adds.
            return transform.position + transform.right * 4.0f;
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
