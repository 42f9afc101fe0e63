/*
 * Each frame, when a scene connector exists and the PlayTheGameButton input is pressed, asks the
 * connector to go to level index 2.
 */
using UnityEngine;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.SpecialInput;

namespace RALNEVAN.SandboxMegaSystem
{
	public class SimpleMenuHandler : MonoBehaviour
	{
		void Update ()
		{
			if (SceneConnector.Singleton) {
				if (RALNEVANCrossPlatformInputManager.GetButtonDown ("PlayTheGameButton")) {
					SceneConnector.Singleton.GoToLevelByIndex (2);
				}
			}
		}
	}
}
