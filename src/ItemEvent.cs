/*
 * Runs the effect of one used item as a small state machine. StartEvent sets TurnState to ITEM_USE
 * and enters INI, and Update advances the machine only during ITEM_USE with no event showing. INI
 * announces the item and goes to EVENT; for EXCHANGE it opens the player selector and waits in
 * SELECT_PLAYER until SelectedID is assigned. EVENT applies the effect, LAST shows the result, and
 * EndEvent returns TurnState to SELECTING. Separately, once SELECTING comes round for a player
 * other than the one who used the item, DiceMode goes back to NORMAL.
 */
using UnityEngine;
/// <summary>
/// アイテムのイベント
/// </summary>
public class ItemEvent : MonoBehaviour {
	public GameObject ExchangeEffectPrefab;
	public PersonSelect Selector;
	enum ITEM_EVENT{
		NONE,
		INI,
		SELECT_PLAYER,
		EVENT,
		LAST,
	}

	private int selectedID;
	public int SelectedID
	{
		set { 
			selectedID = value; 
			// Assigning a target is the only way out of SELECT_PLAYER, since SelectPlayer changes
			// no state.
			itemEventState = ITEM_EVENT.EVENT;
		}
	}
	private int playerID;
	private ITEMID usedItem;
	private ITEM_EVENT itemEventState;
	private TextManager textObj;
	private GameSceneManager gSM;
	// Use this for initialization
	void Start () {
		itemEventState = ITEM_EVENT.NONE;
		// The GameSceneManager must sit on this object's grandparent; its TextManager and
		// PlayerList are used throughout.
		gSM = transform.parent.transform.parent.GetComponent<GameSceneManager>();
		textObj = gSM.TextManager.GetComponent<TextManager>();
	}
	
