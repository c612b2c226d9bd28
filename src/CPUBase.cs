using UnityEngine;

/// <summary>
/// Empty base for computer-controlled behaviour.
/// </summary>
public class CPUBase : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
