/*
 * A mine that explodes once, when shot, bumped or reached by a nearby blast. It damages enemies
 * and main characters within 6 units and then sets off neighbouring explosives. A two-second
 * countdown, running from creation, must reach zero before Explode does anything.
 */
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator {
	public class Mine : ExplosionableObject {	
	
		public static int MAX_MINE_NUMBER = 1;
		
		///////////////////////////private
		private float counterBetweenExplosions = 2f;
		/// <summary>
		/// Cleared by the first real explosion; from then on Explode does nothing and Update parks
		/// the mine far below the scene.
		/// </summary>
		private bool isWorking = true;
		private float damageWhenExploding = 100f;
				
		// Use this for initialization
		protected override void StartExtended () {	
		}
		
		private void OnTriggerEnter( Collider col ) {
			if (col.gameObject.GetComponent<GenericPhyBullet>()) {
				Explode("Mine -> OnTriggerEnter");
			}	
		}
		
		private void SetDamageWhenExploding(float d) {
			damageWhenExploding = d;
		}
		
		public bool GetIsWorking() {
			return isWorking;
		}
		
		public void Explode(string zone) {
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
						// Every enemy inside the radius takes the full damageWhenExploding, with
						// no falloff by distance.
						GenericEnemyBase.EnemyList [i].GetShooted (null, this.transform.position, this.transform.position, 40f, damageWhenExploding, "Mine -> Explode");
					}	
				}
				for (int i = 0; i < MainCharacter.MainCharacterList.Count; i++) {	///////////////// CHECK FOR MainCharacter.
					float d = Vector3.Distance(MainCharacter.MainCharacterList[i].transform.position, this.transform.position);
					if (d < 6f) {				
						float receivedDamage = 100f;
						// Falloff for characters is 5 × (6/d)³: d = 3 gives 40, d = 5 about 8.6,
						// and d = 1 gives 1080. At d = 0 this would divide by zero, so 100 is used
						// instead.
						if (d > 0f) {
							float radiusOverDistance = 6f / d;
							receivedDamage = 5f * Mathf.Pow(radiusOverDistance, 3);
						}
						MainCharacter.MainCharacterList [i].ReceiveAttack (receivedDamage, "Explode in " + zone);
					}	
				}	
				
				// Cleared before neighbours are notified, so a neighbour's blast that calls back
				// into this mine finds it spent and cannot recurse.
				isWorking = false;
				audioGameObject.transform.position = transform.position;
				BasicFunctions.PlaySound(audioGameObject.GetComponent<AudioSource>(), audioGameObject.GetComponent<AudioSource>().clip, 1f);
				CollideAllNearExplosionableObjects();
			}
		}
		
		protected override void DoSomethingBecauseImNearToExplosion(string zone) {
			Explode("DoSomethingBecauseImNearToExplosion in " + zone);
		}
		
		private void OnCollisionEnter(Collision col) {
			Explode("Mine -> OnCollisionEnter");			
		}
		
		// Update is called once per frame
		void Update () {	
			if (!isWorking) {
				transform.position = -99999f * Vector3.up;	//move to another place
			}
			counterBetweenExplosions -= Time.deltaTime;
			if (counterBetweenExplosions <= 0f) {
				counterBetweenExplosions = 0f;
			}
		}		
	}
}
