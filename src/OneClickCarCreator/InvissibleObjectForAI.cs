/*
 * Empty marker component: open-circuit AI cars never swerve away from colliders that carry it.
 */
using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
    public class InvissibleObjectForAI : MonoBehaviour
    {
    
    }
}
