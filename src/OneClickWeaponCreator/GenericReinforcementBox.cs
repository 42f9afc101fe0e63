/*
 * Pickup box that, when the main character bumps it, runs BoxAction and hides itself far away.
 * After timeToReappear seconds it comes back at its starting spot with a scale pop. Subclasses
 * override BoxAction for the actual effect and call the base to play the pickup sound.
 */
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator {
	public class GenericReinforcementBox : MonoBehaviour {
		
		public AudioClip objectTakenSound;
		
		protected GameObject audioSourcesContainer;
		protected GameObject audioGameObject;
		private float counterBeforeReappear;
		private bool haveToReappear;
		private GenericSplineFunction reappearSpline;
		
		public float lifeForMainCharacter = 100f;
		public float timeToReappear = 4f;
		
		Vector3 basePosition = Vector3.zero;
		Vector3 baseScale = Vector3.one;
		Quaternion baseRotation = Quaternion.identity;

		// Use this for initialization
		void Start () {
			basePosition = transform.position;	
			baseScale = transform.localScale;
			baseRotation = transform.localRotation;
			reappearSpline = new GenericSplineFunction();
			// Scale curve for reappearing: 0.1, then twice the start scale, then the start scale.
			// Update writes its current point to localScale every frame.
			reappearSpline.AddPoint (0.1f * Vector3.one, false);
			reappearSpline.AddPoint (2f * baseScale, false);
			reappearSpline.AddPoint (baseScale, true);
			reappearSpline.ForceEnd();
			
			audioSourcesContainer = BasicFunctions.CreateContainerIfNotExists("_AUDIO_SOURCES");
			if (!objectTakenSound) {
				Debug.Log ("NOTE -> objectTakenSound is NULL, you have to add it");
			}
			audioGameObject = new GameObject("GenericReinforcementBoxAudioGameObject");
			audioGameObject.transform.parent = audioSourcesContainer.transform;	
			AudioSource audioSource = audioGameObject.AddComponent<AudioSource>();		//we create one audiosource for each object because we can't play sounds over an object if didn't have an audiosource component
			audioSource.clip = objectTakenSound;
		}
		
		protected virtual void BoxAction() {
			// Runs before OnCollisionEnter moves the box away, so the sound plays at the pickup
			// point.
			audioGameObject.transform.position = transform.position;
			BasicFunctions.PlaySound(audioGameObject.GetComponent<AudioSource>(), audioGameObject.GetComponent<AudioSource>().clip, 0.4f);
		}
		
		private void OnCollisionEnter(Collision c) {
			if (BasicFunctions.GetIsMainCharacter(c.collider.name)) {
				BoxAction();
				// Parks the box far off instead of disabling it, so Update keeps running and can
				// bring it back.
				transform.position = 9999f * Vector3.one;
				counterBeforeReappear = timeToReappear;
				haveToReappear = true;
			}
		}
		
		void Update () {
			if (haveToReappear) {
				counterBeforeReappear -= Time.deltaTime;
				if (counterBeforeReappear <= 0f) {
					haveToReappear = false;
					reappearSpline.Restart();
					// Velocities are cleared so the box reappears at rest.
					GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
					GetComponent<Rigidbody>().velocity = Vector3.zero;
					transform.position = basePosition;
					transform.localRotation = baseRotation;
					counterBeforeReappear = 0f;
				}
			}
			reappearSpline.UpdateUntilEnd(10000f * Time.deltaTime);
			transform.localScale = reappearSpline.GetActualPoint();
		}
	}
}
