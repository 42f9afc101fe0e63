/*
 * Sets this object's material alpha to the inherited Fading value on every update, using the
 * StartExtended and UpdateExtended hooks it overrides from GuiGeneric.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
    public class NormalMaterial : GuiGeneric
    {
        private Material material;

        protected override void StartExtended()
        {
            if (GetComponent<Renderer>() != null)
            {
                material = GetComponent<Renderer>().material;
            }
        }


        /// <summary>
        /// This runs only if a material was cached at start, so objects without a Renderer are
        /// skipped. Color is a struct, so the code copies it, changes the alpha and writes the
        /// whole color back.
        /// </summary>
        void UpdateFading()
        {
            if (material != null)
            {
                Color _color = GetComponent<Renderer>().material.color;
                _color.a = Fading;
                GetComponent<Renderer>().material.color = _color;
            }
        }

        protected override void UpdateExtended()
        {
            UpdateFading();
        }
    }
}
