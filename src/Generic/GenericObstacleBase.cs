/*
 * Declares an empty component with no fields or methods, usable as a marker for obstacles that
 * stop the traffic.
 */
using UnityEngine;

namespace RALNEVAN.Generic
{
    public class GenericObstacleBase : MonoBehaviour
    {
    }
}
