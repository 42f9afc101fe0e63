/*
 * Colors and scales the on-screen crosshair, and can auto-fire the main character's weapon,
 * depending on whether the ray through the screen centre crosses an enemy. The ray test runs at
 * most every half second, and its result is held in enemyDetected for the frames in between. A
 * GUITexture is used if present, otherwise a UI Image.
 */
using UnityEngine;
using RALNEVAN.Basics;
using UnityEngine.UI;

namespace RALNEVAN.OneClickWeaponCreator {
	public class GenericCrosshair : MonoBehaviour {
		
		public Color daySceneColor = Color.white;
		public Color nightSceneColor = Color.black;
		public Color enemyDetectedColor = Color.yellow;
		
		public float enemyDetectedSCale = 3.0f;
		public float normalScale = 1.5f;
		
		private Vector3 baseScale = Vector3.zero;
		private float scaleMultiplier = 1.0f;
		/// <summary>
		/// Seconds until the next ray test; it starts at 0, so the first Update tests at once.
		/// </summary>
		private float counterBetweenRays = 0;
		private bool enemyDetected = false;
		// Use this for initialization
		void Start () {
			baseScale = transform.localScale;
		}
		
		// Update is called once per frame
		void Update () {
			Camera cam = Camera.main;
			if (WeAreTheMainCamera.RealCamera) {
				cam = WeAreTheMainCamera.RealCamera;
			}
			if (!cam) {
				return;
			}
			if (!MainCharacter.Singleton) {
				return;
			}
			
			if (counterBetweenRays <= 0) {
				counterBetweenRays = 0.5f;
				enemyDetected = false;
				
				if (cam) {
					Ray ray = cam.ScreenPointToRay( new Vector2(0.5f * Screen.width, 0.5f * Screen.height));
					RaycastHit[] hits;
					// Every hit along the ray counts, not just the nearest, so an enemy behind a
					// wall still sets detection; only the main character's own collider is
					// skipped.
					hits = Physics.RaycastAll(ray);
					foreach (RaycastHit h in hits) {
						if (MainCharacter.Singleton) {
							if (!h.collider.Equals(MainCharacter.Singleton.CharacterRigidBodyCollider)) {
								if (BasicFunctions.GetParentGenericEnemyBase(h.collider.transform)) {
									enemyDetected = true;
								}
							}
						}
					}
				}
				else {
					Debug.Log ("NOTE -> you don't have any camera in the scene, perhaps you forget to add a MainCharacter?");
				}
			}
			if (MainCharacter.Singleton.automaticShootOnEnemies) {
				if (enemyDetected) {	
					// Runs every frame while the last test found an enemy, so firing goes on for
					// up to half a second after the enemy leaves the centre.
					MainCharacter.Singleton.ForceShoot();
				}
			}
			counterBetweenRays -= Time.deltaTime;
			
			if (GetComponent<GUITexture>()) {
				Color c = GetComponent<GUITexture>().color;
				if (enemyDetected) {
					c = enemyDetectedColor;
					// Time.time is the interpolation factor, and Lerp clamps it to 1. At Time.time
					// 0.5 the multiplier moves halfway to the target; after the first second of
					// play it takes the target value at once.
					scaleMultiplier = Mathf.Lerp(scaleMultiplier, enemyDetectedSCale, Time.time);
				}
				else {
					if (GenericSceneConfiguration.Singleton && GenericSceneConfiguration.Singleton.NightScene) {
						c = nightSceneColor;
					}
					else {
						c = daySceneColor;
					}
					scaleMultiplier = Mathf.Lerp(scaleMultiplier, normalScale, Time.time);
				}
				GetComponent<GUITexture>().color = c;
				Vector3 s = baseScale;
				s.x = scaleMultiplier * baseScale.x;
				// Height comes from the base width times BasicFunctions.GetAspectRatio, not from
				// baseScale.y as in the Image branch below.
				s.y = scaleMultiplier * baseScale.x * BasicFunctions.GetAspectRatio();
				transform.localScale = s;
			}
			else if (GetComponent<Image>()) {
				Color c = GetComponent<Image>().color;
				if (enemyDetected) {
					c = enemyDetectedColor;
					scaleMultiplier = Mathf.Lerp(scaleMultiplier, enemyDetectedSCale, Time.time);
				}
				else {
					if (GenericSceneConfiguration.Singleton && GenericSceneConfiguration.Singleton.NightScene) {
						c = nightSceneColor;
					}
					else {
						c = daySceneColor;
					}
					scaleMultiplier = Mathf.Lerp(scaleMultiplier, normalScale, Time.time);
				}
				GetComponent<Image>().color = c;
				Vector3 s = baseScale;
				s.x = scaleMultiplier * baseScale.x;
				s.y = scaleMultiplier * baseScale.y;
				transform.localScale = s;
			}
		}
	}
}
