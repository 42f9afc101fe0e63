/*
 * Drives a TextMesh every frame, either from baseText wrapped in prefix and sufix, or as one
 * asterisk per character when passwordLike is set. It applies a stored color to both the TextMesh
 * and its material. That color starts as the TextMesh's own color when takeTextMeshColor is set,
 * and ChangeColor replaces it from the next frame on.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class GenericText : MonoBehaviour
	{
		public string 	baseText 				= string.Empty;
		public string 	prefix					= string.Empty;
		public string 	sufix					= string.Empty;
		 
		public TextMesh textMesh				= null;
		public bool takeTextMeshColor			= true;
		
		 Color color				=Color.blue;
		 public int index			= -1;
		 
		 public bool passwordLike	= false;
		 
		 
		 public bool debug = false;
		
		 public void Start ()
		{
			textMesh = GetComponent<TextMesh>();
			if(takeTextMeshColor)
				color = textMesh.color;
			
			// Overwritten by the first Update.
			textMesh.text = "sdfsdfsdfsdfsdfdfsdfsdfsdfdsfdsfsdfsdfsdfsdf";
		}
		
		public void ChangeColor (Color c)
		{
		    color = c;
		}
		
		public Color GetColor ()
		{
		    return color;
		}
		
		public void Update ()
		{
		    if(debug)
				Debug.Log("text: "+baseText);
		    
		    if(passwordLike)
			{
				textMesh.text = string.Empty;
			    for (int i = 0; i < baseText.Length; i++)
			    {
					textMesh.text += "*";
			    }
			}
		    else
			{
			    textMesh.text = prefix+baseText+sufix;
			}
		    
		    textMesh.color = color;
		    textMesh.GetComponent<Renderer>().material.color = color;
		}
	}
}
