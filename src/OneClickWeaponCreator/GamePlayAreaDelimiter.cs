/*
 * Sends the main character back to its base position when it crosses this trigger. With onExitMode
 * set this happens on leaving the volume, otherwise on entering it. Only the main character's own
 * GameObject counts, and nothing happens while MainCharacter.Singleton is missing.
 */
using UnityEngine;

#region NAMESPACES
using RALNEVAN.Generic;
#endregion


namespace RALNEVAN.OneClickWeaponCreator
{
	public class GamePlayAreaDelimiter : GenericGamePlayAreaDelimiter
	{
		public bool onExitMode				= true;
		
		void OnTriggerEnter (Collider col)
		{
			if(!MainCharacter.Singleton)
				return;
			
		    if(!onExitMode && col.gameObject.Equals(MainCharacter.Singleton.gameObject))
		    {
				if(MainCharacter.Singleton)
					MainCharacter.Singleton.ReposionatePlayerToBase("GamePlayAreaDelimiter -> OnTriggerEnter");
		    }
		}
		
		void OnTriggerExit (Collider col)
		{
			if(!MainCharacter.Singleton)
				return;
			
		    if(onExitMode && col.gameObject.Equals(MainCharacter.Singleton.gameObject))
		    {
				if(MainCharacter.Singleton != null)
					MainCharacter.Singleton.ReposionatePlayerToBase("GamePlayAreaDelimiter -> OnTriggerExit");
		    }
		}
	}
}
