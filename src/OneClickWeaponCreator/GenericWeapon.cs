/*
 * Weapon component read by characters and projectiles. At Awake it finds its Model, LaunchZone and
 * WeaponFlash children and builds a shot sound pool. It tracks the magazine count between 0 and
 * MaxBullets. Each NewShoot shows a muzzle flash for 0.2 seconds and plays a pooled sound.
 * Projectiles read LaunchZone and Dispersion from it to place and aim themselves.
 */
using UnityEngine;
using RALNEVAN.Basics;
using RALNEVAN.Generic;
using RALNEVAN.SpecialInput;

namespace RALNEVAN.OneClickWeaponCreator{
	public class GenericWeapon : GenericWeaponBase {
		public enum WeaponType {
			basicGun=0,
			shotgun,
			rifle,
			machinegun,
			bazooka,
			grenadeLauncher,
			noWeapon
		}
		
		public string weaponName = "Generic Weapon";
		
		
		
		public float Damage=40f;
		public int MaxBullets=30;
		public int ActualBullets=30;
		public int BulletsPerShoot=1;
		/// <summary>
		/// Half-width of the random per-axis offset that projectiles add to their aim point.
		/// </summary>
		public float Dispersion=0.05f;
		public float ShootSpeed=2f;
		public float ShootMinTime=0;
		public float RecoilSpeed=1f;
		
		/// <summary>
		/// The Vector2 literal converts to a Vector3 with z set to 0.
		/// </summary>
		public Vector3 aimOffset=new Vector2(-0.085f,0);
		public Vector3 aimRotation=Vector3.zero;
		public float aimFOV=31;
		
		public bool RecoilEnabled;
		
		public WeaponType weaponType;
		
		public GameObject Model;

		[HideInInspector]
		public MainCharacter linkedMainCharacter;
		
		private Transform launchZone;
		private Transform WeaponFlash;
		private float flashTime=0;
		
		public AudioClip shootSound;
		private SoundPool shootSoundPool;
		
		void  Awake ()
		{
			// Children are looked up by exact name; the Model found here replaces any inspector
			// value.
			Model=BasicFunctions.GetTransformInChildsByName(transform,"Model").gameObject;
			launchZone=BasicFunctions.GetTransformInChildsByName(transform,"LaunchZone");
			WeaponFlash=BasicFunctions.GetTransformInChildsByName(transform,"WeaponFlash");
			
			// The launch zone marker only gives a position and direction, so its renderer is
			// hidden.
			if (launchZone&&launchZone.GetComponent<Renderer>()) {
				 launchZone.GetComponent<Renderer>().enabled=false;	
			}

			// The pool gets 24 entries built from shootSound under this object's name.
			shootSoundPool=gameObject.AddComponent<SoundPool>();
			shootSoundPool.CreatePool(gameObject.name,shootSound,24);
		}
	
		
		public void Reload() {
			ActualBullets=MaxBullets;
		}

		public void ReloadOne ()
		{
			// Adds one and clamps: with MaxBullets 30, 29 becomes 30 and 30 stays 30.
			ActualBullets+=1;
			if (ActualBullets>=MaxBullets) {
				ActualBullets=MaxBullets;
			}
		}
		
		
		public  bool  GetWeNeedAmmo ()
		{
			if (ActualBullets<=0) {
				return true;
			}
			
			return false;
		}
		

		public void DecreaseActualWeaponActualBullets(string zone) {
			// Clamped at 0, so firing on an empty magazine leaves it at 0.
			ActualBullets--;
			if (ActualBullets<=0) {
				ActualBullets=0;
			}
		}
		
		public Transform LaunchZone{
			get{
				return launchZone;
			}
		}
		
		
		void  OnDisable ()
		{
			if (WeaponFlash) {
				WeaponFlash.GetComponent<Renderer>().enabled=false;
			}
		}		
		
		
		
		public  void  NewShoot (MainCharacter linkedMainCharacter)
		{
			// Remembers the shooter, then starts a 0.2 second flash with a random spin around the
			// flash's local y axis.
			this.linkedMainCharacter=linkedMainCharacter;
			flashTime=0.2f;
			if (WeaponFlash) {
				WeaponFlash.transform.Rotate(new Vector3(0,UnityEngine.Random.Range(0,360),0),Space.Self);
				WeaponFlash.GetComponent<Renderer>().enabled=true;
			}

			shootSoundPool.Play(1f);
		}
		
		void  Update ()
		{
			if (WeaponFlash) {
				// flashTime keeps falling below 0 between shots; any value above 0 keeps the flash
				// renderer on.
				if (flashTime>0) {
					WeaponFlash.GetComponent<Renderer>().enabled=true;
				}
				else {
					WeaponFlash.GetComponent<Renderer>().enabled=false;
				}
			}
			flashTime-=Time.deltaTime;
		}
	}
	
}
