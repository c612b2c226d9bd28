/*
 * Runs the end-of-game results as a state machine that advances one step per Update and pauses
 * while MedicalGameManager.EventState is not NONE. It moves the players back to their start
 * positions and gives a star to each leader in coins, happenings and quiz answers. It then turns
 * the camera to the player first in the star order and spawns the ranking rows. Finally it shows
 * closing lines and spawns a BlackOut set to load the Title scene. The announcement states run
 * once and move on, while COIN, HAPPENING, QUIZ and RANKING wait for a new touch.
 */
using UnityEngine;
using System.Collections.Generic;

public class LastRankingManager : MonoBehaviour
{
	public GameObject LastRankingPrefab;	//結果のランキングのプレハブ
	private GameObject lastRankingObj;

	public GameObject BlackOutPrefab;	//次のシーンに行くためのオブジェクト

	private enum LAST_STATE
	{
		INI,
		TEXT1,
		COIN,
		TEXT2,
		HAPPENING,
		TEXT3,
		QUIZ,
		TEXT4,
		CAMERA,
		TEXT5,
		RANKING,
		END,
		LOAD
	}
	private LAST_STATE lastState;
	
	/// <summary>
	/// Makes the first-frame work of a waiting state run once; it is cleared when that state is
	/// left.
	/// </summary>
	private bool actioned;

	/// <summary>
	/// Packs the leaders as decimal digits, each one a PlayerList index plus 1, which
	/// No1PlayerIndex reads lowest digit first; 0 means there is no leader.
	/// </summary>
	private int no1PlayersIndex;	//コインやハプでいちばんだった結果

	private List<int> lastOrder = new List<int> ();
	private CharaMaker tempCharaMaker;	//場所を確保するため

	// Use this for initialization
	void Start ()
	{
		lastState = LAST_STATE.INI;

		//場所再設定
		tempCharaMaker = FindObjectOfType<CharaMaker>();
	}

