/*
 * Holds shared static values: a version string, a far-away parking position used to hide objects,
 * a (1, 0, 1) vector for dropping Y, and a not-defined marker.
 */
namespace RALNEVAN.Basics
{
	public class BasicDefines
	{
		public static string VERSION = "2.2.3.2";
		public static UnityEngine.Vector3 TOO_FAR_POSITION = 99999f * UnityEngine.Vector3.one;
		public static UnityEngine.Vector3 Y_NULLIFY_VECTOR = new UnityEngine.Vector3(1f, 0f, 1f);
		public static string NOT_DEFINED = "NOT_DEFINED";
	}
}
