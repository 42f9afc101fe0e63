using UnityEngine;
using RALNEVAN.Generic;
using RALNEVAN.Basics;

namespace RALNEVAN.OneClickWeaponCreator {
	public class GenericPhyBullet : GenericWeaponBase {
		private Vector3 lastPosition;
		private float lifeTime;
		private float timeBeforeShowing = 0f;
		private GenericWeapon linkedWeapon = null;
		public GenericWeapon LinkedWeapon {
			get {
				return linkedWeapon;
			}
		}
		
		private Transform Weapon_Bullet;	//we have to hide the bullet the first frame
		private float maxRayCastDistance = 900.0f;
		// Use this for initialization
		void Start () {
			lastPosition = transform.position;
			Weapon_Bullet = BasicFunctions.GetTransformInChildsByName(transform, "Weapon_Bullet");
			if (Weapon_Bullet)
				Weapon_Bullet.gameObject.GetComponent<Renderer>().enabled = false;
			GetComponent<Rigidbody>().mass = 0.001f;	//we need bullets with low mass in order to throw grenades to enemies
		}
		
		public void ShootBullet(MainCharacter shooter, GenericWeapon linkedWeapon, float lifeTime, float dispersionFactor, Quaternion rotation) {
			Camera cam = Camera.main;
			if (WeAreTheMainCamera.RealCamera) {
				cam = WeAreTheMainCamera.RealCamera;
			}
			if (!cam) {
				return;
			}
			
			this.linkedWeapon = linkedWeapon;
			this.lifeTime = lifeTime;
			Transform t = null;
			t = shooter.GetActualWeaponLaunchZone();
			if (t) {
				Vector3 dispersion = (-dispersionFactor + 2 * dispersionFactor * Random.Range(0, 1000) / 1000) * Vector3.one;
				if (shooter.AIEnabled) {
					dispersion *= shooter.AIDispersionHandicap;
				}
				Vector3 forward = t.transform.forward;	//this is the forward if we have a third person camera
				if (shooter.ThirdPersonCameraEnabled) {
					if (shooter.AIEnabled && shooter.actualAITarget) {
						forward = (shooter.actualAITarget.transform.position + dispersion - t.transform.position).normalized;
					}
					else {
						Ray ray = cam.ScreenPointToRay( new Vector2(0.5f * Screen.width, 0.5f * Screen.height));
						RaycastHit[] hits;
						hits = Physics.RaycastAll(ray);
						float nearest = float.MaxValue;	//RaycastAll gives its hits in no order, so we aim at the nearest one
						foreach (RaycastHit h in hits) {
							if (!h.collider.Equals(shooter.CharacterRigidBodyCollider) && h.distance < nearest) {
								if (Vector3.Distance (transform.position, h.point) < maxRayCastDistance) {
									nearest = h.distance;
									forward = (h.point + dispersion - t.transform.position).normalized;
								}
							}
						}
					}
				}
				else {//if we have a first person camera, but it hasn't aim enabled we have to use Physics.Raycast because we are really close to the position of the gun and mesh collider would get muster
					if (!shooter.AimEnabled) {
						Ray ray = cam.ScreenPointToRay( new Vector2(0.5f * Screen.width, 0.5f * Screen.height));
						RaycastHit hit;
						if (Physics.Raycast(ray, out hit)) {
							if (Vector3.Distance (transform.position, hit.point) < maxRayCastDistance) {
								forward = (hit.point + dispersion - t.transform.position).normalized;
							}
						}
					}	
				}
				transform.position = t.transform.position;
				lastPosition = transform.position;
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				GetComponent<Rigidbody>().velocity = 90f * forward;	//we want fast bullets
				transform.rotation = rotation;	//we need rotation to be the same as the rotation used for the ray (instead of used the same rotation as the gun launch zone)
				transform.forward = t.forward;	//we need ot be the same forward as the launch zone in order to throw grenades
				GetComponent<TrailRenderer>().Reset(this);
				timeBeforeShowing = 0;
				if (Weapon_Bullet)
					Weapon_Bullet.gameObject.GetComponent<Renderer>().enabled = false;	//everytime that we shoot we have to hide the bullet, so if the first frame was visible, since the second won't, we are ok
				for (int i = 0; i < InvisibleWall.invisibleWallList.Count; i++) {
					BasicFunctions.IgnoreCollisions(GetComponent<Collider>(), InvisibleWall.invisibleWallList[i].GetComponent<Collider>());
				}
				if (shooter.AIEnabled) {
					BasicFunctions.IgnoreCollisions(GetComponent<Collider>(), shooter.GetComponent<Collider>());
				}
			}
			else {
				Debug.Log ("NOTE -> no launchZone defined, you have to add it");
			}
		}
		
		private void OnCollisionEnter( Collision col ) {
			MainCharacter sm = BasicFunctions.GetParentMainCharacter(col.collider.transform);
			if (sm) {
				if (!linkedWeapon.linkedMainCharacter.Equals(sm)) {
					sm.ReceiveAttack(linkedWeapon.Damage, "GenericPhyBullet -> OnCollisionEnter");
				}
			}
			if (col.collider.GetComponent<GenericPhyBullet>()) {
				return;
			}
			ThrowRay();
			if (lifeTime > 0) {
				lifeTime = 0.25f;
			}
		}
		
		private void ThrowRay() {	//if the bullet is so fast and it is between the barrel and the target we need to see if the bullets does an impact somewhere
			Vector3 direction = (transform.position - lastPosition).normalized + 0.001f * Vector3.up;
			Ray ray = new Ray(lastPosition, direction);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, Vector3.Distance(lastPosition, transform.position)) && !hit.collider.GetComponent<GenericPhyBullet>()) {	//the ray spans the whole step, so it reaches this bullet too
				if (MainCharacter.Singleton) {
					MainCharacter.Singleton.CatchBulletHit(hit);
					lifeTime = 0;
				}
			}
			lastPosition = transform.position;
		}
		
		void Update () {
			if (Weapon_Bullet) {
				Weapon_Bullet.gameObject.GetComponent<Renderer>().enabled = (timeBeforeShowing < 0);
			}
			timeBeforeShowing -= Time.deltaTime;
		}
		
		void FixedUpdate () {
			transform.forward = (transform.position - lastPosition).normalized + 0.001f * Vector3.up; //last element is for avoid null direction
			ThrowRay();
			
			GetComponent<TrailRenderer>().enabled = (MainCharacter.Singleton && MainCharacter.Singleton.GetBulletTimeEnabled());
	
			lifeTime -= Time.deltaTime;
			if (lifeTime <= 0) {
				lifeTime = 0;
				gameObject.SetActive(false);
			}
		}
	}
}
