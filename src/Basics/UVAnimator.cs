/*
 * Scrolls the main texture each frame by setting its UV offset to elapsed time times
 * animationSpeed. For example, a speed of (0.5, 0) moves it half a tile per second.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
    public class UVAnimator : MonoBehaviour
    {
        public Vector2 animationSpeed = new Vector2(0f, 0f);

        // Use this for initialization
        void Start()
        {

        }

        void LateUpdate()
        {
            GetComponent<Renderer>().material.SetTextureOffset("_MainTex", Time.time * animationSpeed);
        }
    }
}
