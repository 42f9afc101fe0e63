/*
 * Holds a static version string for this namespace.
 */
namespace RALNEVAN.SMS
{
	public class BasicDefines
	{
		public static string VERSION = "1.0.5.3";
	}
}
