/*
 * Holds a single public isActive flag, true by default, and has no behaviour.
 */
using UnityEngine;

namespace RALNEVAN.Generic
{
    public class GenericIndicator : MonoBehaviour
    {

        public bool isActive = true;
    }
}
