/*
 * Keeps a fade level that the Fading setter always clamps to minFading..maxFading, and gives
 * subclasses Start and Update hooks through StartExtended and UpdateExtended. For timed
 * visibility, set ManualEnabledCounter to seconds and call ManualEnabledUpdate each frame: it
 * fades in while time remains, then fades out and deactivates the object once fading reaches zero.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
	public class GuiGeneric : MonoBehaviour 
	{
		public float minFading = 0;
		public float maxFading = 1.0f;
		float fading = 1.0f;
		public bool debug = false;
	
		void Start () 
		{
			StartExtended ();
		}

		protected virtual void StartExtended()
		{}

		public float Fading
		{
			get{ return fading;}
			// Max is checked before min, so if minFading exceeds maxFading the result is always
			// minFading.
			set { fading = value;
				  if (fading >= maxFading)
				  { fading = maxFading;}
				  if (fading <= minFading)
				  { fading = minFading;}
				  if (debug)
				  {Debug.Log ("fading: " + fading);}
				}
			
		}
		
	    public void IncreaseFading (float f)
		{
			Fading += f;
		}

		public void DecreaseFading (float f)
		{
				Fading -= f;
		}

		public void SetFadingByState(bool state, float f)
		{
			if(state)
			{
				IncreaseFading (f);
			}
			else
			{
				DecreaseFading (f);
			}
		}
		
		protected virtual void UpdateExtended()
		{}

		float manualEnabledCounter = 0;
		public float ManualEnabledCounter
		{
			get{return manualEnabledCounter;}
			set {manualEnabledCounter = value;}
		}
		

		public void ManualEnabledUpdate(float speed)
		{
			if (manualEnabledCounter > 0)
			{
				IncreaseFading (speed);
			}
			else
			{
				DecreaseFading(speed);
			}
			gameObject.SetActive (fading > 0);
			manualEnabledCounter -= Time.deltaTime;
			
		}

		void Update () 
		{
			UpdateExtended ();
		}
	}
}
