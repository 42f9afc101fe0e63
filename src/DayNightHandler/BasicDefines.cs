/*
 * Holds the version string for the day-night code as a static field.
 */
using UnityEngine;

namespace RALNEVAN.DayNightHandler
{
	public class BasicDefines
	{
		public static string VERSION = "0.0.3.6";
	}
}
