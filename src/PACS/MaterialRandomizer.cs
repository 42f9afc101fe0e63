/*
 * On Awake, in the editor as well as in play, mirrors the object on x half the time. It then gives
 * its renderer a random material from materialList.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.PACS{
	[ExecuteInEditMode]
	public class MaterialRandomizer : MonoBehaviour {

			public List<Material> materialList=new List<Material>();
		
		void Awake() {
			RandomizeMaterial();
		}
		
		public  void  RandomizeMaterial ()
		{
			try{
				// Each call may flip again, so repeated calls toggle the mirror rather than set
				// it.
				if (Random.Range(0,100)<50) {
					//flip x
					Vector3 localScale=transform.localScale;
					localScale.x*=-1f;
					transform.localScale=localScale;
				}
				
				
				// The integer Random.Range excludes its maximum, giving 0 to Count-1. With an
				// empty list the clamp yields -1, the lookup throws and the catch only logs.
				int i = Random.Range(0,materialList.Count);			
				if (i>materialList.Count-1) {
					i=materialList.Count-1;
				}
				GetComponent<Renderer>().material=materialList[i];
			}
			catch{
				Debug.Log("NOTE -> perhaps some work is not finished");
			}
			
		}


	}
}
