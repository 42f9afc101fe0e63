/*
 * Copies the clamped Fading value into the alpha of an Image and/or RawImage on the same object
 * every Update; both are looked up once at Start, and either may be absent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RALNEVAN.Basics
{
	public class GuiImage : GuiGeneric 
	{

		Image imageComponent;

		RawImage rawImageComponent;

		protected override void StartExtended ()
		{
			imageComponent = GetComponent<Image> ();
			rawImageComponent = GetComponent<RawImage> ();
		}

		public Image GetImageComponent()
		{
			return imageComponent;
		}

		void UpdateFading()
		{
			if(imageComponent)
			{
				var c = imageComponent.color;
				c.a = Fading;
				imageComponent.color = c;
			}
			if(rawImageComponent)
			{
				var c = rawImageComponent.color;
				c.a = Fading;
				rawImageComponent.color = c;
			}
		}

		protected override void UpdateExtended ()
		{
			UpdateFading ();
		}
		
	}
}
