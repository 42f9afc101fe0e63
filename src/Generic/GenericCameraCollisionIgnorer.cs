/*
 * Declares an empty component with no fields or methods, usable as a marker.
 */
using UnityEngine;

namespace RALNEVAN.Generic
{
    public class GenericCameraCollisionIgnorer : MonoBehaviour
    {
    }
}
