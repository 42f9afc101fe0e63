/*
 * Adds itself to DayNightHandler's night-light list, turns its linked light on, then hides its own
 * object until night.
 */
using UnityEngine;

namespace RALNEVAN.DayNightHandler
{
    public class NighLight : MonoBehaviour
    {
        public Light linkedLight;

        void Awake()
        {
            DayNightHandler.NighLightList.Add(this);

            if (linkedLight)
            {
                linkedLight.gameObject.SetActive(true);
            }

            gameObject.SetActive(false);
        }
    }
}
