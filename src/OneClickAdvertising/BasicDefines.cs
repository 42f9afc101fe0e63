/*
 * Static ad settings: an enable switch and the automatic request period in seconds, where zero or
 * less turns periodic requests off.
 */
using UnityEngine;

namespace RALNEVAN.OneClickAdvertising
{
    public class BasicDefines
    {
        public static string VERSION = "0.0.3.6";
        public static bool ADVERTISING_ENABLED = true;
        public static float TIME_PERIOD_TO_SHOW_ADVERTISING = 180f;    //Three minutes
    }
}
