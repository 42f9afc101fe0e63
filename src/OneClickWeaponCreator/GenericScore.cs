/*
 * Writes a number into a TextMesh every frame. If a child named by DECIMAL_CHILD_NAME exists, the
 * number is split so that the child shows two decimal digits. Start finds that child and sets its
 * manual flag, so the child stops writing its own text. The parent then fills both texts and
 * copies its material color to the child.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class GenericScore : MonoBehaviour
	{
		public static string DECIMAL_CHILD_NAME = "Decimals";
		
	    public float	valor							= 0;
		public bool		manual							= false;
		public string 	prefix							= string.Empty;
		
		public TextMesh 	textMesh					= null;
		public bool			takeTextMeshColor			= false;
		
		public bool debug = false;
		
		GenericScore childScore							= null;
		
		void Start ()
		{
			textMesh = GetComponent<TextMesh>();
			
			if(takeTextMeshColor)
			{
				textMesh.GetComponent<Renderer>().material.color = textMesh.color;
			}
			
			if(transform.FindChild(GenericScore.DECIMAL_CHILD_NAME))
			{
				childScore = transform.FindChild(GenericScore.DECIMAL_CHILD_NAME).GetComponent<GenericScore>();
				childScore.manual = true;
			}
		}
		
		void Update ()
		{
			if(!manual)
			{
				if(childScore)
				{
					int intValue = (int)valor;
					// Both parts are truncated, not rounded: a valor of 7.456 gives intValue 7 and
					// decimalValue 45.
					int decimalValue = (int)(100.0f*(valor-intValue));
					
					if(debug)
					{
						Debug.Log("value: "+valor+"   intValue: "+intValue+"  decimalValue: "+decimalValue);
					}
					
					textMesh.text = prefix+intValue.ToString();
					
					string cerosString = string.Empty;
					// A single digit is zero-padded, so a decimalValue of 5 shows as "05".
					if(decimalValue < 10)
						cerosString = "0";
					
					childScore.textMesh.text = cerosString+decimalValue.ToString();
					
					childScore.textMesh.GetComponent<Renderer>().material.color = textMesh.GetComponent<Renderer>().material.color;
				}
				else
				{
					textMesh.text = prefix+valor.ToString();
				}
			}
		}
	}
}
