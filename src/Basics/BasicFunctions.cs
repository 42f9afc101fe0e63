/*
 * Static helpers shared by every system: lookups by name among the descendants of a transform,
 * containers found by name or made at the root, lookups that walk up the parents for a component,
 * collision, rigidbody, layer and shadow helpers for whole hierarchies, sounds, the HUD's basic
 * message, the difficulty multiplier and the screen's aspect ratio.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;

namespace RALNEVAN.Basics
{
	public static class BasicFunctions
	{
		/// <summary>
		/// Depth first through the descendants of t, inactive ones included; t itself is not
		/// checked. Returns null when no descendant has the name.
		/// </summary>
		public static Transform GetTransformInChildsByName(Transform t, string name)
		{
			foreach (Transform child in t)
			{
				if (child.name == name)
				{
					return child;
				}

				Transform found = GetTransformInChildsByName(child, name);
				if (found)
				{
					return found;
				}
			}

			return null;
		}

		public static GameObject GetGameObjectInChildsByName(Transform t, string name)
		{
			Transform found = GetTransformInChildsByName(t, name);
			if (found)
			{
				return found.gameObject;
			}

			return null;
		}

		/// <summary>
		/// Signed angle in degrees, -180 to 180, from a to b about the world up axis.
		/// </summary>
		public static float GetAngleBetweenTwoVector(Vector3 a, Vector3 b)
		{
			return Vector3.SignedAngle(a, b, Vector3.up);
		}

		/// <summary>
		/// Returns the active object with that name, or makes a new empty one at the root.
		/// </summary>
		public static GameObject CreateContainerIfNotExists(string name)
		{
			GameObject container = GameObject.Find(name);
			if (!container)
			{
				container = new GameObject(name);
			}

			return container;
		}

		public static Vector3 GetCentroid(List<Transform> transformList)
		{
			Vector3 centroid = Vector3.zero;
			for (int i = 0; i < transformList.Count; i++)
			{
				centroid += transformList[i].position;
			}

			return centroid / transformList.Count;
		}

		public static void SetIgnoreRaycastLayer(GameObject go)
		{
			go.layer = LayerMask.NameToLayer("Ignore Raycast");
		}

		public static void SetIgnoreRaycastLayerForAllChildBoxCollidersInside(Transform t)
		{
			foreach (BoxCollider boxCollider in t.GetComponentsInChildren<BoxCollider>(true))
			{
				SetIgnoreRaycastLayer(boxCollider.gameObject);
			}
		}

		public static void DisableCastShadowsForAllInside(Transform t)
		{
			foreach (Renderer actualRenderer in t.GetComponentsInChildren<Renderer>(true))
			{
				actualRenderer.shadowCastingMode = ShadowCastingMode.Off;
			}
		}

		public static void DisableReceiveShadowsForAllInside(Transform t)
		{
			foreach (Renderer actualRenderer in t.GetComponentsInChildren<Renderer>(true))
			{
				actualRenderer.receiveShadows = false;
			}
		}

		/// <summary>
		/// By name, for colliders that carry no MainCharacter component: the player's own object
		/// and its CharacterRigidBody child.
		/// </summary>
		public static bool GetIsMainCharacter(string name)
		{
			return name == "MainCharacter" || name == "CharacterRigidBody";
		}

		/// <summary>
		/// Shows the volume swept by a CapsuleCast(start, end, radius, direction, distance) as a
		/// capsule without collider, built into shape on the first call and reused after.
		/// </summary>
		public static void RenderVolume(ref Transform shape, Vector3 start, Vector3 end, float radius, Vector3 direction, float distance)
		{
			if (!shape)
			{
				GameObject primitive = GameObject.CreatePrimitive(PrimitiveType.Capsule);
				Object.DestroyImmediate(primitive.GetComponent<Collider>());
				primitive.name = "RenderVolume";
				shape = primitive.transform;
			}

			Vector3 sweptEnd = end + distance * direction.normalized;
			Vector3 axis = sweptEnd - start;

			shape.position = 0.5f * (start + sweptEnd);
			shape.rotation = Quaternion.FromToRotation(Vector3.up, axis);
			shape.localScale = new Vector3(2 * radius, 0.5f * axis.magnitude + radius, 2 * radius);
		}

		public static void DestroyAllChildsCollidersThatNotAreTriggers(Transform t)
		{
			foreach (Collider actualCollider in t.GetComponentsInChildren<Collider>(true))
			{
				if (!actualCollider.isTrigger)
				{
					Object.Destroy(actualCollider);
				}
			}
		}

		/// <summary>
		/// Adds to the list the MeshFilter of every descendant of t that has one.
		/// </summary>
		public static void GetMeshFilterChildListInATransform(Transform t, ref List<MeshFilter> meshFilterList)
		{
			foreach (Transform child in t)
			{
				MeshFilter meshFilter = child.GetComponent<MeshFilter>();
				if (meshFilter)
				{
					meshFilterList.Add(meshFilter);
				}

				GetMeshFilterChildListInATransform(child, ref meshFilterList);
			}
		}

		public static GenericVehicleController GetParentGenericVehicleController(Transform t)
		{
			return GetParentComponent<GenericVehicleController>(t);
		}

		public static MainCharacter GetParentMainCharacter(Transform t)
		{
			return GetParentComponent<MainCharacter>(t);
		}

		public static GenericEnemyBase GetParentGenericEnemyBase(Transform t)
		{
			return GetParentComponent<GenericEnemyBase>(t);
		}

		/// <summary>
		/// The nearest T on t itself or up through its parents, inactive ones included; null past
		/// the root.
		/// </summary>
		static T GetParentComponent<T>(Transform t) where T : Component
		{
			for (Transform actualTransform = t; actualTransform != null; actualTransform = actualTransform.parent)
			{
				T found = actualTransform.gameObject.GetComponent<T>();
				if (found)
				{
					return found;
				}
			}

			return null;
		}

		public static void IgnoreCollisions(Collider a, Collider b)
		{
			Physics.IgnoreCollision(a, b);
		}

		/// <summary>
		/// Physics.IgnoreCollision(c, col, ignore) for every collider c under t, t's own included.
		/// </summary>
		public static void IgnoreCollisionsWith(Transform t, Collider col, bool ignore)
		{
			foreach (Collider actualCollider in t.GetComponentsInChildren<Collider>(true))
			{
				Physics.IgnoreCollision(actualCollider, col, ignore);
			}
		}

		public static void PlaySound(AudioSource audioSource, AudioClip clip, float volume = 1f)
		{
			audioSource.clip = clip;
			audioSource.volume = volume;
			audioSource.Play();
		}

		public static void StopSound(AudioSource audioSource)
		{
			audioSource.Stop();
		}

		/// <summary>
		/// The rigidbodies under t (t's own included) become physical, as for a ragdoll.
		/// </summary>
		public static void ActivateChildsRigidBody(Transform t)
		{
			foreach (Rigidbody actualRigidbody in t.GetComponentsInChildren<Rigidbody>())
			{
				actualRigidbody.isKinematic = false;
			}
		}

		public static void DeactivateChildsRigidBody(Transform t)
		{
			foreach (Rigidbody actualRigidbody in t.GetComponentsInChildren<Rigidbody>())
			{
				actualRigidbody.isKinematic = true;
			}
		}

		public static void StopChildsRigidBody(Transform t)
		{
			foreach (Rigidbody actualRigidbody in t.GetComponentsInChildren<Rigidbody>())
			{
				actualRigidbody.velocity = Vector3.zero;
				actualRigidbody.angularVelocity = Vector3.zero;
			}
		}

		/// <summary>
		/// Every rigidbody under t within one unit of the hit point p moves at speed along the
		/// shot, from o towards p.
		/// </summary>
		public static void SetVelocityToAllChildsInRadiusOfPosition(Transform t, Vector3 o, Vector3 p, float speed)
		{
			Vector3 velocity = speed * (p - o).normalized;
			foreach (Rigidbody actualRigidbody in t.GetComponentsInChildren<Rigidbody>())
			{
				if (Vector3.Distance(actualRigidbody.position, p) <= 1f)
				{
					actualRigidbody.velocity = velocity;
				}
			}
		}

		/// <summary>
		/// Scales the damage the player receives: 0.5 on easy, 1 on medium and 2 on hard.
		/// </summary>
		public static float GetDifficultyMultiplier()
		{
			switch (GenericSceneConfiguration.DIFFICULTY_MODE)
			{
				case GenericSceneConfiguration.Difficulty.easy:
					return 0.5f;
				case GenericSceneConfiguration.Difficulty.hard:
					return 2f;
				default:
					return 1f;
			}
		}

		/// <summary>
		/// Screen width over height, 1.78 for 1280x720.
		/// </summary>
		public static float GetAspectRatio()
		{
			return (float)Screen.width / Screen.height;
		}

		public static void ShowBasicMessage(string text, float time)
		{
			if (MainHUD.Singleton)
			{
				MainHUD.Singleton.ShowBasicMessage(text, time);
			}
		}
	}
}
