/*
 * Keeps a fixed pool of bullet-decal objects and reuses them in rotation, so hits never create
 * more than maxDecals decals. Start fills the pool once, parking each decal at
 * BasicDefines.TOO_FAR_POSITION under this object. AddDecal then moves the next pooled decal onto
 * each qualifying hit.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Basics;

namespace RALNEVAN.OneClickWeaponCreator
{
    public class DecalHandler : MonoBehaviour
    {
        public GameObject bulletDecal;
        /// <summary>
        /// Pool size; with 100, the 101st decal placed reuses the first one.
        /// </summary>
        public int maxDecals = 100;

        private List<GameObject> bulletDecalList = new List<GameObject>();

        /// <summary>
        /// Next pool slot AddDecal will use; wraps to 0 after the last slot.
        /// </summary>
        private int actualDecalIndex = 0;

        /// <summary>
        /// Assigned in Start, so anything reading it before then sees null.
        /// </summary>
        public static DecalHandler Singleton = null;

        // Use this for initialization
        void Start()
        {
            Singleton = this;

            if (bulletDecal != null)
            {
                for (int i = 0; i < maxDecals; i++)
                {
                    GameObject thisBulletDecal = GameObject.Instantiate(bulletDecal);
                    thisBulletDecal.transform.position = BasicDefines.TOO_FAR_POSITION;
                    thisBulletDecal.transform.parent = transform;
                    thisBulletDecal.name = "BulletDecall";
                    bulletDecalList.Add(thisBulletDecal);
                }
            }
            else
            {
                Debug.Log("NOTE -> bulletDecal prefab not defined, you have to add it");
            }
        }

        public void AddDecal(RaycastHit hit)
        {
            if (DecalAndParticleType.GetDecalType(hit.collider) != DecalAndParticleType.DecalType.noDecal && hit.collider && hit.collider.gameObject)
            {
                if (!bulletDecalList[actualDecalIndex])    //it went with the last object it was put on, which was destroyed
                {
                    bulletDecalList[actualDecalIndex] = GameObject.Instantiate(bulletDecal);
                    bulletDecalList[actualDecalIndex].name = "BulletDecall";
                }
                // Lifted 0.01 units off the surface along the normal, and turned so the prefab's
                // up axis matches the normal.
                bulletDecalList[actualDecalIndex].transform.position = hit.point + 0.01f * hit.normal.normalized;
                bulletDecalList[actualDecalIndex].transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                // Parenting to the hit collider makes the decal move with whatever it was placed
                // on.
                bulletDecalList[actualDecalIndex].transform.parent = hit.collider.transform;

                actualDecalIndex++;

                if (actualDecalIndex >= bulletDecalList.Count)
                {
                    actualDecalIndex = 0;
                }
            }

        }


    }
}
