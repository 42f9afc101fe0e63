using UnityEngine;

namespace RALNEVAN.Generic
{
    /// <summary>
    /// This class defines some properties that something can have
    /// </summary>
    public class GenericBaseOfAll : MonoBehaviour
    {
        //the next parameter will be useful in some objects if it exists
        [HideInInspector] public bool forceImpostorStoppedIfExists = false;

        //the next parameter will be useful in carrecontrollers to see if they are to be respawned when they are off the path
        [HideInInspector] public bool outofPathVehicle = false;

        //the next parameter will be useful in controller that are able to assign items
        [HideInInspector] public bool makeItRealAllowed = true;
    }
}
