/*
 * Caches FusiView's first fusi camera and its blink camera in Awake, then switches which of the
 * two is enabled on request.
 */
using UnityEngine;

public class CPULookManager : MonoBehaviour {
	Camera cam;
	Camera blinkCam;

	// Use this for initialization
	void Awake () {
	
		cam = FusiView.Instance ().fusiCamera[0];
		blinkCam = FusiView.Instance ().blinkCamera;
	}

	public void SetCamChange()
	{
		cam.enabled = false;
		blinkCam.enabled = true;
	}

	public void SetCamReturn()
	{
		cam.enabled = true;
		blinkCam.enabled = false;
	}
}
