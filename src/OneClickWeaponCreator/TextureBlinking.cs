/*
 * Swaps the material's main texture between baseTexture and blinkTexture twice per second, showing
 * each for 0.25 s. inverse swaps which texture shows in the first half of the cycle.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class TextureBlinking : MonoBehaviour
	{
		public bool inverse							= false;
		float 		blinkCounter					= 0;
		public Texture baseTexture = null;
		public Texture blinkTexture = null;
		
		void Update ()
		{
		    blinkCounter += 2.0f*Time.deltaTime;
		    if(blinkCounter >= 1.0f)
				blinkCounter = 0;
		    
		    bool showBaseTexture;
		    
		    if(inverse)
		        showBaseTexture = blinkCounter > 0.5f;
		    else
		        showBaseTexture = blinkCounter <= 0.5f;
			
		    if(showBaseTexture)
		        GetComponent<Renderer>().material.mainTexture = baseTexture;
		    else
		        GetComponent<Renderer>().material.mainTexture = blinkTexture;
		}
	}
}
