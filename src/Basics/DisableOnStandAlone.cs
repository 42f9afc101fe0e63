/*
 * Only disables this component in Awake; the GameObject itself stays active.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
	public class DisableOnStandAlone : MonoBehaviour 
	{
		void Awake () 
		{
			enabled = false;
		}
	}
}
