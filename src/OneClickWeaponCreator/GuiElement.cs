/*
 * Shows, hides and fades a GUITexture screen element. Hiding moves it far away, and showing
 * returns it to the position recorded in Start. Fading is a value from 0 to 1, changed with
 * clamping by IncrementFading or DecrementFading. Update maps it to texture alpha at half
 * strength, so a fading of 1 gives an alpha of 0.5. SetFadingAndHide hides the element once fading
 * reaches 0.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	[ExecuteInEditMode]
	public class GuiElement : MonoBehaviour
	{
		Vector3 basePosition										= Vector3.zero;
		
		void Start ()
		{
			basePosition = transform.position;
		}
		
	    public void Show ()
		{
			transform.position = basePosition;
		}
		
		public void Hide ()
		{
			// The object is moved rather than deactivated, so the component keeps updating while
			// hidden.
			transform.position = 999999.0f*Vector3.one;
		}
		
		float fading	= 1.0f;
		
		public float Fading
		{
		    get
		    {
		        return fading;
		    }
		    set
		    {
		        fading = value;
		    }
		}
		
	    public void SetFadingAndHide (float f, bool inc)
		{
			SetFading(f, inc);
			
			if(Fading <= 0.0f)
				Hide();
			else
				Show();
		}
		
	    public void SetFading (float f, bool inc)
		{
			if(inc)
				IncrementFading(f);
			else
				DecrementFading(f);
		}
		
	    public void IncrementFading (float f)
		{
		    fading += f;
		    
		    if(fading > 1)
		        fading = 1;
		}
		
		public void DecrementFading (float f)
		{
		    fading -= f;
		    
		    if(fading < 0)
		        fading = 0;
		}
		
		void Update ()
		{
			Rect pixInset = GetComponent<GUITexture>().pixelInset;
			pixInset.width = 1.0f/Screen.width*GetComponent<GUITexture>().texture.width;
			pixInset.height = 1.0f/Screen.height*GetComponent<GUITexture>().texture.height;
			GetComponent<GUITexture>().pixelInset = pixInset;
			
		    Color c = GetComponent<GUITexture>().color;
		    c.a = 0.5f*fading;
		    GetComponent<GUITexture>().color = c;
		}
	}
}
