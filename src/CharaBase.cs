/*
 * A player pawn that is driven each frame by the shared MedicalGameManager.TurnState. During the
 * ranking and order-decision states it eases its model back to the default pose. At GAMESTART it
 * snaps to StartPos. During MOVE and MOVING it walks along the Distination array given by
 * SetDistination, one segment at a time. On reaching the last point it moves itself between the
 * squares' GridBase PawnLists and lets PrePosListCheck settle CanMoveNum. It then ends the move
 * (MOVED, and the square's event runs) or returns to MOVE for another leg. Aninum blends the model
 * between its own default position and scale and those of WaitPos.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラクターの元となるスクリプト
/// </summary>
public class CharaBase : MonoBehaviour {

	/*変数定義*/

	//キャラの種族(個別で定義する)
	public MedicalGameManager.CHARATYPE CharaType;

	//キャラの名前(個別で定義する)
	public string Name;

	//キャラモデルオブジェクトの指定
	public GameObject CharaObj;

	//ゲーム内通貨
	public int NumOfStar;	//星の量

	//実際の通貨
	public int NumOfMoney;

	//次の目的地配列
	public GameObject[] Distination;

	//見た目上移動できる残りのマス数
	public int CanMoveNum;

	//自身のターンプレイヤーにおける順番
	public int MyTurnIndex;	//MedicalGameManager.TurnInTurn と等しい時が自分のターン

	//振り向き値
	public float DefaultAspect;

	//回転スピード (シリアライズ レート)
	public float RotateSpeed;

	//カメラのマップ中での現在地
	public GameObject StartPos;	//ゲーム開始地点
	/// <summary>
	/// Set from StartPos when TurnState is GAMESTART and reassigned to the last destination after
	/// each step; InUpdate reads its GridBase PawnList every frame when it is not this player's
	/// turn.
	/// </summary>
	public GameObject NowPos;	//現在地

	//カメラ位置
	public Transform CamPos;	//移動中とか
	public Transform CamUpPos;	//出太郎のときのやつ

	//プレイヤーの情報(小さいオブジェクト)を格納
	public GameObject HeadText;
	/// <summary>
	/// Copied into the CharaNumber on HeadText on each frame of another player's turn, and mirrors
	/// CanMoveNum while moving.
	/// </summary>
	public int HeadNum;	//キャラの上の矢印とかに使う番号

	//順位発表の時に待機するPos
	public Transform WaitPos;

	//イベント発生 (Eventsの番号に合わせること)
	public int HappeningRank;
	public int QuizRank;

	//クイズ　結果終わった後の姿勢を格納しておくやつ
	private float InitialAspect;

	//ターン時のプレイヤへの光線と追従

	private float Aninum;

	//現在の移動によってたどり着いたPawnのInstanceIDのリスト
	public List<int> PrePosIDList = new List<int>();

	//アイテム列(定数値)
	public List<ITEMID> ItemList = new List<ITEMID>();

	//移動時間
	protected float moveTime;
	//一マスの移動にかかる時間
	protected float limitedMoveTime;

	//目的地までの距離
	private float dist;

	//距離アニメーション用のIndex
	private int nowDistIndex;

	//360f 回転における角度 (0 ~ 720)
	private float aspect;

	//初期振り向き値
	private Vector3 DefaultPos;

	//メソッド//
	void Start ()
	{
		// Initialize sets CanMoveNum to -1; overwriting it with 0 here means a freshly spawned
		// pawn starts with zero steps rather than the waiting value.
		Initialize();

		//ルーレットが出ていない状態に
		CanMoveNum = 0;
	}

	void Update ()
	{
		InUpdate();
	}

	//初期化
	public virtual void Initialize()
	{
		// Taken before any WaitPosChange blend runs, so it is the Aninum = 0 end of the blend.
		DefaultPos = CharaObj.transform.localPosition;

		// 待機状態・移動し終わった状態
		CanMoveNum = -1;

		NumOfStar = 0;

		NumOfMoney = MedicalGameManager.IniMoney;

		nowDistIndex = 0;

		// A value of zero or below marks the current segment's duration as not yet computed;
		// InUpdate fills it in on the next movement frame.
		limitedMoveTime = -1;

		aspect = DefaultAspect;

		// Restored by LookInitialAhead during the ranking and order-decision states.
		InitialAspect = CharaObj.transform.localEulerAngles.y;
		
		PrePosListInitialize();
	}

	//定期処理
	public virtual void InUpdate()
	{

		/* 順位発表中 */

		if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.LAST_RANKING)
		{
			// In these three states Aninum is forced to 0, so WaitPosChange puts the model at
			// DefaultPos with unit scale; the return skips all movement handling.
			Aninum = 0;
			WaitPosChange();
			LookInitialAhead();
			return;
		}
		else if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.ORDER_DECI)
		{
			Aninum = 0;
			WaitPosChange();
			LookInitialAhead();
			return;
		}
		else if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.ORDER_DECI_INI)
		{
			Aninum = 0;
			WaitPosChange();
			LookInitialAhead();
			return;
		}

		// On its own turn the pawn's Aninum decays to 0. Otherwise it rises toward 1 only while
		// another pawn shares its square. The rate is PopUpSpeed per second, so a PopUpSpeed of 2
		// completes the blend in 0.5 s.
		if(MyTurnIndex == MedicalGameManager.TurnInTurn)	//自分の番
		{
			Aninum -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
			if(Aninum < 0)
			{
				Aninum = 0;
			}
		}
		else											//相手の番
		{

			// NowPos must be set and carry a GridBase; the count includes this pawn, so "> 1"
			// means someone else is on the square.
			if(NowPos.GetComponent<GridBase>().PawnList.Count > 1)
			{
				Aninum += Time.deltaTime * MedicalGameManager.PopUpSpeed;
				if(Aninum > 1)
				{
					Aninum = 1;
				}
			}
			else
			{
				Aninum -= Time.deltaTime * MedicalGameManager.PopUpSpeed;
				if(Aninum < 0)
				{
					Aninum = 0;
				}
			}

			//数字変更
			HeadText.GetComponent<CharaNumber>().number = HeadNum;
		}

		/* マップ表示前 */
		if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.INITIALIZE)
		{
			// Returning here skips WaitPosChange, so the Aninum change above is not applied to the
			// model yet.
			return;
		}

		WaitPosChange();

		/* 現在地、移動終了 */
		if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.GAMESTART)
		{
			// Repeated every frame while the state stays GAMESTART, keeping the pawn pinned to its
			// start square.
			transform.position = StartPos.transform.position;
			NowPos = StartPos;
			return;
		}
		else if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.MOVE || MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.MOVING)
		{
			// CalDist adds onto dist, which is reset to 0 at the end of this branch so that the
			// total does not grow across frames.
			CalDist();

			if(dist > 0)
			{
				if(limitedMoveTime <= 0)
				{
					// Each segment gets a share of PlayerSpeed proportional to its length, so the
					// whole path takes PlayerSpeed seconds. For example, PlayerSpeed 3 and
					// segments of 2 and 4 (dist 6) give 1 s and then 2 s.
					limitedMoveTime = MedicalGameManager.PlayerSpeed * (NextDist(nowDistIndex)/dist);
				}

				float distRatio = moveTime / limitedMoveTime;

				// Once the segment time is used up, the pawn snaps to the next point and the
				// timers reset for the following segment.
				if(distRatio > 1.0f)
				{
					CharaAniSet(0.2f);
					nowDistIndex++; //移動が一次元を考えているため

					transform.position = Distination[nowDistIndex].transform.position;
					moveTime = 0;
					limitedMoveTime = -1;

					//移動終了
					if(nowDistIndex >= Distination.Length-1)
					{
						// Index 0 is treated as the square the leg started from.
						RemovePawn(Distination[0]);
						AddPawn(Distination[Distination.Length-1]);

						PrePosListCheck();

						//動けなくなるまでその場に
						if(CanMoveNum == 0)
						{
							PrePosListInitialize();

							MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.MOVED;

							//止まった先のマスのイベントを動かす
							Distination[Distination.Length - 1].GetComponent<GridBase>().GridEvent();
						}
						//あまりがあったらもっかい
						else
						{
							MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.MOVE;
						}

						NowPos = Distination[Distination.Length-1];
						// With Distination null, CalDist yields 0, so the pawn idles until the
						// next SetDistination.
						Distination = null;	//次の目的地を空に

						aspect = DefaultAspect;
					}
					else
					{
						// Faces along the segment just completed.
						Vector3 vec = Distination[nowDistIndex].transform.position - Distination[nowDistIndex-1].transform.position;
						setAspect(vec.z, vec.x);

					}
				}
				else
				{
					// Linear blend between the current and the next point. For example, distRatio
					// 0.25 puts the pawn at 75% of the current point plus 25% of the next.
					Vector3 vec = Distination[nowDistIndex+1].transform.position - Distination[nowDistIndex].transform.position;
					setAspect(vec.z, vec.x);

					transform.position = Distination[nowDistIndex].transform.position * (1-distRatio) + Distination[nowDistIndex+1].transform.position * (distRatio);

					CharaAniSet(0.6f);
				}

				// Added after the position is computed, so the first frame of each segment uses
				// ratio 0.
				moveTime += Time.deltaTime;
			}

			/*移動 + ルーレット終わったらの状態*/	
			HeadNum = CanMoveNum;

			//向いてる方向に回転
			Ahead();
			dist = 0;
			return;
		}

		/*移動終わっての状態*/
			
		LookDefaultAhead();
	}

	//目的地設定
	public void SetDistination(GameObject[] array)
	{
		// Copies the references into a new array, so later changes to the caller's array do not
		// affect an ongoing walk. Element 0 is treated as the current square.
		MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.MOVING;
		
		nowDistIndex = 0;
		moveTime = 0;
		
		//今のマスのインデックスが 1
		Distination = new GameObject[array.Length];
		for(int i=0; i<Distination.Length; i++)
		{
			Distination[i] = array[i];
		}
	}
	
	//自分のターン
	public bool MyTurn ()
	{

		//カメラ動かす
		Camera.main.GetComponent<CameraPosition>().ChangePos(CamPos);

		// Always returns true after moving the camera.
		return true;
	}


	//数字の変更
	public void ChangeHeadNum(int num)
	{
		HeadText.GetComponent<CharaNumber>().NumberChange(num);
		HeadNum = num;
	}

	//距離計算
	private void CalDist()
	{
		if(Distination == null)
		{
			dist = 0;
			return;
		}
		
		// Sums the segment lengths. For example, points (0,0,0), (0,0,2) and (4,0,2) give 2 + 4 =
		// 6.
		for(int i=0; i<Distination.Length - 1; i++)
		{
			dist += NextDist(i);
		}
	}

	//次の距離計算
	private float NextDist(int i)
	{
		return (Distination[i+1].transform.position - Distination[i].transform.position).magnitude;
	}

	/* 移動範囲に入れ込む */

	//移動初期化処理(2個以上連続しては止まれない判定を弄る)
	private void PrePosListInitialize()
	{
		// On first use, registers the start square both in the ID list and in that square's
		// PawnList.
		if(PrePosIDList.Count == 0)
		{
			PrePosIDList.Add(StartPos.GetInstanceID());

			StartPos.GetComponent<GridBase>().PawnList.Add(gameObject);
		}
		else
		{
			// Otherwise only the most recent square is kept, so the back-step history restarts
			// from where the pawn stopped.
			int lastID = PrePosIDList[PrePosIDList.Count-1];
			PrePosIDList.Clear();

			PrePosIDList.Add(lastID);
		}
	}

	//移動後のチェック
	private void PrePosListCheck()
	{
		int ID = Distination[Distination.Length-1].GetInstanceID();

		// Arriving at the square before the previous one counts as stepping back: the last entry
		// is popped and a step is refunded. For example, with list [A,B] and arrival at A, the
		// list becomes [A] and CanMoveNum rises by 1. Any other arrival pushes the ID and spends a
		// step.
		if(PrePosIDList.Count >= 2)	//2以上の時
		{
			//前々回と違ったら
			if(PrePosIDList[PrePosIDList.Count-2] != ID)
			{
				PrePosIDList.Add(ID);

				CanMoveNum--;
			}
			else
			{
				PrePosIDList.RemoveAt(PrePosIDList.Count-1);

				CanMoveNum++;
			}
		}
		else						//1の時
		{
			PrePosIDList.Add(ID);

			CanMoveNum--;
		}

		//血栓があったら
		if(Distination[Distination.Length-1].GetComponent<GridBase>().ThrombusNum <= CanMoveNum)
		{
			CanMoveNum -= Distination[Distination.Length-1].GetComponent<GridBase>().ThrombusNum; 
			Distination[Distination.Length-1].GetComponent<GridBase>().ThrombusNum = 0;
		}
		else
		{
			 
			Distination[Distination.Length-1].GetComponent<GridBase>().ThrombusNum -= CanMoveNum;
			CanMoveNum = 0;

		}
		ChangeHeadNum(CanMoveNum);

	}

	//振り返る処理 (衣装によって) によって Override する (なしでいける場合は無視していいよ)
	protected virtual void setAspect(float vert, float hori)
	{
		// A zero vector keeps the previous heading.
		if(vert == hori &&  hori == 0) return;

		// This yields half the heading in degrees, truncated to an integer, then maps it onto
		// 0–360. For example, (vert 0, hori 1) gives 45, doubled to 90; (0, -1) gives -45, mapped
		// to 270; (-1, 0) gives 90, doubled to 180. The truncation leaves headings in 2° steps.
		aspect = (int)(90f * Mathf.Atan2(hori, vert) / Mathf.PI);

		if(vert != 0 || hori != 0)
		{
			if(aspect > 0)
			{
				aspect *= 2;
			}
			else if(aspect < 0)
			{
				aspect = 360f + 2*aspect;
			}
			else
			{
				//真上の時
				aspect = 0;
			}
		}

	}

	//向いてる方向
	protected virtual void Ahead()
	{

		Quaternion targetRotation;

		// Only the y angle is replaced; the model's world x and z angles are kept.
		targetRotation = Quaternion.Euler(new Vector3(CharaObj.transform.eulerAngles.x, aspect, CharaObj.transform.eulerAngles.z));
		
		// Lerping a fraction of the way each frame eases the turn; the fraction deltaTime ×
		// RotateSpeed is clamped by Lerp, so a value of 1 or more snaps straight to the target.
		CharaObj.transform.rotation = Quaternion.Lerp(CharaObj.transform.rotation, targetRotation, Time.deltaTime * RotateSpeed);

	}

	public void LookInitialAhead()
	{
		aspect = InitialAspect;
		Ahead();
	}

	public void LookDefaultAhead()
	{
		aspect = DefaultAspect;
		Ahead();
	}


	//埋め込み

	//グリッドにポーンを動かす
	public void AddPawn(GameObject obj)
	{
		obj.GetComponent<GridBase>().PawnList.Add(gameObject);
	}

	//グリッドのポーンから殺人
	public void RemovePawn(GameObject obj)
	{
		//残酷なリストダウン
		for(int i=0; i<obj.GetComponent<GridBase>().PawnList.Count; i++)
		{
			// Removes entries whose instance ID matches this pawn's GameObject.
			if(obj.GetComponent<GridBase>().PawnList[i].GetInstanceID() == gameObject.GetInstanceID())
			{
				obj.GetComponent<GridBase>().PawnList.RemoveAt(i);
			}
		}
	}

	//ステージ表示中の処理
	public void WaitPosChange()
	{

		// Aninum 0 gives DefaultPos with unit scale, and 1 gives WaitPos's local position and
		// scale; values in between mix the two linearly.
		CharaObj.transform.localPosition = (1-Aninum) * DefaultPos + Aninum * WaitPos.localPosition;

		CharaObj.transform.localScale = (1-Aninum) * Vector3.one + Aninum * WaitPos.localScale;

	}

	//キャラアニメーション
	public void CharaAniSet(float ani)
	{
		if(CharaObj.GetComponent<Animator>())
		{
			// Models without an Animator are skipped. The movement code sends 0.6 while walking
			// between points and 0.2 on each arrival.
			CharaObj.GetComponent<Animator>().SetFloat("PARAM", ani);
		}
	}

}
