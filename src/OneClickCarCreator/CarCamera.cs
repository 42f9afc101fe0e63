/*
 * Car camera that takes all its behavior from GenericVehicleCamera and adds nothing.
 */
using UnityEngine;
using RALNEVAN.Generic;
using RALNEVAN.Basics;

namespace RALNEVAN.OneClickCarCreator
{
    public class CarCamera : GenericVehicleCamera
    {
    }
}
