/*
 * The game's single entry for named buttons and axes. Each call reads UnityEngine.Input, so the
 * buttons and axes the host sets (keyboard, pads, on-screen buttons) all arrive here.
 */
using UnityEngine;

namespace RALNEVAN.SpecialInput
{
	public static class RALNEVANCrossPlatformInputManager
	{
		public static bool GetButton(string name)
		{
			return Input.GetButton(name);
		}

		public static bool GetButtonDown(string name)
		{
			return Input.GetButtonDown(name);
		}

		public static bool GetButtonUp(string name)
		{
			return Input.GetButtonUp(name);
		}

		public static float GetAxis(string name)
		{
			return Input.GetAxis(name);
		}

		/// <summary>
		/// Input throws an ArgumentException for a button the input settings do not define.
		/// </summary>
		public static bool ButtonExists(string name)
		{
			try
			{
				Input.GetButton(name);
				return true;
			}
			catch (System.ArgumentException)
			{
				return false;
			}
		}
	}
}
