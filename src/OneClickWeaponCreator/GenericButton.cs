/*
 * Gives a pressable scene element a click sound and a short shrink-and-recover pulse on its local
 * scale. Start builds the pulse path once, from full scale to 90 percent and back, then calls the
 * overridable Load hook. DoPression plays the sound and restarts the pulse, and a subclass must
 * call UpdatePression every frame to apply and advance it.
 */
using UnityEngine;

#region NAMESPACES
using RALNEVAN.Generic;
using RALNEVAN.Basics;
#endregion

namespace RALNEVAN.OneClickWeaponCreator
{
	public class GenericButton : Fadeable
	{
		public bool pulsable = true;
		public bool selected = false;
		GenericSplineFunction pulsationSpline;
		
	    void Start ()
		{
			// pulsable is read only here, so the spline exists only if the flag was true when
			// Start ran.
			if(pulsable)
			{
				pulsationSpline = new GenericSplineFunction();
				pulsationSpline.AddPoint(transform.localScale, false);
				pulsationSpline.AddPoint(0.9f*transform.localScale, false);
				pulsationSpline.AddPoint(transform.localScale, true);
				pulsationSpline.ForceEnd();
			}
		    Load();
		}
		
	    protected void DoPression ()
		{
			// The click comes from the AudioSource on the scene-wide SceneConnector, so a button
			// needs no audio of its own.
			if(SceneConnector.Singleton)
				SceneConnector.Singleton.GetComponent<AudioSource>().Play();
			
			if(pulsable)
				pulsationSpline.Restart();
		}
		
		protected void UpdatePression ()
		{
			if(pulsable)
			{
				if(transform.localScale != pulsationSpline.GetActualPoint())
					transform.localScale = pulsationSpline.GetActualPoint();
				
				pulsationSpline.UpdateUntilEnd(10000.0f*Time.deltaTime);
			}
		}
		
		virtual protected void Load ()
		{
			
		}
		
		virtual protected void DoWhenDetected ()
		{
			
		}
		
		virtual protected void UpdateExtended ()
		{
			
		}

		virtual public void Reset ()
		{
			
		}
	}
}
