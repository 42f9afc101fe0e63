/*
 * Pooled physics missile that ThrowMisil fires at 30 units per second from the weapon's launch
 * zone. It aims at an AI target, the screen-centre hit, or the zone's forward. The position,
 * rotation and direction arguments are not read; placement always comes from the launch zone.
 * LateUpdate turns the nose along the current velocity while it flies. Update hides it when idle
 * and ends the flight after four seconds. The first collision that is not with the shooter
 * explodes it, hurting enemies and characters within 6 units, playing the sound and triggering
 * nearby explosionable objects.
 */
using UnityEngine;
using RALNEVAN.Basics;
using RALNEVAN.Generic;

namespace RALNEVAN.OneClickWeaponCreator{
	public class GenericPhyMisil : ExplosionableObject {
	
		/// <summary>
		/// Set to 2 on each blast and counted down to 0 by Update; while above 0, no further
		/// explosion can happen.
		/// </summary>
		private float counterBetweenExplosions=0f;
		/// <summary>
		/// Flight time since ThrowMisil; reaching 4 seconds marks the missile idle.
		/// </summary>
		private float counterBeforeBeDestroyed=0f;
		/// <summary>
		/// Gate for both the heading update and collisions; true only during a flight.
		/// </summary>
		private bool isWorking=false;
		private MainCharacter lastShooter;
		private GenericWeapon linkedWeapon;
		public static int MAX_MISIL_NUMBER=4;
		private float damageWhenExploding=100f;
		
		
		
		protected override void  StartExtended ()
		{
			
		}
		
		private  void  SetDamageWhenExploding (float d)
		{
			damageWhenExploding=d;
		}
		
		void LateUpdate () {
			if (isWorking) {
				// The missile faces its direction of travel, so the model follows a falling arc.
				transform.forward=GetComponent<Rigidbody>().velocity;
			}
			
				
		}

		// Update is called once per frame
		void Update () {		
			
			// Idle missiles wait 99999 units below the origin until thrown again.
			if (!isWorking) {
				transform.position=-99999f*Vector3.up;
			}
			
			
			counterBetweenExplosions-=Time.deltaTime;
			if (counterBetweenExplosions<=0) {
				counterBetweenExplosions=0f;	
			}			

			if (counterBeforeBeDestroyed>=4f) {
				isWorking=false;
			}
			counterBeforeBeDestroyed+=Time.deltaTime;
		}
		
		public  bool  GetIsWorking ()
		{
			return isWorking;
		}
		
