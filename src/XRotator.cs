using UnityEngine;

//Script to link the "Player" to the Canvas so in Screen Space > World we can show a cursor that is aware of where we are looking, script attached to Crosshair canvas
public class XRotator : MonoBehaviour {

	public GameObject target;
	public GameObject head;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		//The Crosshair will follow the object
		transform.position = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z);




		//Object and Player Y axis is linked
		target.transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, head.transform.localEulerAngles.y, transform.localEulerAngles.z);
	}
}
