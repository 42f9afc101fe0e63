/*
 * Every LateUpdate, after animation, sets local scale to the Start-time scale times
 * scaleMultiplier, overriding any animated scale.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
	public class BonesLateScaler : MonoBehaviour 
	{
		public float scaleMultiplier = 1.0f;
		Vector3 baseScale = Vector3.one;

		void Start () 
		{
			baseScale = transform.localScale;
		}
		
		void LateUpdate () 
		{
			transform.localScale = scaleMultiplier * baseScale;
		}
	}
}
