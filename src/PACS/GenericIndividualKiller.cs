/*
 * A killer for individuals: when its object hits an individual, the hit reaches the individual's
 * ReceiveHit with this killer's damage as the force and the speed of the impact.
 */
using UnityEngine;
using RALNEVAN.Generic;

namespace RALNEVAN.PACS{
	public class GenericIndividualKiller : GenericKiller {

		protected override void OnCollisionEnterExtended(Collision col) {
			GenericIndividual gi=col.collider.GetComponentInParent<GenericIndividual>();
			if (gi) {
				gi.ReceiveHit(null,transform.position,col.contacts[0].point,damage,col.relativeVelocity.magnitude);
			}
		}
	}
}
