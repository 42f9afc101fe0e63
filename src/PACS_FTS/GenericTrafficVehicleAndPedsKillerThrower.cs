/*
 * Throws pooled cubes that damage traffic vehicles and pedestrians. Start builds four hidden
 * 100-mass cubes, each carrying both killer components at 25 damage. Each release of ShootButton
 * launches the next cube at 40 units per second toward the screen-centre aim point. The pool is
 * reused round-robin, so the fifth throw takes back the first cube wherever it is.
 */
using UnityEngine;
using RALNEVAN.PACS;
using RALNEVAN.FTS;
using RALNEVAN.SpecialInput;
using System.Collections.Generic;

namespace RALNEVAN.PACS_FTS{
	public class GenericTrafficVehicleAndPedsKillerThrower : GenericObject {

		private List<GameObject> objetctsToThrowList=new List<GameObject>();
		private int actualIndex=0;

		// Use this for initialization
		void Start () {
			// CreatePrimitive cubes come with a BoxCollider; they stay inactive until first
			// thrown.
			for (int i=0; i<4; i++) {
				GameObject g = GameObject.CreatePrimitive(PrimitiveType.Cube);
				g.AddComponent<Rigidbody>();
				g.GetComponent<Rigidbody>().mass=100f;
				g.AddComponent<GenericTrafficVehicleKiller>().damage=25f;
				g.AddComponent<GenericIndividualKiller>().damage=25f;
				g.SetActive(false);
				objetctsToThrowList.Add(g);
			}
		}
		
		// Update is called once per frame
		void Update () {
			bool we_want_throw=false;
			
			// Reacts on button release, so each press throws once.
			if(RALNEVANCrossPlatformInputManager.GetButtonUp("ShootButton")){
				we_want_throw=true;
			}
			
			if (we_want_throw) {
				Vector3 directionVector=transform.forward;
			
				
				Ray r=Camera.main.ScreenPointToRay(new Vector2(0.5f*Screen.width,0.5f*Screen.height));
				RaycastHit rh;
				// Aims at the centre-ray hit only when it is under 400 units away; otherwise, or
				// with no hit, the cube goes along this object's forward.
				if (Physics.Raycast(r,out rh)) {		
					if (Vector3.Distance(transform.position,rh.point)<400) {
						directionVector=(rh.point-transform.position).normalized;
					}
				}
				
				GameObject g=objetctsToThrowList[actualIndex];
				g.SetActive(true);
				// The cube starts 0.2 units ahead, and its spin is cleared so a reused cube does
				// not keep its old rotation.
				g.transform.position=transform.position+0.2f*transform.forward;
				g.GetComponent<Rigidbody>().angularVelocity=Vector3.zero;
				g.GetComponent<Rigidbody>().velocity=40f*directionVector;
				
				// The index cycles 0, 1, 2, 3, 0 over the four cubes.
				actualIndex++;
				if (actualIndex>=objetctsToThrowList.Count) {
					actualIndex=0;
				}
			}
		}
	}
}
