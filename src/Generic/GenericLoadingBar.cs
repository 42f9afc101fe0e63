/*
 * Loads a scene asynchronously in LoadALevel. While that operation exists, OnGUI draws the empty
 * bar at 100 by 50 pixels and the full texture over it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace RALNEVAN.Generic
{
    public class GenericLoadingBar : MonoBehaviour
    {

        public Texture2D emptyProgressBar; // Set these in the inspector
        public Texture2D fullProgressBar;
        private AsyncOperation async;

        IEnumerator LoadALevel(string levelName) {
            async = SceneManager.LoadSceneAsync(levelName);
            yield return async;
        }

        void OnGUI() {
            if (async!=null)
            {
                GUI.DrawTexture(new Rect(0, 0, 100, 50), emptyProgressBar);
                // The fill width is 100 times progress, so progress of 0.45 gives a 45-pixel fill.
                GUI.DrawTexture(new Rect(0, 0, 100 * async.progress, 50), fullProgressBar);
            }
        }
    }
}
