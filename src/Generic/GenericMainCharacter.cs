using UnityEngine;

namespace RALNEVAN.Generic
{
    /// <summary>
    /// Base of the playable characters. The one that is not driven by AI is the GenericSingleton,
    /// and its per-frame work comes through UpdateExtended.
    /// </summary>
    public class GenericMainCharacter : MonoBehaviour
    {
        public enum cAIType
        {
            noAI,
            partner,
            enemy
        };

        public enum cControllableType
        {
            continuous,
            land,
            air
        };

        public static GenericMainCharacter GenericSingleton = null;

        public bool AIEnabled = false;
        public cAIType AIType = cAIType.noAI;
        public cControllableType controllableType = cControllableType.continuous;

        void Awake()
        {
            if (!AIEnabled) GenericSingleton = this;
        }

        void Update()
        {
            if (!AIEnabled) GenericSingleton = this;
            UpdateExtended();
        }

        public virtual bool GetHaveRecenltyShooteed()
        {
            return false;
        }

        protected virtual void UpdateExtended()
        {
        }
    }
}
