/*
 * Rotates the RectTransform each Update by rotationVector times Time.deltaTime, looking the
 * component up every frame.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
	public class GuiImageRotator  : MonoBehaviour 
	{


		public Vector3 rotationVector = new Vector3(0,0,90);
		
		void Update () 
		{
			gameObject.GetComponent<RectTransform>().Rotate(rotationVector*Time.deltaTime);
		}
	}
}
