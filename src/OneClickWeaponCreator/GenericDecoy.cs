/*
 * A decoy built on the explosive base that also keeps itself in the public static decoyList from
 * its start until it is destroyed.
 */
using System.Collections.Generic;
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class GenericDecoy : ExplosionableObject {	

		public float lifeVariationSpeed = 2f;
		public float life = 100f;
		public float damageWhenExploding = 100f;
		public float Influence = 30f;
		public static List<GenericDecoy> decoyList = new List<GenericDecoy>();
		protected bool isWorking = true;
				
		// Use this for initialization
		protected override void StartExtended () {	
			decoyList.Add(this);
		}
		
		public bool GetIsWorking() {
			// False when either the component is disabled or isWorking has been cleared.
			return enabled && isWorking;
		}
		
		protected override void OnDestroy() {
			decoyList.Remove(this);
			base.OnDestroy();
		}		
	}
}
