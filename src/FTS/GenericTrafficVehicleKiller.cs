/*
 * Tags objects that hit traffic vehicles. Vehicles read damage on collision.
 */
using UnityEngine;

namespace RALNEVAN.FTS
{
    public class GenericTrafficVehicleKiller : MonoBehaviour
    {
        public float damage = 100;

        private void OnCollisionEnter(Collision col)
        {

        }
    }
}
