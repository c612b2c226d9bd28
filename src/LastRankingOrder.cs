/*
 * Builds and removes the final ranking rows, one LastRankingChild per player, using QuizRanking's
 * fields. RankOrderSet supplies the PlayerList indices in place order. During IN, each quarter of
 * Aninum creates one row, starting with the bottom row, and RanksChangeStateAnother moves the
 * object from ON to OUT. On OUT the rows are told to fade in the same bottom-to-top order, and the
 * object destroys itself once row 0 is gone.
 */
using UnityEngine;

public class LastRankingOrder : QuizRanking
{

	// Use this for initialization
	void Start ()
	{
		mainRect = MedicalGameManager.SetRect(MainRect, MedicalGameManager.RECTMODE.POSITION);
		mainRect = MedicalGameManager.SetAspectRect(mainRect, RankingAspectWperH);
		// The aspect-fitted area is split into four rows of equal height, and InstanceAndSet
		// places row index at that height times index.
		mainRect.height = mainRect.height / 4f;

		Ranks = new GameObject[MedicalGameManager.PlayerMaxNum];
		for(int i = 0; i < Ranks.Length; i++){
			Ranks[i] = null;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (guiState) {
		case GUI_STATE.IN:
			//文字生成
			Aninum += Time.deltaTime * MedicalGameManager.PopUpSpeed * ChildTiming;
			// Each quarter of Aninum creates one row: with PlayerMaxNum 4, 0 to 0.25 makes row 3,
			// then rows 2, 1 and 0 follow. A negative index adds 0.25 and skips that quarter, and
			// once Aninum is past 1 every row is ensured before switching to ON.
			if (Aninum < 0.25f) {
				Aninum += InstanceAndSet (MedicalGameManager.PlayerMaxNum - 1);
			} else if (Aninum < 0.5f) {
				Aninum += InstanceAndSet (MedicalGameManager.PlayerMaxNum - 2);
			} else if (Aninum < 0.75f) {
				Aninum += InstanceAndSet (MedicalGameManager.PlayerMaxNum - 3);
			} else if (Aninum < 1f) {
				Aninum += InstanceAndSet (MedicalGameManager.PlayerMaxNum - 4);
			} else if (Aninum > 1f) {
				Aninum += InstanceAndSet (MedicalGameManager.PlayerMaxNum - 1);
				Aninum += InstanceAndSet (MedicalGameManager.PlayerMaxNum - 2);
				Aninum += InstanceAndSet (MedicalGameManager.PlayerMaxNum - 3);
				Aninum += InstanceAndSet (MedicalGameManager.PlayerMaxNum - 4);
				Aninum = 1f;
				guiState = GUI_STATE.ON;
			}
			break;
		case GUI_STATE.ON:
			break;
		case GUI_STATE.OUT:
			Aninum -= Time.deltaTime * MedicalGameManager.PopUpSpeed * ChildTiming;
			//子状態がoutにする
			int id = MedicalGameManager.PlayerMaxNum - 1;	//1位
			if (Aninum < 0.25f) {
				id = MedicalGameManager.PlayerMaxNum - 4;			//4位
			} else if (Aninum < 0.5f) {
				id = MedicalGameManager.PlayerMaxNum - 3;
			} else if (Aninum < 0.75f) {
				id = MedicalGameManager.PlayerMaxNum - 2;
			} 
			// The bounds and null checks let a quarter pass without a row.
			if (id >= 0 && id < Ranks.Length && Ranks [id] != null) {
				Ranks[id].GetComponent<LastRankingChild>().ChangeGUIState(GUI_STATE.OUT);
			}
			//死ぬ
			if (Aninum < 0f) {
				// Below 0 all rows are sent OUT; once row 0 has destroyed itself it compares equal
				// to null, and this object is destroyed. Aninum stays at 0 in OUT, so this check
				// repeats every frame until then.
				for(int i = 0; i < Ranks.Length; i++){
					if(Ranks[i] != null){
						Ranks[i].GetComponent<LastRankingChild>().ChangeGUIState(GUI_STATE.OUT);
					}
				}
				Aninum = 0f;
				if(Ranks.Length > 0){
					if (Ranks [0] == null) {
						OnDeath ();
					}
				}else{
					OnDeath();
				}
			}
			break;
		}
	}

	protected override float InstanceAndSet (int index)
	{
		// A negative index comes from having fewer than four players, and the 0.25 returned moves
		// Aninum on to the next quarter.
		if (index < 0) {
			return 0.25f;
		}
		if (Ranks [index] == null && index < Ranks.Length) {
			Ranks [index] = (GameObject)Instantiate (RankChildPrefab);
			Ranks [index].transform.parent = transform;
			
			// Row index sits index row heights below the top of mainRect, so row 0, which gets the
			// first-place picture, is at the top.
			Rect rect = new Rect (mainRect.x, mainRect.y + mainRect.height * index, mainRect.width, mainRect.height);
			Ranks [index].GetComponent<LastRankingChild> ().SetMainRect (rect);
			// Each row shows the picture of its place; RankTex is indexed by ANSWER_TYPE, as in the
			// quiz ranking.
			switch (index) {
			case 0:
				Ranks [index].GetComponent<LastRankingChild> ().RankTex = RankTex [(int)ANSWER_TYPE.FIRST];
				break;
			case 1:
				Ranks [index].GetComponent<LastRankingChild> ().RankTex = RankTex [(int)ANSWER_TYPE.SECOND];
				break;
			case 2:
				Ranks [index].GetComponent<LastRankingChild> ().RankTex = RankTex [(int)ANSWER_TYPE.THIRD];
				break;
			case 3:
				Ranks [index].GetComponent<LastRankingChild> ().RankTex = RankTex [(int)ANSWER_TYPE.LAST];
				break;
			}
			// MySkin needs at least three custom styles, for the name, Coin and PlusCoin.
			Ranks [index].GetComponent<LastRankingChild> ().NameStyle = MedicalGameManager.SetStyle (MySkin.customStyles [0]);
			Ranks [index].GetComponent<LastRankingChild> ().CoinStyle = MedicalGameManager.SetStyle (MySkin.customStyles [1]);
			Ranks [index].GetComponent<LastRankingChild> ().PlusStyle = MedicalGameManager.SetStyle (MySkin.customStyles [2]);
			//Rankorderに格納されているのはGameSceneManagerのPlayerListのindex
			Ranks [index].GetComponent<LastRankingChild> ().Name = GameSceneManager.Instance.PlayerList [rankOrder [index]].GetComponent<CharaBase> ().Name;
			Ranks [index].GetComponent<LastRankingChild> ().Coin = GameSceneManager.Instance.PlayerList [rankOrder [index]].GetComponent<CharaBase> ().NumOfMoney;
			// PlusCoin receives the player's star count.
			Ranks [index].GetComponent<LastRankingChild> ().PlusCoin = GameSceneManager.Instance.PlayerList [rankOrder [index]].GetComponent<CharaBase> ().NumOfStar;
			// Returning 0 leaves Aninum unchanged, whether the row was just created or already
			// existed.
			return 0f;
		}
		return 0f;
	}
	
	public void RankOrderSet (System.Collections.Generic.List<int> order)
	{
		// The list is copied, so later changes to the manager's list do not reach the rows.
		rankOrder = new int[order.Count];
		for(int i = 0; i < rankOrder.Length; i++){
			rankOrder[i] = order[i];
		}
		
	}

	protected override void OnDeath ()
	{
		Destroy(gameObject);
	}

	//次の状態にする　OUTにしたらtrueを返す
	public bool RanksChangeStateAnother ()
	{
		// Only a fully shown ranking can start leaving; during IN or OUT this returns false and
		// the manager keeps waiting.
		if(guiState == GUI_STATE.ON){
			guiState = GUI_STATE.OUT;
			
			return true;
		}
		return false;
	}
}
