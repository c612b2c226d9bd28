using UnityEngine;

/// <summary>
/// Holds the cameras that CPULookManager switches between: fusiCamera[0] is the main view.
/// </summary>
public class FusiView : MonoBehaviour {

	public Camera[] fusiCamera;
	public Camera blinkCamera;

	public static FusiView Instance()
	{
		return FindObjectOfType<FusiView>();
	}
}
