/*
 * Holds a public static version string that any code can read or overwrite.
 */
namespace RALNEVAN.PACS_FTS{
	public class BasicDefines {

		public static string VERSION = "1.1.5.2";
	}
}
