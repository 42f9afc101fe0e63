/*
 * Base HUD hooks with fixed answers that subclasses can override; Start registers the static
 * Singleton.
 */
using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
    public class InGameHudManager : MonoBehaviour
    {
        public static InGameHudManager Singleton = null;


        /// <summary>
        /// Private and never reassigned here, so MobileControls always reads true.
        /// </summary>
        private bool mobileControls = true;

        public bool MobileControls
        { get { return mobileControls; } }


        private void Start()
        {
            Singleton = this;
        }

        public virtual bool GetStartingIndicatorsOut()
        {
            return true;
        }

        public virtual float GetDirectionalSensitibitySliderValue()
        {
            return 1f;
        }
    }
}
