/*
 * Tags colliders with the decal and particle kind to use when they are hit, and spreads one
 * component's settings down its hierarchy to colliders that have none. Lookups fall back to weapon
 * decals and metal particles for colliders with no component.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator {
	public class DecalAndParticleType : MonoBehaviour {
		public enum DecalType {noDecal = 0,
							   weapon = 1};
		public enum ParticleType {noParticle = 0,
			                      wood = 1,
							      metal = 2,
			                      ground = 3,
								  blood = 4};
		
		public DecalType decalType;
		public ParticleType particleType;
		
		// Use this for initialization
		void Start () {
			PropagateToAllOfOurChildrens(this.transform, decalType, particleType);
		}
		
		public static DecalType GetDecalType(Collider c) {
			DecalAndParticleType d = c.gameObject.GetComponent<DecalAndParticleType>();
			if (d) {
				return d.decalType;
			}
			return DecalType.weapon;
		}
		
		/// <summary>
		/// Recursive walk over src and every descendant: a transform gets a new component only if
		/// it has a collider and no component yet. Existing components keep their own values, but
		/// the walk still goes on below them using the caller's values.
		/// </summary>
		public static void PropagateToAllOfOurChildrens(Transform src, DecalType decalType, ParticleType particleType) {	//propagate only if we have a collider and doesn't have a decal script assigned
			if (src.GetComponent<Collider>() && !(src.GetComponent<DecalAndParticleType>())) {
				DecalAndParticleType d = src.gameObject.AddComponent<DecalAndParticleType>();
				d.decalType = decalType;
				d.particleType = particleType;
			}
			foreach(Transform child in src) {
				PropagateToAllOfOurChildrens(child, decalType, particleType);
			}		
		}
		
		public static ParticleType GetParticleType(Collider c) {
			DecalAndParticleType d = c.gameObject.GetComponent<DecalAndParticleType>();
			if (d) {
				return d.particleType;
			}
			return ParticleType.metal;
		}
	}
}
