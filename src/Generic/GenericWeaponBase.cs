using UnityEngine;

namespace RALNEVAN.Generic
{
    /// <summary>
    /// Base of everything that hurts: bullets, explosives and weapons. damage is the force a hit
    /// carries; the two flags tell a hit enemy whether the blow may push it further or blow it
    /// into pieces.
    /// </summary>
    public class GenericWeaponBase : MonoBehaviour
    {
        public float damage = 100f;
        public bool ExplosionExtraForceAllowed = true;
        public bool MeatExplosionAllowed = true;
    }
}
