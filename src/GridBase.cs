/*
 * A board square that lets the pawn whose turn it is pick one of its outgoing branches, and that
 * keeps a thrombus object in step with ThrombusNum. Each frame InUpdate moves arrowState from NONE
 * to INI when a pawn in PawnList has MyTurnIndex equal to MedicalGameManager.TurnInTurn. It then
 * builds one DistinationArrow per entry in Blanches and waits for a tap on an arrow. A tap read
 * while TurnState is MOVE hands the chosen branch's waypoint array to that pawn and calls Death on
 * every arrow. distIndex alone carries the choice and is reset to -1 at the end of every frame, so
 * a tap counts only in the frame it is read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grid base.
/// </summary>
public class GridBase : MonoBehaviour
{
	public GRID_TYPE GridType;						//マスのタイプ
	public GameObject EventPrefab = null;			//マスでのイベントのゲームオブジェクト
	public GameObject ArrowPrefab;					//矢印のプレハブ
	public GameObject ThrombusPrefab;				//血栓のプレハブ

	/// <summary>
	/// Null while no thrombus object is shown; MakeThronbus creates and clears it.
	/// </summary>
	private GameObject thrombusObj = null;
	public int ThrombusNum	= 0;					//血栓の体力
	public List<GameObject> Blanches = new List<GameObject>();	//次のマスのリスト
	public List<GameObject> PawnList = new List<GameObject>();	//止まっているプレイヤーのリスト
	public GameObject GridObj;		//マスの見た目ゲームオブジェクト
	private List<GameObject> ArrowList = new List<GameObject>();//矢印のリスト
	/// <summary>
	/// -1 means no branch is chosen; otherwise it indexes both Blanches and ArrowList, which line
	/// up because MakeArrow builds the arrows in Blanches order.
	/// </summary>
	private int distIndex;			//タッチで返ってきた矢印のインデックス
	private GameObject setObj;
	private Ray ray;
	private RaycastHit hit;

	protected ARROW_STATE arrowState = ARROW_STATE.NONE;	//マスに置いて矢印を操作するステート
	protected enum ARROW_STATE
	{
		NONE,
		INI,
		MADE,
		DEATH,
	}

	public int DistIndex
	{
		set { distIndex = value; }
		get { return distIndex; }
	}

	void Start ()
	{
		Initialize ();
	}
	
	void Update ()
	{
		InUpdate ();
	
	}

	///<summary>UPDATEの中身</summary>
	protected virtual void InUpdate ()
	{
		// The up arrow key picks branch 0 for this frame; it only takes effect if arrowState is
		// MADE in the switch below, before the reset to -1.
		if (Input.GetKeyDown (KeyCode.UpArrow)) {
			distIndex = 0;
		}
		switch (arrowState) {
		case ARROW_STATE.NONE:							//ふれるコマがそこにいるなら矢印を出してあげる
			if (PawnList.Count != 0) {
				for (int i = 0; i < PawnList.Count; i++) {					//このマスにいるコマにターンが回ってきたら処理開始
					if (PawnList [i].GetComponent<CharaBase> ().MyTurnIndex == MedicalGameManager.TurnInTurn) {
						arrowState = ARROW_STATE.INI;
						break;
					}
				}
			}
			break;
		case ARROW_STATE.INI:							//矢印作成
			if (MakeArrow ()) {
				arrowState = ARROW_STATE.MADE;
			}
			break;
		case ARROW_STATE.MADE:
			TouchAction ();
			// TouchAction may have just set distIndex; the choice is applied only during MOVE, and
			// otherwise it is dropped at the end of this case.
			if (distIndex >= 0 && MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.MOVE) {
				arrowState = ARROW_STATE.DEATH;
				setObj = null;
				for (int j = 0; j < PawnList.Count; j++) {
					if (PawnList [j].GetComponent<CharaBase> ().MyTurnIndex == MedicalGameManager.TurnInTurn) {
						setObj = PawnList [j];
						break;
					} else {
						setObj = null;
					}
				}
				if (setObj != null) {
					// RoadBase.GetArray is keyed by this square's instance ID, the same key
					// MakeArrow used, so the pawn receives the same array its arrow was built
					// with.
					setObj.GetComponent<CharaBase> ().SetDistination (Blanches [distIndex].GetComponent<RoadBase> ().GetArray (this.gameObject.GetInstanceID ()));
					// The chosen arrow gets Death(true) and the others Death(false) before the
					// list is emptied.
					for (int k = 0; k < ArrowList.Count; k++) {
						if (k == distIndex) {
							ArrowList [k].GetComponent<DistinationArrow> ().Death (true);
						} else {
							ArrowList [k].GetComponent<DistinationArrow> ().Death (false);
						}
					}
					ArrowList.Clear ();
				}
			}
			distIndex = -1;
			break;
		// DEATH lasts one frame and then falls back to NONE; GridEvent also sets it.
		case ARROW_STATE.DEATH:
			arrowState = ARROW_STATE.NONE;
			break;
		}
		MakeThronbus ();
		// Whenever a pawn is moving, an event is active, or TurnState is anything but SELECTING,
		// MOVE or MAP, the arrows are dismissed and the machine restarts from NONE.
		if (MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.MOVING || MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE || (MedicalGameManager.TurnState != MedicalGameManager.TURNSTATE.SELECTING && MedicalGameManager.TurnState != MedicalGameManager.TURNSTATE.MOVE && MedicalGameManager.TurnState != MedicalGameManager.TURNSTATE.MAP)) {
			for (int i = 0; i < ArrowList.Count; i++) {
				ArrowList [i].GetComponent<DistinationArrow> ().Death (false);
			}
			ArrowList.Clear ();
			arrowState = ARROW_STATE.NONE;
		}
		distIndex = -1;
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	protected virtual void Initialize ()
	{
		distIndex = -1;
		arrowState = ARROW_STATE.NONE;
		thrombusObj = null;
	}

	/// <summary>
	/// Creates the thrombus under this square when ThrombusNum is positive and none exists, calls
	/// Death on it when ThrombusNum is 0, and pushes the current count into its HP every frame; a
	/// negative count matches neither branch.
	/// </summary>
	void MakeThronbus ()
	{
		if (ThrombusNum > 0 && thrombusObj == null) {
			Debug.Log ("making");
			thrombusObj = Instantiate (ThrombusPrefab) as GameObject;
			thrombusObj.transform.parent = transform;
			thrombusObj.transform.localPosition = Vector3.zero;
			thrombusObj.transform.localRotation = thrombusObj.transform.rotation;
		} else if (ThrombusNum == 0 && thrombusObj != null) {
			thrombusObj.GetComponent<ThrombusObj> ().Death ();
			thrombusObj = null;
		}
		if (thrombusObj != null) {
			thrombusObj.GetComponent<ThrombusObj> ().HP = ThrombusNum;
		}

	}

	void TouchAction ()
	{
		Debug.Log("rayrayray");
		if (Input.touchCount == 0) {
			return;
		}
		Touch t = Input.GetTouch (0);
		Vector2 pos = t.position;
		pos.y = Screen.height - pos.y;
		// Camera.current is used when no camera is tagged MainCamera.
		if (Camera.main == null) {
			ray = Camera.current.ScreenPointToRay (t.position);
		} else {
			ray = Camera.main.ScreenPointToRay (t.position);
		}
		// Only the first touch, in its Began phase, is cast into the scene, and ScreenPointToRay
		// takes the unflipped touch position.
		if (t.phase == TouchPhase.Began) {
			if (Physics.Raycast (ray.origin, ray.direction, out hit, Mathf.Infinity)) {
				if (hit.collider.GetComponent<DistinationArrow> () != null) {
					if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.MAP)
					{
						// In MAP and SELECTING the tap shows a message but still records the index;
						// the MOVE check in InUpdate decides if it is used.
						MedicalGameManager.TextManagerInstance.TextEnable(this.transform.parent.GetComponent<GridManager>().WhenMapString);
					}else if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.SELECTING)
					{
						MedicalGameManager.TextManagerInstance.TextEnable(this.transform.parent.GetComponent<GridManager>().WhenNotWorkString);
					}
					// The arrow's Index is its slot in Blanches, set by MakeArrow.
					distIndex = hit.collider.GetComponent<DistinationArrow> ().Index;
				}
			}
		}
	}
	///<summary>グリッドのイベント</summary>
	public virtual void GridEvent(){
		// QUIZ opens the quiz selector. WARP, ITEM_GET, ITEM_SHOP and GOAL spawn EventPrefab
		// centred on the square when one is set. GO_AHEAD and GO_BACK do nothing here. Any other
		// type ends the turn by setting TurnState to NEXT.
		switch(GridType){
		case GRID_TYPE.QUIZ:
			SingletonMonoBehaviour<QuizSelectAwaker>.Instance.Booster(QUIZ_SELECT_TYPE.ONE);
			break;
		case GRID_TYPE.WARP: case GRID_TYPE.ITEM_GET: case GRID_TYPE.ITEM_SHOP: case GRID_TYPE.GOAL:
			if(EventPrefab){
				GameObject setEffect = (GameObject)Instantiate(EventPrefab);
				setEffect.transform.parent = gameObject.transform;
				setEffect.transform.localPosition = Vector3.zero;
			}
			break;
		case GRID_TYPE.GO_AHEAD:
			break;
		case GRID_TYPE.GO_BACK:
			break;
		default:
			MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.NEXT;
			break;
		}
		// Parks arrow selection in DEATH for one frame after a landing event.
		arrowState = ARROW_STATE.DEATH;
	}

	/// <summary>
	/// 矢印を生成
	/// </summary>
	/// <returns><c>true</c>, if arrow was made, <c>false</c> otherwise.</returns>
	bool MakeArrow ()
	{
		ArrowList.Clear ();
		for (int i = 0; i < Blanches.Count; i++) {
			ArrowList.Add (Instantiate (ArrowPrefab) as GameObject);
			ArrowList [i].GetComponent<DistinationArrow> ().Index = i;
			// Each arrow carries the same waypoint array that its branch will later hand to the
			// pawn.
			ArrowList [i].GetComponent<DistinationArrow> ().Array = Blanches [i].GetComponent<RoadBase> ().GetArray (this.gameObject.GetInstanceID ());	//通過ポイントの伝達
			ArrowList [i].GetComponent<DistinationArrow> ().SetPos ();
		}
		// Always returns true, so INI lasts exactly one frame.
		return true;
	}
}
