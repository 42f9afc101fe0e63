/*
 * Each frame, turns the object to match only the camera's yaw, dropping pitch and roll, then adds
 * fixedRotation. WeAreTheMainCamera.RealCamera takes precedence over Camera.main.
 */
using UnityEngine;

using RALNEVAN.Basics;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class SimpleFaceCamera : MonoBehaviour
	{
		public Vector3 fixedRotation = Vector3.zero;
		
		void Update ()
		{
			Camera mainCamera = Camera.main;
			
			if(WeAreTheMainCamera.RealCamera)
				mainCamera = WeAreTheMainCamera.RealCamera;
			
			if(!mainCamera)
				return;
			
			if(mainCamera)
			{
				Vector3 r = mainCamera.transform.rotation.eulerAngles;
				r.x = 0.0f;
				r.z = 0.0f;
				
				transform.rotation = Quaternion.Euler(r + fixedRotation);
			}
		}
	}
}
