/*
 * Base class for enemies. Every instance adds itself to a shared static list in Awake. Subclasses
 * hook in through AwakeExtended and GetShootedExtended and override the virtual death, respawn and
 * targeting members, whose base versions do nothing or return fixed defaults. GetShooted remembers
 * the weapon that last hit the enemy, so that GetExplosionExtraForceAllowed can later ask that
 * weapon.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.Generic
{
    public class GenericEnemyBase : MonoBehaviour
    {
        protected GenericWeaponBase lastGenericWeaponBase;
        public float detectionDistance = 50f;
        public float damageWhenAttack = 10;
        public float respawnTime = 6f;

        void Awake()
        {
            // The enemy is registered before AwakeExtended runs, so subclass setup already finds
            // it in EnemyList.
            enemyList.Add(this);
            AwakeExtended();
        }

        protected virtual void AwakeExtended()
        {
        }

        public static List<GenericEnemyBase> EnemyList
        {
            get { return enemyList; }
        }

        void OnDestroy()
        {
            enemyList.Remove(this);
        }

        public void GetShooted(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, float lifeDamage, string zone)
        {
            // A null weapon leaves the stored one unchanged, so the last real weapon that hit is
            // kept.
            if (actualWeapon) lastGenericWeaponBase = actualWeapon;
            GetShootedExtended(actualWeapon, o, p, strikeSpeed, lifeDamage);
        }

        public bool GetExplosionExtraForceAllowed()
        {
            // Logs and returns false when no weapon has hit this enemy yet.
            if (!lastGenericWeaponBase)
            {
                Debug.Log("There is no lastGenericWeaponBase");
                return false;
            }
            return lastGenericWeaponBase.ExplosionExtraForceAllowed;
        }

        /// <summary>
        /// The base enemy never reports itself dead unless a subclass overrides this.
        /// </summary>
        public virtual bool GetDead()
        {
            return false;
        }

        protected virtual void GetShootedExtended(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, float lifeDamage)
        {

        }

        public virtual bool GetCanBeRespawned()
        {
            return true;
        }
        public virtual void Resurrect(Vector3 position)
        {
        }

        public virtual void SetKillerBehaviour()
        {
        }

        public virtual void Kill(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, bool forceEnemyExplosion)
        {

        }

        public virtual void SetGeneralTarget(bool hasGT, Vector3 target, float t)
        {

        }

        /// <summary>
        /// Static, so it is shared by every enemy of every derived type. It is created when the
        /// class loads, before any Awake adds to it.
        /// </summary>
        static private List<GenericEnemyBase> enemyList = new List<GenericEnemyBase>();
    }
}
