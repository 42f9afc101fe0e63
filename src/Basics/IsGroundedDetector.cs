/*
 * Sets IsOnGrounded true on any collision start and false on any collision end, whatever the other
 * collider is.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
	public class IsGroundedDetector : MonoBehaviour 
	{
		public bool IsOnGrounded = true;

		void OnCollisionEnter(Collision collision)
		{
			IsOnGrounded = true;
		}

		void OnCollisionExit(Collision collision)
		{
			IsOnGrounded = false;
		}
	}
}
