using UnityEngine;

/// <summary>
/// Picker of the other players for the exchange item: Awaker shows one button per player except
/// the one whose turn it is, and the tapped one is handed to the ItemEvent on this object.
/// </summary>
public class PersonSelect : MonoBehaviour {

	private bool isSelecting = false;

	public void Awaker()
	{
		isSelecting = true;
	}

	void OnGUI()
	{
		// Waits until the item messages have been read, so the tap that pages them picks nobody.
		if(!isSelecting || MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE)
		{
			return;
		}
		GUI.depth = -3;
		System.Collections.Generic.List<GameObject> players = SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList;
		Rect rect = MedicalGameManager.SetRect(new Rect(0, 30, 30, 10), MedicalGameManager.RECTMODE.POSITION_UPPER_CENTER);
		for(int i = 0; i < players.Count; i++)
		{
			if(i == MedicalGameManager.TurnInTurn)
			{
				continue;
			}
			if(GUI.Button(rect, players[i].GetComponent<CharaBase>().Name))
			{
				isSelecting = false;
				GetComponent<ItemEvent>().SelectedID = i;
			}
			rect.y += rect.height * 1.2f;
		}
	}
}
