/*
 * Deactivates its GameObject and disables itself in Awake on every run, with no platform check.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
	public class DisableOnRealtime : MonoBehaviour 
	{
		void Awake () 
		{
			gameObject.SetActive (false);
			enabled = false;
		}
	}
}
