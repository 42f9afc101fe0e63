/*
 * Logs the angle between the forward directions of transforms A and B on every frame.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
	public class AngleCalculator : MonoBehaviour
	{
		public Transform A;
		public Transform B;

		void Update ()
		{
			Debug.Log ("Angle: " + BasicFunctions.GetAngleBetweenTwoVector (A.transform.forward, B.transform.forward));
		}
	}
}
