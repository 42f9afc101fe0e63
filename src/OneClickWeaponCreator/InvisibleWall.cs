/*
 * Registers every wall in a static list on Start; a destroyed wall takes only itself off the list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class InvisibleWall : MonoBehaviour
	{
		public static List<InvisibleWall> invisibleWallList = new List<InvisibleWall>();

		void Start ()
		{
			invisibleWallList.Add(this);
		}

		void OnDestroy ()
		{
			invisibleWallList.Remove(this);
		}
	}
}
