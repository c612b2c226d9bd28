/*
 * Runs a random happening for the player whose turn it is: a warp, a coin gain, a coin loss or a
 * star. Start picks one by weighted chance and applies coin and star results at once. Update waits
 * until EventState is NONE, then either performs a pending warp or ends the event by advancing the
 * turn and scheduling removal of this object and its effect. Every effect is parented to the
 * current player.
 */
using UnityEngine;

public class GrEvHappening : MonoBehaviour {

	public int MovingCoin;
	public int WarpRate = 10;
	public int PlusRate = 50;
	public int MinusRate = 40;
	public int StarRate = 1;

    public float EffectTime = 1.5f;

	public GameObject WarpPrefab;
	public GameObject PlusPrefab;
	public GameObject MinusPrefab;
	public GameObject StarPrefab;
    
	private bool isDeath;
	/// <summary>
	/// Drawn in Start and reused in Update to tell whether a warp is still pending.
	/// </summary>
	private int random;  
	private GameObject effectObj;

	// Use this for initialization
	void Start () {

        // Stays null unless an effect prefab is set, which Update checks. With the default weights
        // 10, 50, 40 and 1 the total is 101: a draw of 0 to 9 warps, 10 to 59 gains, 60 to 99
        // loses and 100 gives a star.
        effectObj = null;
		//確率の振り分けを行う
		//乱数の取得
		int allRate = WarpRate + PlusRate + MinusRate + StarRate;
		// The upper bound is exclusive, so random runs from 0 to allRate - 1 and always picks an
		// event.
		random = Random.Range(0, allRate);

        // Counted for every happening.
        SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList[MedicalGameManager.TurnInTurn].GetComponent<CharaBase>().HappeningRank++;

        //軍資金をランダムにする
        MovingCoin = Random.Range(5, MovingCoin + 1);

        //駒をワープさせるイベント
		if(random < WarpRate && random >= 0){

			// Only the notice is shown here; the warp itself waits for Update.
			MedicalGameManager.TextManagerInstance.TextEnable("ワープします");

        //資金を０になるまでランダムで増減させる
		}else if(random < WarpRate + PlusRate && random >= WarpRate){

			// MovingCoin was just redrawn as anything from 5 up to its set value, inclusive.
			CoinHappening(MovingCoin);	

		}else if(random < WarpRate + PlusRate + MinusRate && random >= WarpRate + PlusRate){

            CoinHappening(-MovingCoin);

		}else if(random < WarpRate + PlusRate + MinusRate + StarRate 
		         && random >= WarpRate + PlusRate + MinusRate){
			StarHappening();
		}
		isDeath = false;
	}
	
	// Update is called once per frame
	void Update () {

		//アニメーションが終わったら
		if(MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.NONE
		   && isDeath == false)
        {
			// After warping, random is set to WarpRate so the next frame takes the ending branch
			// instead of warping again.
			if(random < WarpRate && random >= 0){	
				WarpHappnening();
                random = WarpRate;
			}else{
				// isDeath makes this ending run once; the object and its effect are removed after
				// EffectTime.
				MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.NEXT;
				Destroy(gameObject, EffectTime);
				isDeath = true;

                 //エフェクトがある場合エフェクトを
                if( effectObj != null ){
                    // Setting the DEATH flag lets the effect play its exit before it is destroyed.
                    if(effectObj.GetComponentInChildren<Animator>() != null)
                        effectObj.GetComponentInChildren<Animator>().SetBool("DEATH", true);
                  
					Destroy(effectObj, EffectTime);
                }
			}
		}
	}

	/// <summary>
	/// サイコロを振ったプレイヤーをワープさせる
	/// </summary>
	void WarpHappnening()
	{
		//位置を取得
        GameObject player = SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList[MedicalGameManager.TurnInTurn];

        //グリッドからランダムの位置情報を取得
        GameObject randomGrid = transform.parent.parent.GetComponent<GridManager>().GetRandomGridObj();
		//キャラクターベースの移動処理
        player.GetComponent<CharaBase>().RemovePawn(player.GetComponent<CharaBase>().NowPos);
        // The pawn moves to the random square, PrePosIDList is reset to that square alone, and
        // NowPos and the transform follow before the camera does.
        player.GetComponent<CharaBase>().AddPawn(randomGrid);
        player.GetComponent<CharaBase>().PrePosIDList.Clear();
        player.GetComponent<CharaBase>().PrePosIDList.Add(randomGrid.GetInstanceID());
        player.GetComponent<CharaBase>().NowPos = randomGrid;
        player.transform.position = randomGrid.transform.position;
        Camera.main.GetComponent<CameraPosition>().ChangePos(player.GetComponent<CharaBase>().CamPos);
		MedicalGameManager.TextManagerInstance.TextEnable("ワープしました");
        EffectInstance(WarpPrefab);
	}

	void CoinHappening(int coin)
	{		
		// A loss is capped at the player's money, so 3 coins and a draw of -8 give -3 and the
		// balance stops at zero.
		if(coin < 0)
        {
            if(coin + SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList [MedicalGameManager.TurnInTurn].GetComponent<CharaBase>
                    ().NumOfMoney < 0)
                coin = -SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList [MedicalGameManager.TurnInTurn].GetComponent<CharaBase> ().NumOfMoney;


            SingletonMonoBehaviour<GameSceneManager>.Instance.CharaCryAnimation(MedicalGameManager.TurnInTurn);

            MedicalGameManager.TextManagerInstance.TextEnable(""+Mathf.Abs(coin) +"コインを\n"+ "落としてしまった");
			EffectInstance(MinusPrefab);
		}else{
            SingletonMonoBehaviour<GameSceneManager>.Instance.CharaJoyAnimation(MedicalGameManager.TurnInTurn);

            MedicalGameManager.TextManagerInstance.TextEnable(""+coin +"コインを\n"+ "ゲットした！！");
			EffectInstance(PlusPrefab);
		}

		//자신의 자금과 더한다
        SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList [MedicalGameManager.TurnInTurn].GetComponent<CharaBase> 
			().NumOfMoney += coin;
	}

	void StarHappening()
	{
        SingletonMonoBehaviour<GameSceneManager>.Instance.CharaJoyAnimation(MedicalGameManager.TurnInTurn);

        MedicalGameManager.TextManagerInstance.TextEnable("スターをひとつ\n" + "ゲットした！！");
        SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList [MedicalGameManager.TurnInTurn].GetComponent<CharaBase> 
			().NumOfStar += 1;	
        
        EffectInstance(StarPrefab);
	}

    void EffectInstance(GameObject prefab){
        if (prefab != null){
			//生成
			effectObj = Instantiate(prefab) as GameObject;
            //プレイヤーからプレイヤーの相対位置を取得したら
            effectObj.transform.parent = SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList[MedicalGameManager.TurnInTurn]
                        .transform;
            
            // Placed at the player's origin so the effect follows the pawn.
            effectObj.transform.localPosition = Vector3.zero;
        }
    }
}
