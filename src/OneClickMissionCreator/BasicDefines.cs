/*
 * Holds the version string and the sizes used for the saved item and mission lists.
 */
namespace RALNEVAN.OneClickMissionCreator
{
	public class BasicDefines
	{
		public static string VERSION = "0.0.3.6";
        public static int MAX_ITEMS_TO_SAVE = 40;
        public static int MAX_MISSIONS = 200;
	}
}
