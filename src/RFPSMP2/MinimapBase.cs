/*
 * Reports the minimap radius as the smaller half-extent of this object's RectTransform.
 */
using UnityEngine;

namespace RALNEVAN.RFPSMP2
{
	public class MinimapBase : MonoBehaviour
	{
		RectTransform actualRect;

		RectTransform ActualRect {
			get {
				if (!actualRect) {
					actualRect = GetComponent<RectTransform> ();
				}
				return actualRect;
			}
		}

		public float GetMapRadius ()
		{			
			Vector3[] v = new Vector3[4];
			ActualRect.GetLocalCorners (v);

			float mapRadius = 140;

			// Corner 0 is bottom-left in local space, so with a centred pivot its absolute x and y
			// are the half-width and half-height; for example, a 300x200 rect gives 100.
			if (Mathf.Abs (v [0].x) < Mathf.Abs (v [0].y)) {
				mapRadius = Mathf.Abs (v [0].x);
			} else {
				mapRadius = Mathf.Abs (v [0].y);
			}

			return mapRadius;
		}
	}
}
