/*
 * Keeps a prop frozen in place until a vehicle hits it. The hit frees the prop to move and queues
 * it in the handler's static list. Later the handler calls Restore, which puts the prop back at
 * the starting position and rotation recorded in Start and freezes it again.
 */
using UnityEngine;
using RALNEVAN.Basics;
using RALNEVAN.OneClickWeaponCreator;

namespace RALNEVAN.SMS
{
	public class RestorablePhysicObject : MonoBehaviour
	{
		Rigidbody actualRigidbody;
		Vector3 basePosition = Vector3.zero;
		Quaternion baseRotation = Quaternion.identity;

		void Start ()
		{
			basePosition = transform.position;
			baseRotation = transform.rotation;
			actualRigidbody = gameObject.GetComponent<Rigidbody> ();
			if (!actualRigidbody) {
				actualRigidbody = gameObject.AddComponent<Rigidbody> ();
				// Mass 50 applies only when the Rigidbody is added here; an existing Rigidbody
				// keeps its own mass.
				actualRigidbody.mass = 50f;
			}
			actualRigidbody.isKinematic = false;
			// FreezeAll keeps the non-kinematic body from moving or rotating until a vehicle
			// collides with it.
			actualRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		}

		void OnCollisionEnter (Collision col)
		{			
			// Only collisions with something under a vehicle controller release the prop.
			if (BasicFunctions.GetParentGenericVehicleController (col.transform)) {
				gameObject.GetComponent<Rigidbody> ().isKinematic = false;
				RestorablePhysicObjectsHandler.toBeRestoredPhysicObjectsList.Add (this);
				actualRigidbody.constraints = RigidbodyConstraints.None;
			}
		}

		public void Restore ()
		{
			transform.position = basePosition;
			transform.rotation = baseRotation;
			actualRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		}
	}
}
