/*
 * Switches camera image-effect components on and off by their type names. On the first Update that
 * finds a GenericSceneConfiguration, it applies the configured filters once. After that, every
 * frame, it keeps the Blur effect on exactly while the game is paused.
 */
using UnityEngine;
using RALNEVAN.Basics;


namespace RALNEVAN.OneClickWeaponCreator
{
    public class PostProcessHandler : MonoBehaviour
    {
        public static PostProcessHandler Singleton = null;

        // Use this for initialization
        void Start()
        {

            Singleton = this;

        }

        /// <summary>
        /// Prefers WeAreTheMainCamera.RealCamera over Camera.main; if neither exists, or the camera
        /// lacks a component with that type name, nothing changes.
        /// </summary>
        void EnableFilterByName(bool enableYes,string filterName){
			Camera actualCamera = Camera.main;
			if(WeAreTheMainCamera.RealCamera){
				actualCamera= WeAreTheMainCamera.RealCamera;
			}
			if(!actualCamera){
				return;
			}

			if(actualCamera&&actualCamera.GetComponent(filterName)){
				(actualCamera.GetComponent(filterName) as MonoBehaviour).enabled=enableYes;
			}else{

			}

		}


		/// <summary>
		/// Cleared after the first application, so later configuration changes are not reapplied.
		/// </summary>
		private bool loadConfiguredFilters=true;


        // Update is called once per frame
        void Update()
        {
            // Searched for every frame; frames without a configuration skip all filter work.
            GenericSceneConfiguration configuration = FindObjectOfType(typeof(GenericSceneConfiguration)) as GenericSceneConfiguration;
            if (configuration)
            {




				if(loadConfiguredFilters){
					loadConfiguredFilters=false;
					EnableFilterByName(configuration.DOFEnabled,"DepthOfField");
					EnableFilterByName(configuration.EdgeDetect,"EdgeDetection");
					EnableFilterByName(configuration.SSAO,"ScreenSpaceAmbientOcclusion");
					EnableFilterByName(configuration.SepiaTone,"SepiaTone");
					EnableFilterByName(configuration.FastBloom,"BloomOptimized");
					EnableFilterByName(configuration.NoiseAndGrain,"NoiseAndGrain");
					EnableFilterByName(configuration.GrayScale,"Grayscale");
					EnableFilterByName(true,"Blur");
				}
				
                
                


				Camera actualCamera = Camera.main;
				if(WeAreTheMainCamera.RealCamera){
					actualCamera= WeAreTheMainCamera.RealCamera;
				}
				if(!actualCamera){
					return;
				}
							
				// Blur tracks PAUSE_MODE every frame, overriding the initial enable above.
				if(actualCamera&&actualCamera.GetComponent("Blur")){
					(actualCamera.GetComponent("Blur") as MonoBehaviour).enabled=GenericSceneConfiguration.PAUSE_MODE;
				}





            }
        }


    }
}
