/*
 * Turns a hidden child piece into a flying physics fragment and back again. Start records the
 * piece's parent and local pose, then Parentize restores that pose and deactivates the piece. Free
 * moves it under a shared _MEAT_PIECES container, activates it and launches its Rigidbody from o
 * towards p. Randomize spins it and scales each axis by between 1 and 2 times the recorded scale.
 */
using UnityEngine;

#region NAMESPACES
using RALNEVAN.Basics;
#endregion

namespace RALNEVAN.OneClickWeaponCreator
{
	public class MeatPiece : MonoBehaviour
	{
		Vector3 				basePosition					= Vector3.zero;
		Quaternion				baseRotation					= Quaternion.identity;
		Vector3					baseScale						= Vector3.zero;
		Transform				originalFather					= null;
		Vector2					scaleMultiplierRange			= new Vector2(1.0f, 2.0f);
		
		void Start ()
		{
			originalFather = transform.parent;
			basePosition = transform.localPosition;
			baseScale = transform.localScale;
			baseRotation = transform.localRotation;
			
			Parentize();
		}

		public void Parentize ()
		{
			transform.parent = originalFather;
			transform.localPosition = basePosition;
			transform.localScale = baseScale;
			transform.localRotation = baseRotation;
			
			gameObject.SetActive(false);
		}
		
		public void Free (Vector3 o, Vector3 p, float speed)
		{
			GameObject piecesContainer = BasicFunctions.CreateContainerIfNotExists("_MEAT_PIECES");
			transform.parent = piecesContainer.transform;
			
			gameObject.SetActive(true);
			
			Vector3 direction = p-o;
			direction = speed*direction.normalized;
			
			// Only the direction of p minus o matters: a speed of 10 gives a velocity magnitude of
			// 4.
			GetComponent<Rigidbody>().velocity = 0.4f*direction;
		}
		
		public void Randomize ()
		{
			transform.Rotate(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)));
			
			Vector3 newScale = baseScale;
			newScale.x *= Random.Range(scaleMultiplierRange.x, scaleMultiplierRange.y);
			newScale.y *= Random.Range(scaleMultiplierRange.x, scaleMultiplierRange.y);
			newScale.z *= Random.Range(scaleMultiplierRange.x, scaleMultiplierRange.y);
			
			transform.localScale = newScale;
		}
	}
}
