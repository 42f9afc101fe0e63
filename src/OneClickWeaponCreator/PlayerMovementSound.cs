/*
 * Plays the attached AudioSource at a fixed low volume whenever the object has moved more than 0.1
 * units horizontally since the last frame and the sound is not already playing. Height changes are
 * ignored because y is zeroed on both positions.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class PlayerMovementSound : MonoBehaviour
	{
		Vector3 previousPosition = Vector3.zero;
		
		void Start ()
		{
			previousPosition = transform.position;
			previousPosition.y = 0.0f;
		}
		
		void Update ()
		{
			Vector3 actualPosition = transform.position;
			actualPosition.y = 0.0f;
			
		    float diferenceDistanceMagnitude = (previousPosition-actualPosition).magnitude;
			previousPosition = transform.position;
			previousPosition.y = 0.0f;
			
		    if(!GetComponent<AudioSource>().isPlaying && diferenceDistanceMagnitude > 0.1f)
		    {
				GetComponent<AudioSource>().volume = 0.01f;
				GetComponent<AudioSource>().Play();
		    }
		}
	}
}