	// Update is called once per frame
	void Update ()
	{
		//イベントの時には何もしない
		if (MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE) {
			return;
		}

		switch (lastState) {
		case LAST_STATE.INI:
			//場所の再設定
			for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++) {
				GameSceneManager.Instance.PlayerList [i].transform.position = tempCharaMaker.IniPosByIndex (i);
				GameSceneManager.Instance.PlayerList [i].transform.rotation = tempCharaMaker.IniPos.transform.rotation;
			}
			tempCharaMaker.ChangeCamPos ();
			GameSceneManager.Instance.HeadReset ();
			lastState = LAST_STATE.TEXT1;
			break;
		case LAST_STATE.TEXT1:
			GameSceneManager.Instance.HeadReset ();
			for(int i = 0; i < MedicalGameManager.PlayerMaxNum; i++){
				GameSceneManager.Instance.CharaWaitAnimation(i);
			}
			MedicalGameManager.TextManagerInstance.TextEnable ("結果発表です！");
			MedicalGameManager.TextManagerInstance.TextEnable ("まずは獲得コインの発表です！");
			lastState = LAST_STATE.COIN;
			break;
		case LAST_STATE.COIN:
			if(!actioned){
				// The leader lookup runs once, on entering this state, and the result then waits
				// for a touch.
				no1PlayersIndex = GameSceneManager.Instance.HeadCoinNumber();
				actioned = true;
			}
			if (CheckTouch ()) {
				lastState = LAST_STATE.TEXT2;
				string text = string.Empty;
				// i keeps the packed value, because No1PlayerIndex uses up no1PlayersIndex while
				// the names are collected.
				int i =  no1PlayersIndex;
				// Each pass takes one leader, adds a star and appends its name, joining names with
				// a separator and breaking the line before the third name; the loop stops when no
				// digits are left. Example: 21 gives PlayerList index 0, then 1, then stops.
				for(int k = 0; k < MedicalGameManager.PlayerMaxNum; k++){
					//誰もいなかったらbreak
					if(no1PlayersIndex == 0){
						break;
					}
					int index = No1PlayerIndex();
					Debug.Log("mimiodsfanodifan");
					GameSceneManager.Instance.HeadCoinNumber(index,false);
					GameSceneManager.Instance.PlayerList[index].GetComponent<CharaBase>().NumOfStar++;
					if(k != 0){
						text += "さんと";
					}
					if(k == 2){
						text += "\n";
					}
					text += GameSceneManager.Instance.PlayerName(index);
					//勝利アニメーション
					GameSceneManager.Instance.CharaJoyAnimation(index);
				}
				//もし誰もコインを集めていなかったら
				if(i == 0){
					// With no leader, every player plays the cry animation instead.
					text = "今回はコインスターの\n該当者はなしです.";
					for(int k = 0; k < MedicalGameManager.PlayerMaxNum; k++){
						GameSceneManager.Instance.CharaCryAnimation(k);
					}
				}else{
					text += "さんに\nコインスターをプレゼント！";
				}
				MedicalGameManager.TextManagerInstance.TextEnable (text);
				// Cleared so the next waiting state computes its own leaders.
				actioned = false;
			}
			break;
		case LAST_STATE.TEXT2:
			GameSceneManager.Instance.HeadReset ();
			//待機アニメーション
			for(int i = 0; i < MedicalGameManager.PlayerMaxNum; i++){
				GameSceneManager.Instance.CharaWaitAnimation(i);
			}
			MedicalGameManager.TextManagerInstance.TextEnable ("次にハプニングの回数の発表です！");
			lastState = LAST_STATE.HAPPENING;
			break;
		case LAST_STATE.HAPPENING:
			if(!actioned){
				// HAPPENING and QUIZ repeat the COIN steps with their own counters and messages.
				no1PlayersIndex = GameSceneManager.Instance.HeadHappeningNumber();
				actioned = true;
			}
			if (CheckTouch ()) {
				lastState = LAST_STATE.TEXT3;
				string text = string.Empty;
				int i =  no1PlayersIndex;
				for(int k = 0; k < MedicalGameManager.PlayerMaxNum; k++){
					//誰もいなかったらbreak
					if(no1PlayersIndex == 0){
						break;
					}
					int index = No1PlayerIndex();
					GameSceneManager.Instance.HeadHappeningNumber(index,false);
					GameSceneManager.Instance.PlayerList[index].GetComponent<CharaBase>().NumOfStar++;
					if(k != 0){
						text += "さんと";
					}
					if(k == 2){
						text += "\n";
					}
					text += GameSceneManager.Instance.PlayerName(index);
					//勝利アニメーション
					GameSceneManager.Instance.CharaJoyAnimation(index);
				}
				//もし誰もハプを起こしていなかったら
				if(i == 0){
					text = "今回はハプニングスターの\n該当者はなしです.";
					for(int k = 0; k < MedicalGameManager.PlayerMaxNum; k++){
						GameSceneManager.Instance.CharaCryAnimation(k);
					}
				}else{
					text += "さんに\nハプニングスターをプレゼント！";
				}
				MedicalGameManager.TextManagerInstance.TextEnable (text);
				actioned = false;
			}
			break;
		case LAST_STATE.TEXT3:
			GameSceneManager.Instance.HeadReset ();
			//待機アニメーション
			for(int i = 0; i < MedicalGameManager.PlayerMaxNum; i++){
				GameSceneManager.Instance.CharaWaitAnimation(i);
			}
			MedicalGameManager.TextManagerInstance.TextEnable ("次にクイズ正解数の発表です！");
			lastState = LAST_STATE.QUIZ;
			break;
		case LAST_STATE.QUIZ:
			if(!actioned){
				no1PlayersIndex = GameSceneManager.Instance.HeadQuizNumber();
				actioned = true;
			}
			if (CheckTouch ()) {
				lastState = LAST_STATE.TEXT4;
				string text = string.Empty;
				int i =  no1PlayersIndex;
				for(int k = 0; k < MedicalGameManager.PlayerMaxNum; k++){
					//誰もいなかったらbreak
					if(no1PlayersIndex == 0){
						break;
					}
					int index = No1PlayerIndex();
					GameSceneManager.Instance.HeadQuizNumber(index,false);
					GameSceneManager.Instance.PlayerList[index].GetComponent<CharaBase>().NumOfStar++;
					if(k != 0){
						text += "さんと";
					}
					if(k == 2){
						text += "\n";
					}
					text += GameSceneManager.Instance.PlayerName(index);
					//勝利アニメーション
					GameSceneManager.Instance.CharaJoyAnimation(index);
				}
				//もし誰もクイズを正解してなかったら
				if(i == 0){
					text = "今回はクイズスターの\n該当者はなしです.";
					for(int k = 0; k < MedicalGameManager.PlayerMaxNum; k++){
						GameSceneManager.Instance.CharaCryAnimation(k);
					}
				}else{
					text += "さんに\nクイズスターをプレゼント！";
				}
				MedicalGameManager.TextManagerInstance.TextEnable (text);
				actioned = false;
			}
			break;
		case LAST_STATE.TEXT4:
			GameSceneManager.Instance.HeadReset ();
			//待機アニメーション
			for(int i = 0; i < MedicalGameManager.PlayerMaxNum; i++){
				GameSceneManager.Instance.CharaWaitAnimation(i);
			}
			MedicalGameManager.TextManagerInstance.TextEnable ("優勝は");
			lastState = LAST_STATE.CAMERA;
			break;
		// lastOrder holds PlayerList indices ranked by stars; element 0 is treated as the winner
		// and the last element as the lowest, and the camera moves to the winner's CamUpPos.
		case LAST_STATE.CAMERA:
			//最初の順位取得
			lastOrder = GameSceneManager.Instance.NumofStarOrder();
			//カメラを1位に向けて移す
			//先ほどのうえから映す
			Camera.main.GetComponent<CameraPosition>().ChangePos(GameSceneManager.Instance.PlayerList[lastOrder[0]].GetComponent<CharaBase>().CamUpPos);

			lastState = LAST_STATE.TEXT5;
			break;
		case LAST_STATE.TEXT5:
			//1位のおめでとうアニメーション
			GameSceneManager.Instance.CharaJoyAnimation(lastOrder [0]);
			//だめだったやつらの処理
			GameSceneManager.Instance.CharaCryAnimation(lastOrder[lastOrder.Count - 1]);
			// The winner's name and the congratulation are shown while the winner plays joy and
			// the last-placed player plays cry.
			MedicalGameManager.TextManagerInstance.TextEnable (GameSceneManager.Instance.PlayerName (lastOrder [0]) + "さんに決定！！！");
			MedicalGameManager.TextManagerInstance.TextEnable ("おめでとうございます");

			lastState = LAST_STATE.RANKING;
			break;
		case LAST_STATE.RANKING:
			if(!actioned){
				//ランキング結果発表のオブジェクト生成
				lastRankingObj = (GameObject)Instantiate(LastRankingPrefab);
				// The ranking object is built once and is given lastOrder in the same frame it is
				// created, before its Update reads rankOrder.
				lastRankingObj.transform.parent = transform;
				lastRankingObj.GetComponent<LastRankingOrder>().RankOrderSet(lastOrder);
				actioned = true;
			}
			// A touch moves on only once the rows are fully shown, because RanksChangeStateAnother
			// accepts only from ON; actioned is cleared so LOAD can spawn its object.
			if(CheckTouch() && lastRankingObj.GetComponent<LastRankingOrder>().RanksChangeStateAnother()){
				lastState = LAST_STATE.END;
				actioned = false;
			}
			break;
		case LAST_STATE.END:
			tempCharaMaker.ChangeCamPos();
			MedicalGameManager.TextManagerInstance.TextEnable("Thank you for playing!");
			MedicalGameManager.TextManagerInstance.TextEnable("たくさんプレイして解剖学の知識を身に着けてください！");
			lastState = LAST_STATE.LOAD;
			break;
		case LAST_STATE.LOAD:
			//タイトルに戻る部分
			if(!actioned){
				// actioned stays true afterwards, so only one BlackOut is created while the
				// machine idles in LOAD.
				GameObject obj = (GameObject)Instantiate(BlackOutPrefab);
				obj.transform.parent = transform;
				obj.GetComponent<BlackOut>().SceneName = "Title";
				actioned = true;
			}
			break;
		}
	}

	private bool CheckTouch ()
	{
		// Only the first touch counts, and only on the frame it begins, so a held finger advances
		// just one step.
		if (Input.touchCount > 0) {
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				return true;
			}
		}
		return false;
	}

	private int No1PlayerIndex ()
	{
		// Takes the lowest decimal digit minus 1 as a PlayerList index and shifts the rest down:
		// 31 gives 0 and leaves 3, which then gives 2 and leaves 0.
		int j = no1PlayersIndex;
		no1PlayersIndex /= 10;
		return j - no1PlayersIndex * 10 - 1;	//とりあえず一人
	}
}
