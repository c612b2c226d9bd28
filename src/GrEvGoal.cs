/*
 * Runs the landing event on a goal square. The arriving player may buy it, buy it from another
 * owner, or pay to raise its dividend if the square is already theirs. Start reads the parent
 * GridGoal's price and dividend rate and shows the arrival text. InUpdate then steps a state
 * machine: ON asks once EventState is NONE, EXTRA waits on the confirm dialog, and OUT and IN
 * finish the event. YesAction and NoAction, the answers from the base confirm button, apply the
 * result and hand control to OUT, and IN raises the square's price by IncrementMoney over one
 * second before removing the object.
 */
using UnityEngine;

public class GrEvGoal : NeedCofirmButton {

    public int IncrementMoney = 20;
    public int IncrementPercentOrg = 10;
    /// <summary>
    /// Price captured at Start; it is used both for the affordability check and for the amount
    /// paid.
    /// </summary>
    private int needMoney;
    private int incrementPercent;

    private float deathTimeCount;
    private float deathTime = 1.0f;

	// Use this for initialization
	void Start () {
        guiState = GUI_STATE.ON;
        //GridGoalクラスから取り出し
        string goalName = transform.parent.GetComponent<GridGoal>().GoalName;
        needMoney = transform.parent.GetComponent<GridGoal>().NeedMoney;
        // The first investment uses the base rate; later ones add the base rate to the stored one,
        // so a stored 10 and a base of 10 give 20.
        if (transform.parent.GetComponent<GridGoal>().IncrementTimes == 0)
            incrementPercent = IncrementPercentOrg;
        else
            incrementPercent = transform.parent.GetComponent<GridGoal>().IncrementPercent + IncrementPercentOrg;

        //ここに訪れた事知らせるテキスト
        MedicalGameManager.TextManagerInstance.TextEnable(goalName + "に\n"
                                                          + "到着しました.");

        //自分が手に入れている土地だったら
        if (transform.parent.GetComponent<GridGoal>().OwnerID == MedicalGameManager.TurnInTurn){
            // No prompt is shown here for an owner; the investment offer follows in InUpdate.
            MedicalGameManager.TextManagerInstance.TextEnable("この土地は購入済です.");
        }else if (CheckCanBuy () == false){
            MedicalGameManager.TextManagerInstance.TextEnable(	"しかし、コインが足りないため" +
			  											   "この土地を購入することができません.");
            SingletonMonoBehaviour<GameSceneManager>.Instance.CharaCryAnimation(MedicalGameManager.TurnInTurn);
            ThroughAction ();
        }
    }

    bool CheckCanBuy(){
        if (SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList [MedicalGameManager.TurnInTurn].GetComponent<CharaBase> ().NumOfMoney < needMoney)
            return false;
        else
            return true;
    }

    void Update () {
        InUpdate ();
	}

