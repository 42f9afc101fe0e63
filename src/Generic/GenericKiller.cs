/*
 * Forwards every collision to OnCollisionEnterExtended, which does nothing here. Subclasses
 * therefore decide how speed, damage and realKillerTransform are used.
 */
using UnityEngine;

namespace RALNEVAN.Generic
{
    public class GenericKiller : MonoBehaviour
    {
        public Transform realKillerTransform;
        public float speed = 1;
        public float damage = 100;
        public bool applyHitSpeedBasedOnRadious = true;

        void OnCollisionEnter(Collision col)
        {
            OnCollisionEnterExtended(col);
        }

        protected virtual void OnCollisionEnterExtended(Collision col)
        {

        }
    }
}
