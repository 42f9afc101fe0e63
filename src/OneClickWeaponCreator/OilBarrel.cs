/*
 * An oil barrel that catches fire when hit, burns down its life, and then explodes like a mine
 * while also launching itself upward. Hits and nearby blasts call GetShooted, which costs 10 life
 * and ignites the barrel once the two-second countdown has run out. Update burns life while the
 * barrel is on fire and calls Explode when life reaches zero. After exploding, the barrel stays
 * where it lands and is drawn black.
 */
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator {
	public class OilBarrel : ExplosionableObject {	
	
		public GameObject fireParticle;
		public static int MAX_OIL_BARREL_NUMBER = 1;
		
		///////////////////////////private
		GameObject fireParticleInstanciated;
		bool onFire;
		private float counterBetweenExplosions = 2f;
		private bool isWorking = true;
		private float damageWhenExploding = 100f;
		private float life = 100;
		private float lifeVariationSpeed = 10f;
				
		// Use this for initialization
		protected override void StartExtended () {	
			// The int overload of Random.Range is used, so the burn rate is a whole number from 5
			// to 14 life per second. With 100 life and no further hits, that gives about 7 to 20
			// seconds of burning.
			lifeVariationSpeed = Random.Range (5, 15);
			// The fire effect is created once, hidden, and afterwards only shown, hidden and
			// moved.
			fireParticleInstanciated = Instantiate (fireParticle, this.transform.position, Quaternion.identity);
			fireParticleInstanciated.name = fireParticle.name;
			fireParticleInstanciated.transform.parent = particleContainer.transform;
			fireParticleInstanciated.gameObject.SetActive (false);
		}
		
		private void SetDamageWhenExploding(float d) {
			damageWhenExploding = d;
		}
		
		public bool GetIsWorking() {
			return isWorking;
		}
		
		private void OnTriggerEnter( Collider col ) {
			if (col.gameObject.GetComponent<GenericPhyBullet>()) {
				GetShooted();
			}	
		}
		
		private void Explode() {	
			if (isWorking && counterBetweenExplosions <= 0f) {
				counterBetweenExplosions = 2f;
				if (explosionParticle) {
					GameObject p = Instantiate (explosionParticle, this.transform.position, Quaternion.identity);
					p.transform.parent = particleContainer.transform;
				}
				else {
					Debug.Log ("NOTE -> Explosions use Detonator Explosion Framework. It's free, you can download in the asset store in https://www.assetstore.unity3d.com/en/#!/content/1");
				}
				for (int i = 0; i < GenericEnemyBase.EnemyList.Count; i++) {	///////////////// CHECK FOR ENEMIES.
					if (Vector3.Distance (GenericEnemyBase.EnemyList [i].transform.position, this.transform.position) < 6f) {
						GenericEnemyBase.EnemyList [i].GetShooted (null, this.transform.position, this.transform.position, 40f, damageWhenExploding, "OilBarrel -> Explode");
					}	
				}
				for (int i = 0; i < MainCharacter.MainCharacterList.Count; i++) {	///////////////// CHECK FOR MainCharacter.
					float d = Vector3.Distance(MainCharacter.MainCharacterList [i].transform.position, this.transform.position);
					if (d < 6f) {
						float receivedDamage = 100f;
						if (d > 0f) {
							float radiusOverDistance = 6f / d;
							receivedDamage = 5f * Mathf.Pow(radiusOverDistance, 3);
						}
						MainCharacter.MainCharacterList [i].ReceiveAttack (receivedDamage, "OilBarrel -> Explode");
					}	
				}	
				isWorking = false;
				audioGameObject.transform.position = transform.position;
				BasicFunctions.PlaySound(audioGameObject.GetComponent<AudioSource>(), audioGameObject.GetComponent<AudioSource>().clip, 1f);
				CollideAllNearExplosionableObjects();
				GetComponent<Rigidbody>().velocity = 13 * transform.up;
			}
		}
		
		/// <summary>
		/// A nearby blast only counts as a hit, so neighbouring barrels ignite and burn rather than
		/// exploding at once.
		/// </summary>
		protected override void DoSomethingBecauseImNearToExplosion(string zone) {
			GetShooted();
		}
		
		public void GetShooted() {
			if (isWorking) {
				life -= 10f;
				// Hits before the countdown ends still cost life but do not ignite the barrel. If
				// those hits drive life to zero, the barrel explodes on the first Update after it
				// is finally lit.
				if (!onFire && counterBetweenExplosions <= 0f) {
					onFire = true;
					fireParticleInstanciated.gameObject.SetActive (true);
				}
			}
		}
		
		// Update is called once per frame
		void Update () {	
			if (isWorking) {
				if (onFire) {
					life -= lifeVariationSpeed * Time.deltaTime;
					if (life <= 0f) {
						onFire = false;
						life = 0f;
						fireParticleInstanciated.gameObject.SetActive (false);
						Explode();
					}
					fireParticleInstanciated.transform.position = transform.position;
				}	
			}
			else {
				// Reading Renderer.material gives this barrel its own copy of the material, so
				// only this barrel turns black; this runs every frame after the explosion.
				GetComponent<Renderer>().material.color = Color.black;
			}
			counterBetweenExplosions -= Time.deltaTime;
			if (counterBetweenExplosions <= 0f) {
				counterBetweenExplosions = 0f;
			}
		}		
	}
}
