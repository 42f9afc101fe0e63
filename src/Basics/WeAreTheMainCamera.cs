/*
 * Decides which camera counts as the active one. The camera on this object stores itself in a
 * static field each time it comes on. RealCamera returns an assigned primaryCamera if there is one, otherwise that
 * stored camera, and Camera.main when no camera has been stored.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
    public class WeAreTheMainCamera : MonoBehaviour
    {
        public static Camera primaryCamera = null;
        private static Camera realCamera;

        void OnEnable()
        {
            realCamera = GetComponent<Camera>();
        }

        public static Camera RealCamera
        {
            get
            {

                if (realCamera == null)
                {
                    return Camera.main;
                }

                realCamera.GetComponent<Camera>().enabled = (primaryCamera==null);
                if (primaryCamera != null)
                {
                    return primaryCamera;
                }
                else
                {
                    return realCamera;
                }

            }
        }


        /// <summary>
        /// Clears both statics, so RealCamera falls back to Camera.main after this object is gone.
        /// </summary>
        void OnDestroy()
        {
            realCamera = null;
            primaryCamera = null;
        }
    }
}
