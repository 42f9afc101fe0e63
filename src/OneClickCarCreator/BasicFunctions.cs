/*
 * Walks up from the given transform through its parents, starting with the transform itself, and
 * returns the first CarController found; it returns null when none exists or the transform is
 * null.
 */
using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
    public class BasicFunctions
    {
        public static CarController GetParentCarController(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                var candidate = t.gameObject.GetComponent<CarController>();
                if (candidate)
                {
                    return candidate;
                }
            }
            return null;
        }
    }
}
