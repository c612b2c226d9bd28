using UnityEngine;

public class LookCam : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Turns the object to face the main camera each physics step.
		transform.LookAt (Camera.main.transform);
	}
}
