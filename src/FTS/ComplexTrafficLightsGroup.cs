/*
 * Applies one timing setup to every ComplexTrafficLight under this object. Lights are collected in
 * Awake. On the first Update, once every Awake has run, the group copies inversed and the three
 * durations to each light and calls SetInitialState.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.FTS
{
    public class ComplexTrafficLightsGroup : MonoBehaviour
    {
        public bool inversed = false;

        [HideInInspector]
        public float timeInOrange = 0;
        [HideInInspector]
        public float timeInGreen = 13;
        [HideInInspector]
        public float timeInRed = 13;

        private bool firstTime = true;
        private List<ComplexTrafficLight> ComplexTrafficLightList = new List<ComplexTrafficLight>();

        private void Awake()
        {
            foreach (ComplexTrafficLight tl in this.gameObject.GetComponentsInChildren<ComplexTrafficLight>())
            {
                this.ComplexTrafficLightList.Add(tl);
            }
        }

        private void Update()
        {
            // This waits for the first frame so values written by a ComplexTrafficLightsZone in
            // its Awake are already set, whatever order the Awakes run in.
            if (this.firstTime)
            {
                this.firstTime = false;

                for (int i = 0; i < this.ComplexTrafficLightList.Count; i++)
                {
                    this.ComplexTrafficLightList[i].inversed = this.inversed;
                    this.ComplexTrafficLightList[i].timeInOrange = this.timeInOrange;
                    this.ComplexTrafficLightList[i].timeInGreen = this.timeInGreen;
                    this.ComplexTrafficLightList[i].timeInRed = this.timeInRed;
                    this.ComplexTrafficLightList[i].SetInitialState();
                }
            }
        }
    }
}
