/*
 * Declares an empty component with no fields or methods, usable as a marker.
 */
using UnityEngine;
using RALNEVAN.Characters.FirstPerson;

namespace RALNEVAN.Generic
{
    public class GenericGamePlayAreaDelimiter : MonoBehaviour
    {
    }
}
