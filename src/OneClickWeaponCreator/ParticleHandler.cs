/*
 * Spawns short-lived hit particles. AddParticle reads the particle type of the struck collider,
 * sends metal hits to NewSpark and blood hits to NewBlood, and spawns nothing for other types.
 * Each particle is parented to a container created in Awake and destroyed after half a second.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
    public class ParticleHandler : MonoBehaviour
    {
        public GameObject sparkParticle;
        public GameObject bloodParticle;
        public static ParticleHandler Singleton=null;
        private GameObject particleContainer;

        // Use this for initialization
        void Awake()
        {
            Singleton = this;
            // Creates a new _PARTICLES object on every Awake rather than reusing an existing one.
            particleContainer = new GameObject("_PARTICLES");
        }
        public void AddParticle(RaycastHit hit)
        {
            if (hit.collider&&hit.collider.gameObject)
            {
                switch (DecalAndParticleType.GetParticleType(hit.collider))
                {
                    case DecalAndParticleType.ParticleType.noParticle:

                        break;

                    case DecalAndParticleType.ParticleType.metal:

                          // Goes through the static Singleton, so the particle lands in the
                          // container of the most recently woken handler.
                          Singleton.NewSpark(hit.point, hit.normal);
                        break;

                    case DecalAndParticleType.ParticleType.wood:

                        break;

                    case DecalAndParticleType.ParticleType.ground:

                        break;

                    case DecalAndParticleType.ParticleType.blood:

                        Singleton.NewBlood(hit.point, hit.normal);
                        break;

                    default:


                        break;
                }
            }
        }
        public void NewSpark(Vector3 hitPoint, Vector3 hitNormal)
        {
            if (sparkParticle)
            {
                // Each axis is jittered by up to 0.15 units either way, so repeated sparks on one
                // spot do not overlap exactly.
                Vector3 displacement = new Vector3(0.15f * Random.Range(-1.0f, 1.0f), 0.15f * Random.Range(-1.0f, 1.0f), 0.15f * Random.Range(-1.0f, 1.0f));
                // The rotation maps the prefab's up axis onto the surface normal.
                GameObject thisParticle = Object.Instantiate(sparkParticle, hitPoint + displacement, Quaternion.FromToRotation(Vector3.up, hitNormal));
                thisParticle.transform.parent = particleContainer.transform;
                Destroy(thisParticle, 0.5f);
            }
        }
        public void NewBlood(Vector3 hitPoint, Vector3 hitNormal)
        {
            if (bloodParticle)
            {
                GameObject thisParticle = Object.Instantiate(bloodParticle, hitPoint, Quaternion.FromToRotation(Vector3.up, hitNormal));
                thisParticle.transform.parent = particleContainer.transform;
                Destroy(thisParticle, 0.5f);
            }
        }
    }
}
