/*
 * A traffic light that colours its own renderer green, orange or red and shows the truncated state
 * time on a TimeText child. State, timers and the green and red callbacks come from the base
 * light. This class adds an orange phase, which happens while the state time is at or below
 * timeInOrange, and vehicles treat it as red.
 */
using UnityEngine;

namespace RALNEVAN.FTS
{
    public class ComplexTrafficLight : GenericTrafficLight
    {
        // PUBLIC VARIABLES ____________________________________________________________________________________
        public float timeInOrange = 0;

        // PRIVATE VARIABLES ____________________________________________________________________________________
        private Renderer actualRenderer;
        private Transform TimeText; 

        // INITIALIZATION ____________________________________________________________________________________
        protected override void AwakeExtended()
        {
            // Adds a GenericObject, which registers itself with the traffic handler on Start.
            this.gameObject.AddComponent<GenericObject>();

            this.actualRenderer = this.gameObject.GetComponent<Renderer>();

            this.TimeText = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(this.transform, "TimeText");
        }

        // GET FUNCTIONS ____________________________________________________________________________________
        public override bool GetRed()
        {
            // Red state, or any state while actualStateTime is at or below timeInOrange. With
            // timeInOrange 0 that means a time of zero or less.
            return (this.state == TrafficStates.RED || this.actualStateTime <= this.timeInOrange);
        }

        // UPDATE ____________________________________________________________________________________
        protected override void DoOnGreen()
        {
            if (this.actualRenderer)
            {
                Color temporalColor = Color.green;

                // The clamp leaves at least one second below timeInGreen. With timeInGreen 13, a
                // value of 20 becomes 12 and a negative value becomes 0.
                this.timeInOrange = Mathf.Clamp(this.timeInOrange, 0, this.timeInGreen - 1);
                if (this.actualStateTime <= this.timeInOrange)
                {
                    temporalColor = new Color(1.0f, 0.5f, 0.0f);
                }
                temporalColor.a = 0.9f;

                // Reading .material gives this renderer its own material instance, so lights do
                // not recolour each other.
                this.actualRenderer.material.color = temporalColor;
            }
        }

        protected override void DoOnRed()
        {
            if (this.actualRenderer)
            {
                Color temporalColor = Color.red;
                temporalColor.a = 0.9f;

                this.actualRenderer.material.color = temporalColor;
            }
        }

        protected override void UpdateExtended()
        {
            // The cast truncates, so 4.9 shows as "4s". TimeText must exist and carry a TextMesh.
            this.TimeText.GetComponent<TextMesh>().text = ((int)this.actualStateTime).ToString() + "s"; 
        }
    }
}
