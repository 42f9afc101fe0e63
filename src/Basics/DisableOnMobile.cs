/*
 * Always deactivates its GameObject and disables itself in Awake; nothing here checks the
 * platform.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
	public class DisableOnMobile : MonoBehaviour 
	{
		void Awake () 
		{
			gameObject.SetActive (false);
			enabled = false;
		}
	}
}
