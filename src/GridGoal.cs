/*
 * A goal square owned by one player that pays that owner a dividend once per turn cycle and
 * recolours itself by owner. During SELECTING on the owner's turn, with no event running, Update
 * adds NeedMoney × IncrementPercent / 100, truncated and raised to at least 1, to the owner's
 * NumOfMoney. isDistributed then blocks repeats until TurnState reaches NEXT.
 */
using UnityEngine;
/// <summary>
/// Grid goal.
/// </summary>
public class GridGoal : GridBase {
	public int IncrementPercent = 1;
	public int NeedMoney;
	public string GoalName;
	public TextMesh MoneyTextObj;
	public Material[]	OwnerMaterial;

	private int ownerID = -1;
	private int incrementTimes = 0;
	private bool isDistributed	= false;
	public int OwnerID
	{
		set 
		{ 
			ownerID = value;
			ChangeMaterial();
		}
		get { return ownerID; }
	}
	public int IncrementTimes
	{
		set { incrementTimes = value; }
		get { return incrementTimes; }
	}
	// Use this for initialization
	void Start () {
		GridType = GRID_TYPE.GOAL;
		Initialize();
		incrementTimes = 0;
	}
	
	// Update is called once per frame
	void Update () {
		InUpdate();
		if(MoneyTextObj){
			MoneyTextObj.text = "" + NeedMoney;
		}
		if(!isDistributed){
			if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.SELECTING 
			   && MedicalGameManager.TurnInTurn == ownerID
			   && MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.NONE)
			{
				// With NeedMoney 250 and IncrementPercent 1 this is 2.5, truncated to 2; with
				// NeedMoney 50 it is 0.5, truncated to 0 and then raised to 1 below.
				int incPoint = (int)(NeedMoney * IncrementPercent/100f);
				if(incPoint <= 0)
				{
					incPoint = 1;
				}
				isDistributed = true;
				MedicalGameManager.TextManagerInstance.TextEnable(GoalName + "からの配当が届き,\n" + incPoint + "コインを獲得しました.");
				// While incrementTimes is 0, a hint message follows the dividend message.
				if(incrementTimes == 0)
				{
					MedicalGameManager.TextManagerInstance.TextEnable(GoalName + "のマスに停まり,\n投資を行うと配当が増えます.");
				}
				SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList[ownerID].GetComponent<CharaBase>().NumOfMoney 
					+= incPoint;
			}
			
		}else if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.NEXT)
		{
			isDistributed = false;
		}
	}

	public override void GridEvent ()
	{
		if(EventPrefab){
			GameObject setEffect = (GameObject)Instantiate(EventPrefab);
			setEffect.transform.parent = gameObject.transform;
			setEffect.transform.localPosition = Vector3.zero;
		}
		arrowState = ARROW_STATE.DEATH;
	}

	public void ChangeMaterial()
	{
		if(ownerID >= 0){
			// An owner's material is picked by that player's CharaType; the last element is used
			// while the square has no owner.
			GridObj.renderer.material = OwnerMaterial[(int)MedicalGameManager.CharaType[ownerID]];
		}else{
			GridObj.renderer.material = OwnerMaterial[OwnerMaterial.Length - 1];
		}
	}
}
