/*
 * Pooled physics grenade. LaunchGrenade aims it from the weapon's launch zone at an AI target, at
 * the screen-centre hit, or along the zone's forward, then sends it off at 50 units per second.
 * Update parks it far below the scene while it is idle and retires it four seconds after launch.
 * On the first valid collision, OnCollisionEnter spawns the explosion effect and damages enemies
 * and main characters within 6 units. It then plays the sound and triggers nearby explosionable
 * objects. lastShooter and linkedWeapon are set at launch and read at impact, so LaunchGrenade
 * must run before any hit can count.
 */
using UnityEngine;
using RALNEVAN.Basics;
using RALNEVAN.Generic;

namespace RALNEVAN.OneClickWeaponCreator{
	public class GenericPhyGrenade : ExplosionableObject {
	
		/// <summary>
		/// Explosion cooldown in seconds. An explosion sets it to 2 and Update counts it back down
		/// to 0, so no second blast can happen within that time.
		/// </summary>
		private float counterBetweenExplosions=0f;
		/// <summary>
		/// Seconds since the last launch; Update stops the grenade once this reaches 4.
		/// </summary>
		private float counterBeforeBeDestroyed=0f;
		/// <summary>
		/// True only from LaunchGrenade until the explosion or the timeout; collisions are ignored
		/// while false.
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
		

		// Update is called once per frame
		void Update () {		
			
			// An idle grenade is held 99999 units below the origin, out of sight, until the next
			// launch.
			if (!isWorking) {
				transform.position=-99999f*Vector3.up;
			}
			
			
			counterBetweenExplosions-=Time.deltaTime;
			if (counterBetweenExplosions<=0) {
				counterBetweenExplosions=0f;	
			}			

			// The check comes before the increment, so the grenade retires on the first frame
			// after 4 seconds have passed.
			if (counterBeforeBeDestroyed>=4f) {
				isWorking=false;
			}
			counterBeforeBeDestroyed+=Time.deltaTime;
		}
		
		public  bool  GetIsWorking ()
		{
			return isWorking;
		}
		
		public  void  LaunchGrenade (MainCharacter shooter, GenericWeapon linkedWeapon)
		{
			
			// Prefers the camera registered by WeAreTheMainCamera. With no camera at all, the
			// launch is dropped and the grenade stays idle.
			Camera c=Camera.main;
			if (WeAreTheMainCamera.RealCamera) {
				c=WeAreTheMainCamera.RealCamera;
			}
			
			if (!c) {
				return;
			}
			
			lastShooter=shooter;
			this.linkedWeapon=linkedWeapon;
			// Fallback direction, used when no aim point is found.
			Vector3 d=linkedWeapon.LaunchZone.transform.forward;
			
			if (shooter.ThirdPersonCameraEnabled) {
				// Random offset, the same on all three axes. With Dispersion 0.05 and a roll of
				// 250/1000, it is -0.05+0.1*0.25 = -0.025 on x, y and z.
				Vector3 v=(-linkedWeapon.Dispersion+2f*linkedWeapon.Dispersion*(Random.Range(0,1000)/1000f))*Vector3.one;
				
				// An AI shooter with a target aims straight at it plus the offset. Others aim
				// where the screen-centre ray lands.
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
				// With no third-person camera and aim mode off, the grenade aims at the first hit
				// of the centre ray; with no hit, d stays the launch zone's forward.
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
			
			
			
			
			// Speed is 50 units per second along d. Spin is cleared so a reused grenade starts
			// with no leftover rotation.
			GetComponent<Rigidbody>().velocity=50f*d;
			GetComponent<Rigidbody>().angularVelocity=Vector3.zero;
			
			// The Rigidbody and the transform both get the start point, half a unit ahead of the
			// launch zone, so physics and rendering agree this frame.
			GetComponent<Rigidbody>().position=linkedWeapon.LaunchZone.position+0.5f*d;
			transform.position=linkedWeapon.LaunchZone.position+0.5f*d;
			
			transform.rotation=linkedWeapon.LaunchZone.rotation;
			
			isWorking=true;
			
			// Both timers reset, so a reused grenade gets a full 4 seconds and may explode at
			// once.
			counterBetweenExplosions=0f;
			counterBeforeBeDestroyed=0f;
			// Every registered invisible wall's collider is passed with this grenade's collider to
			// BasicFunctions.IgnoreCollisions.
			for (int i=0; i<InvisibleWall.invisibleWallList.Count; i++) {
				BasicFunctions.IgnoreCollisions(GetComponent<Collider>(),InvisibleWall.invisibleWallList[i].GetComponent<Collider>());
			}
		}
		
		
		void OnCollisionEnter (Collision col) {
			if (isWorking) {
				Collider c=col.collider;
				
				bool wework=true;
				// Touching the shooter's object or its rigid body collider never detonates the
				// grenade.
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
					
					
					
					
					// Enemies closer than 6 units take the fixed damageWhenExploding, 100 unless
					// changed.
					for (int i=0; i<GenericEnemyBase.EnemyList.Count; i++) {
						if (Vector3.Distance(GenericEnemyBase.EnemyList[i].transform.position,transform.position)<6) {
							GenericEnemyBase.EnemyList[i].GetShooted(linkedWeapon,transform.position,transform.position,40f,damageWhenExploding,"GenericPhyGrenade -> OnCollisionEnter");
						}
					}
					
					for (int i=0; i<MainCharacter.MainCharacterList.Count; i++) {
						float distance=Vector3.Distance(MainCharacter.MainCharacterList[i].transform.position,transform.position);
						if (distance<6) {
							// Character damage falls with the cube of distance, 5*(6/d)^3. At 3
							// units that gives 40 and at 5 units about 8.6; a distance of exactly
							// 0 uses a flat 100.
							float realDamage=100;
							if (distance>0) {
								float radiusOverDistance = 6f/distance;
								realDamage=5f*Mathf.Pow(radiusOverDistance,3);
							}							
							
							MainCharacter.MainCharacterList[i].ReceiveAttack(realDamage,"GenericPhyGrenade -> OnCollisionEnter");
						}
					}
					
					
					// Cleared before the area trigger below, so this grenade ignores further
					// collisions and Update parks it on the next frame.
					isWorking=false;
					
					audioGameObject.transform.position=transform.position;
					BasicFunctions.PlaySound(audioGameObject.GetComponent<AudioSource>(),audioGameObject.GetComponent<AudioSource>().clip,1f);
					
					
					
					
					CollideAllNearExplosionableObjects();
				}
			}
		}
	}
}
