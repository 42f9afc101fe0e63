/*
 * Finds which working decoy, if any, has an influence radius that covers a given position.
 */
using UnityEngine;

using RALNEVAN.Basics;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class DecoyHandler : MonoBehaviour
	{
		public static DecoyHandler Singleton=null;

		public bool allowDecoyThrowing;

		// Use this for initialization
		void Start ()
		{
			Singleton = this;
		}

		/// <summary>
		/// Returns BasicDefines.TOO_FAR_POSITION when no working decoy covers tPosition; when
		/// several do, the last one in decoyList order wins, not the nearest.
		/// </summary>
		public Vector3 GetNearDecoyPosition(Vector3 tPosition){

			Vector3 finalPosition = BasicDefines.TOO_FAR_POSITION;
			for(int i=0;i<GenericDecoy.decoyList.Count;i++){
				if(GenericDecoy.decoyList[i].GetIsWorking()){
					if(Vector3.Distance(tPosition,GenericDecoy.decoyList[i].transform.position)<GenericDecoy.decoyList[i].Influence){
						finalPosition=GenericDecoy.decoyList[i].transform.position;
					}
				}
			}
			return finalPosition;
		}
	}
}
