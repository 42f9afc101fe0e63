/*
 * The scene's key bindings for actions; Awake makes this manager the Singleton.
 */
using UnityEngine;

namespace RALNEVAN.SpecialInput
{
	public class KeyActionManager : MonoBehaviour
	{
		public static KeyActionManager Singleton = null;

		public KeyCode boostKey = KeyCode.B;

		void Awake()
		{
			Singleton = this;
		}
	}
}
