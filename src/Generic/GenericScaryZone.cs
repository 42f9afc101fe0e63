/*
 * Base of the zones that scare the pedestrians inside them. Awake only hands over to
 * AwakeExtended, where subclasses set the zone up.
 */
using UnityEngine;

namespace RALNEVAN.Generic
{
    public class GenericScaryZone : MonoBehaviour
    {
        void Awake()
        {
            AwakeExtended();
        }

        protected virtual void AwakeExtended()
        {
        }
    }
}