		public  void  ThrowMisil (MainCharacter shooter, GenericWeapon linkedWeapon, Vector3 position, Quaternion rotation, Vector3 direction)
		{
			
			Camera c=Camera.main;
			if (WeAreTheMainCamera.RealCamera) {
				c=WeAreTheMainCamera.RealCamera;
			}
			
			if (!c) {
				return;
			}
			
			this.linkedWeapon=linkedWeapon;
			lastShooter=shooter;
			// Used as the direction when no aim point is found.
			Vector3 d=linkedWeapon.LaunchZone.transform.forward;
			
			if (shooter.ThirdPersonCameraEnabled) {
				// Equal offset on x, y and z drawn from -Dispersion to just under +Dispersion.
				// With Dispersion 0.05 and a roll of 900/1000, each axis gets 0.04.
				Vector3 v=(-linkedWeapon.Dispersion+2f*linkedWeapon.Dispersion*(Random.Range(0,1000)/1000f))*Vector3.one;
				
				// An AI shooter with a live target aims at that target; otherwise the shot follows
				// the camera's centre ray.
				if (shooter.AIEnabled&&shooter.actualAITarget) {
					d=(shooter.actualAITarget.transform.position+v-linkedWeapon.LaunchZone.transform.position).normalized;
				}
				else {
				
					Ray r=c.ScreenPointToRay(new Vector2(0.5f*Screen.width,0.5f*Screen.height));
					RaycastHit[] h=Physics.RaycastAll(r);
					if (shooter.AIEnabled) {
						v*=shooter.AIDispersionHandicap;
					}
					// The array comes in no order: the nearest hit that is not the shooter's own
					// collider sets the aim.
					float nearest=float.MaxValue;
					foreach (RaycastHit rh in h) {
						if (!rh.collider.Equals(shooter.CharacterRigidBodyCollider)&&rh.distance<nearest) {
							nearest=rh.distance;
							d=(rh.point+v-linkedWeapon.LaunchZone.transform.position).normalized;
						}
					}
				}
			}
			else if (!shooter.AimEnabled) {
				// With no third-person camera and aim mode off, only the nearest centre-ray hit is
				// used, and d keeps the forward vector when nothing is hit.
				Ray r=c.ScreenPointToRay(new Vector2(0.5f*Screen.width,0.5f*Screen.height));
				RaycastHit h;
				if (Physics.Raycast(r,out h)) {
					Vector3 v=(-linkedWeapon.Dispersion+2f*linkedWeapon.Dispersion*(Random.Range(0,1000)/1000f))*Vector3.one;
					if (shooter.AIEnabled) {
						v*=shooter.AIDispersionHandicap;
					}
					d=(h.point+v-linkedWeapon.LaunchZone.transform.position).normalized;
				}				
			}
			
			
			
			
			// Missiles leave at 30 units per second, slower than the grenade's 50, with spin
			// cleared.
			GetComponent<Rigidbody>().velocity=30f*d;
			GetComponent<Rigidbody>().angularVelocity=Vector3.zero;
			
			// Both the body and the transform start half a unit ahead of the launch zone along d.
			GetComponent<Rigidbody>().position=linkedWeapon.LaunchZone.position+0.5f*d;
			transform.position=linkedWeapon.LaunchZone.position+0.5f*d;
			
			transform.rotation=linkedWeapon.LaunchZone.rotation;
			
			isWorking=true;
			
			// Reset timers so a reused missile flies a full 4 seconds and can explode on its first
			// hit.
			counterBetweenExplosions=0f;
			counterBeforeBeDestroyed=0f;
			for (int i=0; i<InvisibleWall.invisibleWallList.Count; i++) {
				BasicFunctions.IgnoreCollisions(GetComponent<Collider>(),InvisibleWall.invisibleWallList[i].GetComponent<Collider>());
			}
		}
		
		
		void OnCollisionEnter (Collision col) {
			if (isWorking) {
				Collider c=col.collider;
				
				bool wework=true;
				// Hits on the shooter's object or its rigid body collider are skipped.
				if (lastShooter) {
					if (c.gameObject.Equals(lastShooter.gameObject)) {
						wework=false;
					}
					if (c.Equals(lastShooter.CharacterRigidBodyCollider)) {
						wework=false;
					}
				}
				
				
				if (wework&&counterBetweenExplosions<=0f) {
					counterBetweenExplosions=2f;
					
					if (explosionParticle) {
						GameObject go=Instantiate(explosionParticle,transform.position,Quaternion.identity);
						go.transform.parent=particleContainer.transform;
					}
					else {
						Debug.Log("NOTE -> Explosions use Detonator Explosion Framework. It's free, you can download in the asset store in https://www.assetstore.unity3d.com/en/#!/content/1");
					}
					
					
					
					
					// Every enemy under 6 units away receives the flat damageWhenExploding.
					for (int i=0; i<GenericEnemyBase.EnemyList.Count; i++) {
						if (Vector3.Distance(GenericEnemyBase.EnemyList[i].transform.position,transform.position)<6) {
							GenericEnemyBase.EnemyList[i].GetShooted(linkedWeapon,transform.position,transform.position,40f,damageWhenExploding,"GenericMisil -> OnCollisionEnter");
						}
					}
					
					for (int i=0; i<MainCharacter.MainCharacterList.Count; i++) {
						float distance=Vector3.Distance(MainCharacter.MainCharacterList[i].transform.position,transform.position);
						if (distance<6) {
							// Falloff is 5*(6/d)^3: 2 units gives 135 and 4 units about 16.9; a
							// distance of 0 uses 100.
							float realDamage=100;
							if (distance>0) {
								float radiusOverDistance = 6f/distance;
								realDamage=5f*Mathf.Pow(radiusOverDistance,3);
							}							
							
							MainCharacter.MainCharacterList[i].ReceiveAttack(realDamage,"GenericPhyMisil -> OnCollisionEnter");
						}
					}
					
					
					// Cleared before the sound and area trigger, so later contacts in this flight
					// are ignored and Update parks the missile.
					isWorking=false;
					
					audioGameObject.transform.position=transform.position;
					BasicFunctions.PlaySound(audioGameObject.GetComponent<AudioSource>(),audioGameObject.GetComponent<AudioSource>().clip,1f);
					
					
					
					
					CollideAllNearExplosionableObjects();
				}
			}
		}
	}
}
