/*
 * Declares an empty component, the base of the points that paths are made of.
 */
using UnityEngine;

namespace RALNEVAN.Generic
{
    public class GenericPathPoint : MonoBehaviour
    {
    }
}
