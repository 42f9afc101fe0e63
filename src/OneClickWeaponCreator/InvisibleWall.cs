/*
 * Registers every wall in a static list on Start; destroying any one wall empties the whole list.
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
			invisibleWallList.Clear();
		}
	}
}
