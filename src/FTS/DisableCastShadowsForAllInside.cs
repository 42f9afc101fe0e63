/*
 * In Awake, passes this transform to the base library's DisableCastShadowsForAllInside.
 */
using UnityEngine;

namespace RALNEVAN.FTS
{
    public class DisableCastShadowsForAllInside : MonoBehaviour
    {
        private void Awake()
        {
            RALNEVAN.Basics.BasicFunctions.DisableCastShadowsForAllInside(this.transform);
        }
    }
}
