/*
 * Loads levels behind a fade-to-black screen and survives scene changes. GoToLevelByIndex only
 * records the target and shows LoadingBG. Update fades the screen in, loads the scene by build
 * index once it is fully opaque, and fades it out again afterwards. Start immediately requests
 * build index 1, the same index GoToMenu uses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using RALNEVAN.SpecialInput;

namespace RALNEVAN.OneClickWeaponCreator
{
    public class SceneConnector : MonoBehaviour
    {
        public static SceneConnector Singleton = null;
        bool levelToLoad = false;
        private int actualLevel = 1;
        GameObject SceneConnectorCamera;
        Fadeable LoadingBG;

        // Use this for initialization
        void Start()
        {



            // Kept across scene loads so Singleton and the pending-load state persist.
            DontDestroyOnLoad(transform.gameObject);

            Singleton = this;

            SceneConnectorCamera = GameObject.Find("SceneConnectorCamera");
            if (SceneConnectorCamera)
            {
                SceneConnectorCamera.gameObject.SetActive(false);
            }

            LoadingBG = GameObject.Find("LoadingBG").GetComponent<Fadeable>();

            GoToLevelByIndex(actualLevel);


        }


        public void GoToMenu()
        {
            GoToLevelByIndex(1);
        }
        public void GoToActualLevel()
        {
            GoToLevelByIndex(actualLevel);
        }


        public static void JustReloadActualScene()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        public void GoToLevelByIndex(int levelIndex)
        {

            if (PostProcessHandler.Singleton)
            {
                PostProcessHandler.Singleton.gameObject.SetActive(true);
                            }

            // Only queued here; Update performs the load once the fade completes.
            levelToLoad = true;
            actualLevel = levelIndex;
            LoadingBG.gameObject.SetActive(true);

        }

        // Update is called once per frame
        void Update()
        {



            LoadingBG.speed = 2;
            LoadingBG.gameObject.SetActive(LoadingBG.GetFading()>0);
            if (levelToLoad)
            {
                
                LoadingBG.IncrementFading();
                // The scene loads only once the screen is fully covered.
                if (LoadingBG.fading >= 1)
                {
                    
                    SceneManager.LoadScene(actualLevel);
                    levelToLoad = false;
                }

            }
            else
            {

                LoadingBG.DecrementFading();

                // On the menu index (1 or below), pause is cleared every frame once loading is
                // done.
                if (actualLevel <= 1)
                {
                    GenericSceneConfiguration.PAUSE_MODE = false;

                }
            }




        }
    }
}
