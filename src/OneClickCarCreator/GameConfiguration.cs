/*
 * Holds game-wide static settings and records pointer positions each frame: entry 0 of
 * mousePositionList is the mouse, followed by one entry per active touch.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
    public class GameConfiguration : MonoBehaviour
    {
        public static GameConfiguration Singleton;
        /// <summary>
        /// Difficulty 0 to 5, read every frame by CarAIControl.Update; starts at 2.
        /// </summary>
        public static int SELECTED_DIFFICULTY_INDEX = 2;
        public static bool LOW_QUALITY_MODE = true;

        public static int SELECTED_INPUT_INDEX;

        public static bool DISABLE_FILTERS = false;

        [HideInInspector]
        public List<Vector3> mousePositionList = new List<Vector3>();


        // Start is called before the first frame update
        void Start()
        {
            Singleton = this;
        }

        // Update is called once per frame
        void Update()
        {
            mousePositionList.Clear();
            mousePositionList.Add(Input.mousePosition);

            for (int i = 0; i < Input.touchCount; i++)
            {
                mousePositionList.Add(Input.touches[i].position);
            }
        }
    }
}
