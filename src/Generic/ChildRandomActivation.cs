/*
 * In Awake, keeps each direct child active only when an integer roll from 0 to 99 is below
 * activationProbability.
 */
using UnityEngine;

namespace RALNEVAN.Generic
{
    public class ChildRandomActivation : MonoBehaviour
    {
        public float activationProbability = 50;
        void Awake()
        {
            foreach (Transform child in transform) child.gameObject.SetActive(Random.Range(0, 100) < activationProbability);
        }
    }
}
