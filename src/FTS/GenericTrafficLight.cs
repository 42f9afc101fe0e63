/*
 * Adds nothing to the base light. FTS code looks up traffic lights by this type.
 */
using UnityEngine;

namespace RALNEVAN.FTS
{
    public class GenericTrafficLight : RALNEVAN.Generic.GenericTrafficLightBase
    {
    }
}
