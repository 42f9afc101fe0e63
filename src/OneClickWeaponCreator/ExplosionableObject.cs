/*
 * Base for objects that blow up. Each live instance sits in a shared static list and gets its own
 * audio object under the _AUDIO_SOURCES container. An instance can poke every other listed
 * instance within 10 units through an overridable hook. Subclasses set themselves up in
 * StartExtended, which runs after the containers exist, and react to nearby blasts by overriding
 * DoSomethingBecauseImNearToExplosion.
 */
using System.Collections.Generic;
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator {
	
	public class ExplosionableObject : GenericWeaponBase {	
		
		public GameObject explosionParticle;
		public AudioClip explosionSound;
		
		protected GameObject particleContainer;
		protected GameObject audioSourcesContainer;
		
		protected GameObject audioGameObject;
		/// <summary>
		/// Filled in Start and emptied in OnDestroy, so it holds only instances that have started
		/// and are not yet destroyed.
		/// </summary>
		private static List<ExplosionableObject> explosionableObjectList = new List<ExplosionableObject>();

		// Use this for initialization
		void Start () {
			explosionableObjectList.Add(this);
			particleContainer = BasicFunctions.CreateContainerIfNotExists("_PARTICLES");
			audioSourcesContainer = BasicFunctions.CreateContainerIfNotExists("_AUDIO_SOURCES");
			audioGameObject = new GameObject("MineAudioGameObject");
			audioGameObject.transform.parent = audioSourcesContainer.transform;	
			AudioSource audioSource = audioGameObject.AddComponent<AudioSource>();		//we create one audiosource for each object because we can't play sounds over an object if didn't have an audiosource component
			audioSource.clip = explosionSound;
			StartExtended();
		}
		
		/// <summary>
		/// Skips the caller itself; the limit is a straight-line distance strictly under 10 units.
		/// </summary>
		protected void CollideAllNearExplosionableObjects() {
			for (int i = 0; i < explosionableObjectList.Count; i++) {
				if (this != explosionableObjectList[i]) {
					if (Vector3.Distance(transform.position, explosionableObjectList[i].transform.position) < 10) {
						explosionableObjectList[i].DoSomethingBecauseImNearToExplosion("CollideAllNearExplosionableObjects");
					}
				}
			}
		}
		
		protected virtual void StartExtended() {
			
		}
		
		protected virtual void DoSomethingBecauseImNearToExplosion(string zone) {
			
		}
		
		protected virtual void OnDestroy() {
			explosionableObjectList.Remove(this);
			Destroy(audioGameObject);
		}
	}
}
