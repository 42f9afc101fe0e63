/*
 * Holds shared static values: one distant position and two limits of 20.
 */
namespace RALNEVAN.OneClickWeaponCreator
{
	public class BasicDefines
	{
		public static UnityEngine.Vector3 TOO_FAR_POSITION = 99999f * UnityEngine.Vector3.one;
		public static int MAX_SAVED_STAGES = 20;
		public static int MAX_SAVED_WEAPONS = 20;
	}
}
