/*
 * A button that is an object in the scene. When Mouse0 goes down (a touch counts as Mouse0), a ray
 * from the main camera through the mouse position that first hits this object's collider presses
 * it: DoPression, then DoWhenDetected. Every frame it then advances the pulse with UpdatePression
 * and runs UpdateExtended.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class Button3D : GenericButton
	{
		void Update ()
		{
			if(Input.GetMouseButtonDown(0) && Camera.main)
			{
				RaycastHit hit;
				if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.gameObject == gameObject)
				{
					DoPression();
					DoWhenDetected();
				}
			}

			UpdatePression();
			UpdateExtended();
		}
	}
}
