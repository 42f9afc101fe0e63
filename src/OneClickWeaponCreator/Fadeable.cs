/*
 * Holds a fade level between 0 and 1. IncrementFading and DecrementFading move it by speed per
 * second and clamp it, and SetFadingByExternal does one or the other from a state the caller
 * holds. Whoever shows the element reads the level with GetFading or fading.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class Fadeable : MonoBehaviour
	{
		public float fading	= 1.0f;
		public float speed	= 1.0f;

		public float GetFading ()
		{
			return fading;
		}

		/// <summary>
		/// Example: at speed 2 a fading of 0 reaches 1 in half a second.
		/// </summary>
		public void IncrementFading ()
		{
			fading += speed*Time.deltaTime;

			if(fading > 1)
				fading = 1;
		}

		public void DecrementFading ()
		{
			fading -= speed*Time.deltaTime;

			if(fading < 0)
				fading = 0;
		}

		public void SetFadingByExternal (bool state)
		{
			if(state)
				IncrementFading();
			else
				DecrementFading();
		}
	}
}
