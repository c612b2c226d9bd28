/*
 * Spawns the player pawns while TurnState is INITIALIZE. Start fills MedicalGameManager.CharaType
 * with the types 0 to PlayerMaxNum-1 when its first entry is NONE. InUpdate destroys any existing
 * pawns and returns their start squares to CharaIniPos. It then instantiates one prefab per player
 * on a line, names it, and sets its type, turn index and a random free start square. Finally it
 * switches TurnState to DebugState, which ends the INITIALIZE frames. The camera is held at CamPos
 * meanwhile.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// プレイヤーの生成
/// 
/// 誰をプレハブから出すか、出したものをランダムな場所に移動させる
/// </summary>
public class CharaMaker : MonoBehaviour
{
	/* 変数定義 */

	//キャラクタープレハブ
	public List<GameObject> CharaPrefabs = new List<GameObject>();
	
	//始めたい地点のオブジェクトの場所
	public Transform IniPos;
	
	//各キャラの場所の感覚引いたもの
	public Vector3 PlayerBtwn;

	//キャラクターの配置地点
	public List<GameObject> CharaIniPos = new List<GameObject>();

	//プレイヤー数
	private int playerNum;

	//ゲーム開始時の状態遷移をシリアライズで指定
	public MedicalGameManager.TURNSTATE DebugState;

	public Transform CamPos;

	/* メソッド */

	void Start()
	{
		// The player count is fixed from the shared setting at start.
		playerNum = MedicalGameManager.PlayerMaxNum;

		//プレイヤー構成が出来ていなかったら
		if(MedicalGameManager.CharaType.Length > 0 &&
					MedicalGameManager.CharaType[0] == MedicalGameManager.CHARATYPE.NONE)
		{

			//ランダムな種族を格納
			MedicalGameManager.CharaType = new MedicalGameManager.CHARATYPE[playerNum];

			//全部の場所へ入れられるから
			for(int i=0; i<playerNum; i++)
			{
				// Type i is the enum value i, so CharaPrefabs and the enum must share the same
				// order.
				MedicalGameManager.CharaType[i] = (MedicalGameManager.CHARATYPE)i;
			}
		}

	}

	void Update ()
	{
		// Both calls only run while the state is INITIALIZE.
		if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.INITIALIZE)
		{
			InUpdate();
			ChangeCamPos();
		}
	}

	//内部処理
	private void InUpdate()
	{
		for(int i=0; i < transform.parent.GetComponent<GameSceneManager>().PlayerList.Count; i++)
		{
			// Each live pawn's start square was nulled out of CharaIniPos when it was handed out;
			// it is put back into the first null slot before the pawn is destroyed.
			if(transform.parent.GetComponent<GameSceneManager>().PlayerList[i] != null)
			{
				// The start square goes back to the free ones for the next run.
				CharaIniPos[CharaIniPos.IndexOf(null)] = transform.parent.GetComponent<GameSceneManager>().PlayerList[i].GetComponent<CharaBase>().StartPos;
				Destroy(transform.parent.GetComponent<GameSceneManager>().PlayerList[i]);
			}
		}

		transform.parent.GetComponent<GameSceneManager>().PlayerList.Clear();


		for(int i=0; i<playerNum; i++)
		{
			// CharaMake always returns 1, so every player is created before the state changes.
			if(CharaMake(i) != 1)
			{
				return;
			}
		}

		// Leaving INITIALIZE stops Update from respawning the pawns.
		MedicalGameManager.TurnState = DebugState;
	}


	//index = 0 ~ (playerNum-1)

	//プレイヤー生成
	private int CharaMake(int index)
	{
		
		//キャラ生成
		Vector3 iniPos = IniPosByIndex(index);
		// The prefab is chosen by the player's type, and each pawn is placed on the spawn line by
		// its index.
		transform.parent.GetComponent<GameSceneManager>().PlayerList.Add(Instantiate(CharaPrefabs[(int)MedicalGameManager.CharaType[index]], iniPos, IniPos.rotation) as GameObject);
	
		//親子関係は
		transform.parent.GetComponent<GameSceneManager>().PlayerList[transform.parent.GetComponent<GameSceneManager>().PlayerList.Count-1].transform.parent = transform;
	
		//名前
		transform.parent.GetComponent<GameSceneManager>().PlayerList[transform.parent.GetComponent<GameSceneManager>().PlayerList.Count-1].GetComponent<CharaBase>().Name = MedicalGameManager.PlayerName[index];

		//種族
		transform.parent.GetComponent<GameSceneManager>().PlayerList[transform.parent.GetComponent<GameSceneManager>().PlayerList.Count-1].GetComponent<CharaBase>().CharaType = MedicalGameManager.CharaType[index];

		//初期値
		transform.parent.GetComponent<GameSceneManager>().PlayerList[transform.parent.GetComponent<GameSceneManager>().PlayerList.Count-1].GetComponent<CharaBase>().MyTurnIndex = transform.parent.GetComponent<GameSceneManager>().PlayerList.Count-1;
		
		//開始位置(ランダム)

		int num;

		// Retries random indices until it hits a square that is still free; taken squares are
		// nulled just below.
		do
		{
			num = Random.Range(0, CharaIniPos.Count);
		} while(CharaIniPos[num] == null);


		// StartPos and NowPos begin equal, which CharaBase's GAMESTART handling and pawn
		// bookkeeping rely on.
		transform.parent.GetComponent<GameSceneManager>().PlayerList[transform.parent.GetComponent<GameSceneManager>().PlayerList.Count-1].GetComponent<CharaBase>().StartPos = CharaIniPos[num];
		transform.parent.GetComponent<GameSceneManager>().PlayerList[transform.parent.GetComponent<GameSceneManager>().PlayerList.Count-1].GetComponent<CharaBase>().NowPos = CharaIniPos[num];
			
		//重複回避
		CharaIniPos[num] = null;
		
		return 1;
	}

	//ライン上に配置する
	public Vector3 IniPosByIndex(int index)
	{
		// Centres the players on IniPos. For example, with 4 players, index 0 sits at IniPos - 1.5
		// × PlayerBtwn and index 3 at IniPos + 1.5 × PlayerBtwn.
		return  IniPos.position - (((float)playerNum-1)/2 - index) * PlayerBtwn;
	}

	//次位アニメ切り替え待ちのカメラ位置移動処理
	public void ChangeCamPos()
	{
		Camera.main.GetComponent<CameraPosition>().ChangePos(CamPos);
	}
}
