/*
 * Plain data holder with no behavior; every field is public and starts at zero.
 */
using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
    public class SkidMarkSection
    {
        public Vector3 pos = Vector3.zero;
        public Vector3 normal = Vector3.zero;
        public Vector4 tangent = Vector4.zero;
        public float intensity;
        public Vector3 posl = Vector3.zero;
        public Vector3 posr = Vector3.zero;
        public int lastIndex;
    }
}
