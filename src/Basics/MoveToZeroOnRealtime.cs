/*
 * Moves the object to the origin once in Awake, zeroing the local position when localScale is true
 * and the world position otherwise. It then disables itself.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
    public class MoveToZeroOnRealtime : MonoBehaviour
    {
        public bool localScale = true;
        void Awake()
        {
            if (localScale) transform.localPosition = Vector3.zero;
            else
                transform.position = Vector3.zero;

            enabled = false;
        }
    }
}
