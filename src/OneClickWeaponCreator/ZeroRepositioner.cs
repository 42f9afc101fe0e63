/*
 * Moves the object to the world origin once, on Start.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class ZeroRepositioner : MonoBehaviour
	{
		void Start ()
		{
			transform.position = Vector3.zero;
		}
	}
}
