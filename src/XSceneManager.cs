using UnityEngine;

public class XSceneManager : MonoBehaviour {


	public GameObject XGazeTarget1;
	public GameObject XGazeTarget2;
	public GameObject XGazeTarget3;
	public GameObject XGazeTarget4;
	public GameObject XGazeTarget5;
	public GameObject XGazeTarget6;
	public GameObject XGazeTarget7;
	public GameObject XGazeTarget8;
	public GameObject XGazeTarget9;
	public GameObject XGazeTarget10;
	public GameObject XGazeTarget11;
	public GameObject XGazeTarget12;
	public GameObject XGazeTarget13;
	public GameObject XGazeTarget14;
	public GameObject XGazeTarget15;
	public GameObject XGazeTarget16;
	public GameObject XGazeTarget17;
	public GameObject XGazeTarget18;
	public GameObject XGazeTarget19;
	public GameObject XGazeTarget20;
	public GameObject XGazeTarget21;


	public string XControllerMode;//global var declaration for either VR JoyPad or VR Gaze

	public GameObject XVRObject1;
	public GameObject XVRObject2;//attached to ObjectManagers
	public GameObject XNonVRObject1;//2D screen targets

	public void XEnableTargets()
	{
		//From noGaze to Gaze
		//Enable gaze targets
		XGazeTarget1.SetActive (true);
		XGazeTarget2.SetActive (true);
		XGazeTarget3.SetActive (true);
		XGazeTarget4.SetActive (true);
		XGazeTarget5.SetActive (true);
		XGazeTarget6.SetActive (true);
		XGazeTarget7.SetActive (true);
		XGazeTarget8.SetActive (true);
		XGazeTarget9.SetActive (true);
		XGazeTarget10.SetActive (true);
		XGazeTarget11.SetActive (true);
		XGazeTarget12.SetActive (true);
		XGazeTarget13.SetActive (true);
		XGazeTarget14.SetActive (true);
		XGazeTarget15.SetActive (true);
		XGazeTarget16.SetActive (true);
		XGazeTarget17.SetActive (true);
		XGazeTarget18.SetActive (true);
		XGazeTarget19.SetActive (true);
		XGazeTarget20.SetActive (true);
		XGazeTarget21.SetActive (true);
	}
	void Awake() {
		//Controller mode
		XControllerMode = PlayerPrefs.GetString ("XControllerMode");//Take the VR mode stored (one and only place!)
		
		if (XControllerMode == string.Empty) {
			
			XControllerMode = "XNONVR";//Default we set some values:only force this mode the first time running the game
			PlayerPrefs.SetString ("XControllerMode", XControllerMode); //Save the mode in order load it next time
			
			
			
		}//end controller mode empty
		
		switch (XControllerMode) {
			
			//Reset some GameObjects
			
		case "XVRJoy":
			//From xgaze to Joy
			//http://answers.unity3d.com/questions/223278/e-unitygameengineswitch-game-objects-after-a-scene.html
			//Disable gaze script
			XVRObject1.SetActive (true);
			XVRObject2.GetComponent<GazeInputModule> ().enabled = false;
			XNonVRObject1.SetActive (false);
			break;
			
		case "XVRGaze":
			
			XVRObject1.SetActive (true);
			XVRObject2.GetComponent<GazeInputModule> ().enabled = true;
			XNonVRObject1.SetActive (false);
			//http://answers.unity3d.com/questions/454367/enabling-gameobject-thats-disabled.html
			//From XVRJoy to XVRGaze
			
			//Enable target script
			XEnableTargets ();

			break;
			
		case "XNONVR":
			//From VR to non-VR
			XVRObject1.SetActive (false);
			XVRObject2.GetComponent<GazeInputModule> ().enabled = false;
			XNonVRObject1.SetActive (true);
			break;
		
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
