/*
 * Empty marker component: closed-circuit AI cars steer off colliders carrying it when they are
 * beside them.
 */
using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
    public class SpecificAIWall : MonoBehaviour 
    {
    
    }
}
