/*
 * A button drawn flat on the screen the way a GUITexture is placed: its position's x and y are
 * the centre and its scale's x and y the size, both as fractions of the screen. When Mouse0 goes
 * down (a touch counts as Mouse0) inside that rectangle the button is pressed: DoPression, then
 * DoWhenDetected. Every frame it then advances the pulse with UpdatePression and runs
 * UpdateExtended.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class Button2D : GenericButton
	{
		void Update ()
		{
			if(Input.GetMouseButtonDown(0))
			{
				// Example: a button at (0.5, 0.1) scaled (0.2, 0.1) takes x 0.4 to 0.6 and y 0.05
				// to 0.15 of the screen.
				float x = Input.mousePosition.x/Screen.width;
				float y = Input.mousePosition.y/Screen.height;

				if(Mathf.Abs(x - transform.position.x) <= 0.5f*transform.localScale.x && Mathf.Abs(y - transform.position.y) <= 0.5f*transform.localScale.y)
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
