using UnityEngine;

/// <summary>
/// Holds the help page textures for one turn state.
/// </summary>
public class HelpData : MonoBehaviour {
	public Texture[] HelpTexes;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
