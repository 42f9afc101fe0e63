/*
 * Produces a vertical bob offset. Its owner runs DoBobCycle as a coroutine, which ramps the offset
 * from zero to BobAmount over BobDuration seconds and then back, while Offset returns the current
 * value.
 */
using UnityEngine;
using System.Collections;

namespace RALNEVAN.Extra
{
    [System.Serializable]
    public class RALNEVANLerpControlled
    {
        public float BobDuration;
        public float BobAmount;

        private float m_Offset;

        public RALNEVANLerpControlled()
        {
        }

        public float Offset()
        {
            return m_Offset;
        }


        /// <summary>
        /// The coroutine steps once per fixed update. For example, with BobDuration 0.2 and
        /// BobAmount 0.1, the offset is 0.05 halfway down. If BobDuration is zero or negative, both
        /// loops are skipped and the offset is simply reset to zero.
        /// </summary>
        public IEnumerator DoBobCycle()
        {
            // make the camera move down slightly

            float t = 0f;
            while (t < BobDuration)
            {
                m_Offset = Mathf.Lerp(0f, BobAmount, t / BobDuration);
                t += Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }

            // make it move back to neutral
            t = 0f;
            while (t < BobDuration)
            {
                m_Offset = Mathf.Lerp(BobAmount, 0f, t / BobDuration);
                t += Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            m_Offset = 0f;
        }
    }
}
