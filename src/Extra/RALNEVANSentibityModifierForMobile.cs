/*
 * On Start, copies the inspector-set X and Y sensitivities into static fields of
 * RALNEVANFirstPersonController. Because the fields are static, every controller shares these
 * values.
 */
using UnityEngine;
using RALNEVAN.Characters.FirstPerson;

namespace RALNEVAN.Extra
{
    [System.Serializable]
    public class RALNEVANSentibityModifierForMobile : MonoBehaviour
    {
        public float XSentibity = 1.0f;
        public float YSentibity = 0.25f;

        // Use this for initialization
        void Start()
        {
            RALNEVANFirstPersonController.XSENSITIBITY = XSentibity;
            RALNEVANFirstPersonController.YSENSITIBITY = YSentibity;
        }
    }
}