	// Update is called once per frame
	void Update () {
		// This runs whatever the item state is, so the dice reset happens long after the event
		// itself has ended.
		if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.SELECTING)
		{
			EventAfterAction();
		}
		if(MedicalGameManager.TurnState != MedicalGameManager.TURNSTATE.ITEM_USE)return;
		if(MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE)return;
		InUpdate ();
	}
	/// <summary>
	/// The in update.
	/// </summary>
	void InUpdate ()
	{
		switch(itemEventState)
		{
		case ITEM_EVENT.NONE:
			break;
		case ITEM_EVENT.INI:
			EventIni();
			break;
		case ITEM_EVENT.SELECT_PLAYER:
			SelectPlayer();
			break;
		case ITEM_EVENT.EVENT:
			EventAction();
			break;
		case ITEM_EVENT.LAST:
			EventLast();
			break;
		}
	}
	/// <summary>
	/// 処理の最初
	/// </summary>
	void EventIni ()
	{
		switch(usedItem)
		{
		case ITEMID.DICE_2:
			textObj.TextEnable("サイコロ2倍を使った.");
			itemEventState = ITEM_EVENT.EVENT;
			break;
		case ITEMID.DICE_HALF:
			textObj.TextEnable("ハーフサイコロを使った.");
			itemEventState = ITEM_EVENT.EVENT;
			break;
		case ITEMID.EXCHANGE:
			textObj.TextEnable("指定した相手と\n場所を交換できるぞ！");
			textObj.TextEnable("相手を選んでね.");
			Selector.Awaker();
			itemEventState = ITEM_EVENT.SELECT_PLAYER;
			break;
		case ITEMID.BATTLE:
			break;
		case ITEMID.DUST:
			textObj.TextEnable("血栓を生み出した.");
			itemEventState = ITEM_EVENT.EVENT;
			break;
		}
	}
	/// <summary>
	/// プレイヤーを選ぶ
	/// </summary>
	void SelectPlayer ()
	{
		switch(usedItem)
		{
		case ITEMID.DICE_2:
			break;
		case ITEMID.DICE_HALF:
			break;
		case ITEMID.EXCHANGE:
			break;
		case ITEMID.BATTLE:
			break;
		case ITEMID.DUST:
			break;
		}
	}
	/// <summary>
	/// 処理の実行
	/// </summary>
	void EventAction ()
	{
		switch(usedItem)
		{
		case ITEMID.DICE_2:
			// Dice items stack: DICE_2 after DICE_HALF, or DICE_HALF after DICE_2, gives
			// HALF_DOBLE. Repeating the same item keeps its own mode, and HALF_DOBLE stays once
			// reached.
			if(MedicalGameManager.DiceMode == MedicalGameManager.DICEMODE.HALF
			   || MedicalGameManager.DiceMode == MedicalGameManager.DICEMODE.HALF_DOBLE)
			{
				MedicalGameManager.DiceMode = MedicalGameManager.DICEMODE.HALF_DOBLE;
			}else{
				
				MedicalGameManager.DiceMode = MedicalGameManager.DICEMODE.DOUBLE;
			}
			break;
		case ITEMID.DICE_HALF:
			if(MedicalGameManager.DiceMode == MedicalGameManager.DICEMODE.DOUBLE
			   || MedicalGameManager.DiceMode == MedicalGameManager.DICEMODE.HALF_DOBLE)
			{
				MedicalGameManager.DiceMode = MedicalGameManager.DICEMODE.HALF_DOBLE;
			}else{
				
				MedicalGameManager.DiceMode = MedicalGameManager.DICEMODE.HALF;
			}
			break;
		case ITEMID.EXCHANGE:
			Exchange(gSM.PlayerList[selectedID], gSM.PlayerList[MedicalGameManager.TurnInTurn]);
			Camera.main.GetComponent<CameraPosition>().ChangePos(gSM.PlayerList[MedicalGameManager.TurnInTurn].GetComponent<CharaBase>().CamPos);
			// Each swapped player gets an exchange effect at their new position, and the effect is
			// destroyed after 2 seconds.
			GameObject emitter = Instantiate(ExchangeEffectPrefab, gSM.PlayerList[selectedID].transform.position, gSM.PlayerList[selectedID].transform.rotation)as GameObject;
			Destroy(emitter, 2);
			emitter = Instantiate(ExchangeEffectPrefab, gSM.PlayerList[MedicalGameManager.TurnInTurn].transform.position, gSM.PlayerList[MedicalGameManager.TurnInTurn].transform.rotation)as GameObject;
			Destroy(emitter, 2);
			break;
		case ITEMID.BATTLE:
			break;
		case ITEMID.DUST:
			// Integer Random.Range excludes 7, so the thrombus strength is 1 to 6. Setting
			// ThrombusNum makes that GridBase spawn its thrombus object in its next update.
			int n = Random.Range(1,7);
			gSM.PlayerList[MedicalGameManager.TurnInTurn].GetComponent<CharaBase>().NowPos.GetComponent<GridBase>().ThrombusNum = n;
			textObj.TextEnable("耐久度" + n + "の\n血栓を生成した.");
			break;
		}
		itemEventState = ITEM_EVENT.LAST;
	}
	/// <summary>
	/// アイテムを使った後の処理
	/// </summary>
	void EventLast ()
	{
		switch(usedItem)
		{
		case ITEMID.DICE_2:
			textObj.TextEnable("ふれるサイコロが2つになった");
			break;
		case ITEMID.DICE_HALF:
			textObj.TextEnable("サイコロの出る目が3以下になった");
			break;
		case ITEMID.EXCHANGE:
			textObj.TextEnable("位置を交換したぞ！");
			break;
		case ITEMID.BATTLE:
			break;
		case ITEMID.DUST:
			break;
		}
		EndEvent();
	}

	public void StartEvent(ITEMID id)
	{
		MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.ITEM_USE;
		usedItem = id;
		// Remembered so EventAfterAction can tell when the turn has passed to someone else; until
		// the first call it holds 0.
		playerID = MedicalGameManager.TurnInTurn;
		itemEventState = ITEM_EVENT.INI;
	}

	void EndEvent()
	{
		Debug.Log("EndEvent");
		MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.SELECTING;
		itemEventState = ITEM_EVENT.NONE;
	}
	
	void EventAfterAction ()
	{
		if(playerID == MedicalGameManager.TurnInTurn)return;
		switch(usedItem)
		{
		case ITEMID.DICE_2:
			break;
		case ITEMID.DICE_HALF:
			break;
		case ITEMID.EXCHANGE:
			break;
		case ITEMID.BATTLE:
			break;
		case ITEMID.DUST:
			break;
		}
		// Fires on every SELECTING frame of any other player's turn, so a doubled or halved dice
		// mode lasts only through the user's own turn.
		MedicalGameManager.DiceMode = MedicalGameManager.DICEMODE.NORMAL;
	}

	void Exchange(GameObject one, GameObject two)
	{
		//現在地の交換
		GameObject tempPos = one.GetComponent<CharaBase>().NowPos;
		// RemovePawn and AddPawn are given squares read from NowPos, so both NowPos assignments
		// below must stay after these calls.
		one.GetComponent<CharaBase>().RemovePawn(tempPos);
		one.GetComponent<CharaBase>().AddPawn(two.GetComponent<CharaBase>().NowPos);
		one.GetComponent<CharaBase>().PrePosIDList.Clear();
		// Each player's PrePosIDList is reset to hold only the instance ID of the square they now
		// stand on.
		one.GetComponent<CharaBase>().PrePosIDList.Add (two.GetComponent<CharaBase>().NowPos.GetInstanceID());
		two.GetComponent<CharaBase>().RemovePawn(two.GetComponent<CharaBase>().NowPos);
		two.GetComponent<CharaBase>().AddPawn(tempPos);
		two.GetComponent<CharaBase>().PrePosIDList.Clear();
		two.GetComponent<CharaBase>().PrePosIDList.Add (tempPos.GetInstanceID());
		one.GetComponent<CharaBase>().NowPos = two.GetComponent<CharaBase>().NowPos;
		two.GetComponent<CharaBase>().NowPos = tempPos;
		
		//キャラの座標の交換
		Vector3 tempVec3 = one.transform.position;
		one.transform.position = two.transform.position;
		two.transform.position = tempVec3;
	}
}
