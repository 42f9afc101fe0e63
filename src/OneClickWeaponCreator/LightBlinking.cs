/*
 * Toggles the attached Light twice per second. The counter rises by 2 per second and wraps at 1,
 * which gives 0.25 s on and 0.25 s off; inverse swaps the two phases.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class LightBlinking : MonoBehaviour
	{
		public bool inverse				= false;
		float blinkCounter				= 0;
		
		void Start ()
		{
		
		}
		
		void Update ()
		{
		    blinkCounter += 2.0f*Time.deltaTime;
		    if(blinkCounter >= 1.0f)
				blinkCounter = 0;
		    
		    if(inverse)
		    {
				GetComponent<Light>().enabled = blinkCounter > 0.5f;
		    }
		    else
		    {
				GetComponent<Light>().enabled = blinkCounter <= 0.5f;
		    }
		}
	}
}
