using UnityEngine;

public class BlackOut : MonoBehaviour {
	public string SceneName;
	public Color GUIColor;
	public Texture WhitePict;
	private float loadIniTime;
	public float LoadDelayTime = 3;

	// Use this for initialization
	void Start () {
		loadIniTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// 画面暗転
		if(loadIniTime + LoadDelayTime < Time.time){
			Application.LoadLevel (SceneName);
		}
	}

	void OnGUI () {
		GUI.color = GUIColor;
		GUI.depth = -15;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), WhitePict);
	}
}
