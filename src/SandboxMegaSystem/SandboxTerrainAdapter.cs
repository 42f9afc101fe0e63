/*
 * Has only an empty Start method and performs no action.
 */
using UnityEngine;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.Generic;

namespace RALNEVAN.SandboxMegaSystem
{
	public class SandboxTerrainAdapter : MonoBehaviour
	{
		void Start ()
		{
		}
	}
}
