/*
 * In Awake, gives every ComplexTrafficLightsGroup below it the same orange time and equal green
 * and red durations. For example, synchronizationTime 13 makes both phases 13 seconds. The groups
 * pass these on to their lights on their first Update.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.FTS
{
    public class ComplexTrafficLightsZone : MonoBehaviour
    {
        public float timeInOrange = 0;
        public float synchronizationTime = 13;

        private List<ComplexTrafficLightsGroup> TrafficLightsGroupList = new List<ComplexTrafficLightsGroup>();

        private void Awake()
        {
            foreach (ComplexTrafficLightsGroup tlg in this.gameObject.GetComponentsInChildren<ComplexTrafficLightsGroup>())
            {
                tlg.timeInGreen = this.synchronizationTime;
                tlg.timeInRed = this.synchronizationTime;
                tlg.timeInOrange = this.timeInOrange;

                this.TrafficLightsGroupList.Add(tlg);
            }
        }
    }
}
