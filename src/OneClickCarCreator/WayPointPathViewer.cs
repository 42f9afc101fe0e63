/*
 * Empty component with no behaviour of its own.
 */
using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
    public class WayPointPathViewer : MonoBehaviour
    {

    }
}
