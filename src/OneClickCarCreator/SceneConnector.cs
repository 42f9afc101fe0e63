/*
 * Persists across scene loads and loads build scene 1 at start, then cycles scenes 1 to 4 on the
 * ChangeScene button or reloads the current one on ReloadScene; with only one scene in the build
 * it just deactivates itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using RALNEVAN.SpecialInput;

namespace RALNEVAN.OneClickCarCreator
{
	public class SceneConnector : MonoBehaviour
	{
	    private int actualLevel = 1;
	    
	    void Start () 
	    {
	        DontDestroyOnLoad(transform.gameObject);
	        if (SceneManager.sceneCountInBuildSettings > 1)
	        {
	            SceneManager.LoadScene(actualLevel);
	        }
	        else
	        {
	            Debug.Log("WARNING: You need to include scenes in the proper way inside Build Settings to run this scene, see the documentation to see how");
	            gameObject.SetActive(false);
	        }
	    }
	
	    void LoadLevel(int i)
	    {
	        actualLevel = i;
	        SceneManager.LoadScene(i);
	    }
	
	    void Update () 
	    {
	        DontDestroyOnLoad(transform.gameObject);
	        
	        if (RALNEVANCrossPlatformInputManager.GetButtonUp("ChangeScene"))
	        {
	            ++actualLevel;
	            // Wraps past 4 back to 1, e.g. 4 becomes 5 then 1, so scene 0 is never reloaded
	            // from here.
	            if (actualLevel > 4)
	            {
	                actualLevel = 1;
	            }
                
	            LoadLevel(actualLevel);
	        }
	        else if (RALNEVANCrossPlatformInputManager.GetButtonUp("ReloadScene"))
	        {
	            LoadLevel(actualLevel);
	        }
	    }
	}
}