    protected virtual void InUpdate () {

		switch (guiState) {
			case GUI_STATE.IN:
		                // timeLate runs from 0 to 1 over deathTime; with needMoney 100 and
		                // IncrementMoney 20, the shown price is 110 halfway through.
		                float timeLate = (Time.time - deathTimeCount) / deathTime;

                transform.parent.GetComponent<GridGoal>().NeedMoney = 
                    (int)((float)needMoney * (1.0f - timeLate) +
                          (float)(IncrementMoney + needMoney) * timeLate);

				// At the end the price is set exactly, since the cast in the blend truncates, and
				// the event object is removed.
				if (deathTimeCount + deathTime < Time.time) {
			        transform.parent.GetComponent<GridGoal>().NeedMoney = needMoney + IncrementMoney;
					Object.Destroy (this.gameObject);
				}
				break;
			case GUI_STATE.ON:
				// Waits until other events have finished before opening the dialog.
				if (MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.NONE) {
                    //自分が持っている土地だったも>
                    if (transform.parent.GetComponent<GridGoal>().OwnerID == MedicalGameManager.TurnInTurn){
                        // Owners are offered an investment only if they hold at least
                        // IncrementMoney; otherwise the event ends without one.
                        if (SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList [MedicalGameManager.TurnInTurn]
                            .GetComponent<CharaBase> ().NumOfMoney >= IncrementMoney)
                            SingletonMonoBehaviour<GameSceneManager>.Instance.ConfirmManager.GetComponent<Confirmer>()
                            .TextEnable ("配当は" + incrementPercent + "％です.増資しますか？\n"
                                                    + IncrementMoney + "コイン必要です.");
                        else{
                            ThroughAction ();
                            return;
                        }
				}else{
                        if (CheckCanBuy () == true){
                            // A negative OwnerID means nobody owns the square, which picks the buy
                            // text over the buy-back text.
                            if (transform.parent.GetComponent<GridGoal>().OwnerID < 0){
                                SingletonMonoBehaviour<GameSceneManager>.Instance.ConfirmManager.GetComponent<Confirmer>()
                                    .TextEnable ("この土地を購入しますか？\n" + needMoney + "コイン必要です.");
                            }else{
                                SingletonMonoBehaviour<GameSceneManager>.Instance.ConfirmManager.GetComponent<Confirmer>()
                                    .TextEnable ("この土地を再購入しますか？\n" + needMoney + "コイン必要です.");
                            }
                        }else{
							ThroughAction ();
							return;
						}
					}
					// Reached only after a prompt was shown; EXTRA then hands each frame to
					// ActuallyAction until an answer arrives.
					guiState = GUI_STATE.EXTRA;
				}
				break;
			case GUI_STATE.OUT:
				// The turn advances as soon as the price animation starts.
				MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.NEXT;
                deathTimeCount = Time.time;
				guiState = GUI_STATE.IN;
				break;
			case GUI_STATE.EXTRA:
				ActuallyAction ();
				break;
		}
    }

    /// <summary>
    /// Zeroing IncrementMoney makes the IN animation leave the price unchanged.
    /// </summary>
    void ThroughAction(){
        guiState = GUI_STATE.OUT;
        IncrementMoney = 0;
    }

	protected override void YesAction(){
		guiState = GUI_STATE.OUT;

		// Buying moves a star from the previous owner, if any, to the buyer, who pays needMoney.
		// Investing charges the owner IncrementMoney and stores the raised rate and count. Both
		// paths then raise the price in IN.
		if (transform.parent.GetComponent<GridGoal>().OwnerID != MedicalGameManager.TurnInTurn) {
			//他の人が手に入れている土地だったら
            if (transform.parent.GetComponent<GridGoal>().OwnerID >= 0)
                SingletonMonoBehaviour<GameSceneManager>.Instance
                    .PlayerList[transform.parent.GetComponent<GridGoal>().OwnerID]
                    .GetComponent<CharaBase>().NumOfStar--;

			transform.parent.GetComponent<GridGoal>().OwnerID = MedicalGameManager.TurnInTurn;
            SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList [MedicalGameManager.TurnInTurn]
                .GetComponent<CharaBase> ().NumOfStar++;

            SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList [MedicalGameManager.TurnInTurn]
                .GetComponent<CharaBase> ().NumOfMoney -= needMoney;

            MedicalGameManager.TextManagerInstance.TextEnable ("この臓器はあなたのものです.\n" + "証明としてスターをゲット！！");
		} else {
            SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList [MedicalGameManager.TurnInTurn]
                .GetComponent<CharaBase> ().NumOfMoney -= IncrementMoney;
            transform.parent.GetComponent<GridGoal>().IncrementPercent = incrementPercent;

            //増資の回数を増やして配当の割合を変える
            transform.parent.GetComponent<GridGoal>().IncrementTimes += 1;
            MedicalGameManager.TextManagerInstance.TextEnable ("増資しました.\n" +"毎ターンの配当が増えます.");
		}
        SingletonMonoBehaviour<GameSceneManager>.Instance.CharaJoyAnimation(MedicalGameManager.TurnInTurn);
        base.YesAction ();
	}

    protected override void NoAction(){
        ThroughAction ();
        base.NoAction ();
    }
}
