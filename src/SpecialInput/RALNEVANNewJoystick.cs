/*
 * The on-screen joystick. JoystickInput holds where its stick is, each axis from -1 to 1, as the
 * stick (or the host) sets it; Awake makes this joystick the Singleton.
 */
using UnityEngine;

namespace RALNEVAN.SpecialInput
{
	public class RALNEVANNewJoystick : MonoBehaviour
	{
		public static RALNEVANNewJoystick Singleton = null;

		public Vector2 JoystickInput = Vector2.zero;

		void Awake()
		{
			Singleton = this;
		}
	}
}
