/*
 * Shows a debug menu of six buttons while the static IsMenuShown flag is set. Pressing a button
 * additively loads that quiz scene and clears the flag, so the menu stops drawing on the next
 * OnGUI pass.
 */
using UnityEngine;

public class Debug_selectGamemode : MonoBehaviour {
	/// <summary>
	/// Static, so other code can read or reset it without a reference. Start sets it to true, and
	/// every button here sets it to false.
	/// </summary>
	public static bool IsMenuShown;
	// Use this for initialization
	void Start () {
		IsMenuShown = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		if (IsMenuShown)
		{
			GUI.depth = 10;

			// Each button is one fifth of the screen, with a 1/50 margin. At 1920x1080 a button is
			// 384x216, and the first one sits at (38.4, 21.6).
			float gamen_takasa = Screen.height/5f;
			float gamen_haba = Screen.width/5f;

			float gopen_takasa = Screen.height/50f;
			float gopen_haba = Screen.width/50f;
			
			GUI.Label(new Rect(Screen.width/2f,0,300,20),"デバッグ用");
			bool selectGUI1 = GUI.Button(new Rect(gopen_haba,gopen_takasa,gamen_haba ,gamen_takasa ), "FourSelectionQuiz");
			
			if (selectGUI1)
			{
				Debug.Log("!!");
			
				Application.LoadLevelAdditive("FourSelectionQuiz");
				IsMenuShown = false;
			}
			
			// Each row moves down by one button height plus a 10-pixel gap. At 1080 pixels high,
			// the second row starts at 21.6 + 216 + 10 = 247.6.
			bool selectGUI2 = GUI.Button(new Rect(gopen_haba,gopen_takasa+gamen_takasa+10,gamen_haba ,gamen_takasa ), "TwoSelectionQuiz");
			
			if (selectGUI2)
			{
				Debug.Log("??");
				
				Application.LoadLevelAdditive("TorFQuiz");
				IsMenuShown = false;
			}
			
			bool selectGUI3 = GUI.Button(new Rect(gopen_haba,gopen_takasa+((gamen_takasa+10)*2)  ,gamen_haba ,gamen_takasa ), "TextEntryQuiz");
			
			if (selectGUI3)
			{
				Debug.Log("><");
				
				Application.LoadLevelAdditive("InputQuiz");
				IsMenuShown = false;
			}

			
			bool selectGUI4 = GUI.Button(new Rect(gopen_haba,gopen_takasa+((gamen_takasa+10)*3) ,gamen_haba ,gamen_takasa ), "SortingQuiz");
			
			if (selectGUI4)
			{
				Debug.Log("<>");
				
				Application.LoadLevelAdditive("SortQuiz");
				IsMenuShown = false;
			}

			// The last two buttons form a second column, shifted right by one button width plus 10
			// pixels.
			bool selectGUI5 = GUI.Button(new Rect(gopen_haba+10+gamen_haba,gopen_takasa,gamen_haba ,gamen_takasa ), "TwoSelectTournamentQuiz");
			
			if (selectGUI5)
			{
				Debug.Log("::");
				
				Application.LoadLevelAdditive("TorFTournamentQuiz");
				IsMenuShown = false;
			}
			
			bool selectGUI6 = GUI.Button(new Rect(gopen_haba+10+gamen_haba,gopen_takasa+10+gamen_takasa,gamen_haba ,gamen_takasa ), "FastestFingerQuiz");
			
			if (selectGUI6)
			{
				Debug.Log(";;");
				
				Application.LoadLevelAdditive("FastestFingerQuiz");
				IsMenuShown = false;
			}

		}
	}
}
