/*
 * In Awake, passes this transform to the base library's DisableReceiveShadowsForAllInside.
 */
using UnityEngine;

namespace RALNEVAN.FTS
{
    public class DisableReceiveShadowsForAllInside : MonoBehaviour
    {
        private void Awake()
        {
            RALNEVAN.Basics.BasicFunctions.DisableReceiveShadowsForAllInside(this.transform);
        }
    }
}
