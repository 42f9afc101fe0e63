/*
 * Base of the traffic lights. The light stays green for timeInGreen seconds and red for timeInRed
 * seconds, counting the time left down in actualStateTime, and then swaps. An inversed light
 * starts in red, so it runs opposite to the others of the same timings. Subclasses hook in
 * through AwakeExtended, DoOnGreen, DoOnRed and UpdateExtended; the orange phase is left to them
 * (ComplexTrafficLight shows it in the last seconds of green).
 */
using UnityEngine;

namespace RALNEVAN.Generic
{
    public class GenericTrafficLightBase : MonoBehaviour
    {
        public enum TrafficStates
        {
            GREEN = 0,
            RED
        }

        public bool inversed = false;
        public float timeInGreen = 13;
        public float timeInRed = 13;

        protected TrafficStates state = TrafficStates.GREEN;
        protected float actualStateTime = 0;

        void Awake()
        {
            AwakeExtended();
            SetInitialState();
        }

        public void SetInitialState()
        {
            if (inversed)
            {
                state = TrafficStates.RED;
                actualStateTime = timeInRed;
            }
            else
            {
                state = TrafficStates.GREEN;
                actualStateTime = timeInGreen;
            }
        }

        public virtual bool GetRed()
        {
            return state == TrafficStates.RED;
        }

        void Update()
        {
            actualStateTime -= Time.deltaTime;

            if (actualStateTime <= 0)
            {
                if (state == TrafficStates.GREEN)
                {
                    state = TrafficStates.RED;
                    actualStateTime = timeInRed;
                }
                else
                {
                    state = TrafficStates.GREEN;
                    actualStateTime = timeInGreen;
                }
            }

            if (state == TrafficStates.GREEN)
            {
                DoOnGreen();
            }
            else
            {
                DoOnRed();
            }

            UpdateExtended();
        }

        protected virtual void AwakeExtended()
        {
        }

        protected virtual void UpdateExtended()
        {
        }

        protected virtual void DoOnGreen()
        {
        }

        protected virtual void DoOnRed()
        {
        }
    }
}
