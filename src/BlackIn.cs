using UnityEngine;

public class BlackIn : MonoBehaviour {
	public Color GUIColor;
	public Texture WhitePict;
	public float DeathTime = 3;
	// Use this for initialization
	void Start () {
		// The overlay lasts DeathTime seconds, then removes itself.
		Destroy (gameObject, DeathTime);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	 void OnGUI () {
		GUI.color = GUIColor;
		// Drawn on top of GUI with a greater depth; BlackOut's -15 is drawn above this -4.
		GUI.depth = -4;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), WhitePict);
	}
}
