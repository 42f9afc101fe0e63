/*
 * Holds the plugin version as a public static string.
 */
using UnityEngine;

namespace RALNEVAN.RFPSMP2
{
    public class BasicDefines
    {
        public static string VERSION = "2.1.9.6";
    }
}
