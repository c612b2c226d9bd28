/*
 * Gives the current player a random item when this event runs. Start picks an index by the weights
 * in ItemGeneRates and uses that one index for the effect, the name text and the ITEMID added to
 * the player, so those arrays and ITEMID must share one order. Update ends the event once
 * EventState is NONE.
 */
using UnityEngine;

public class GrEvItemGet : MonoBehaviour {
	public string[] ItemNames;

    //発生確率
    public int[] ItemGeneRates;

    public GameObject[] ItempEffect;
	private bool isDeath;
    private GameObject itemEffect;

	// Use this for initialization
	void Start () {
		//発生率を足して
		int allRate = 0;
		for (int i = 0; i < ItemGeneRates.Length; ++i) {
			allRate += ItemGeneRates[i];
		}
		//ランダムな整数を生成する(最大値は発生天下を集計した値)
		int random = Random.Range(0, allRate);
		int rate = 0;
		int spawnNum = 0;
		//フォーがループ
		for (int i = 0; i < ItemGeneRates.Length; ++i) {			
			if(i > 0)
				rate += ItemGeneRates[i - 1];
			//ランダム値が0以下ランダムhpの中に含まれていたら
			if(random < rate + ItemGeneRates[i] && random >= rate){
				spawnNum = i;
				break;
			}
		}

        // A null effect entry just means no effect is shown.
        if (ItempEffect [spawnNum] != null){
			//生成
			itemEffect = Instantiate(ItempEffect[spawnNum]) as GameObject;
			itemEffect.transform.parent = transform;
			itemEffect.transform.localPosition = Vector3.zero;
		}
		
		//アイテムの数がアイテムの最大値より小さかったら
        if (SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList [MedicalGameManager.TurnInTurn].GetComponent<CharaBase> ()
		    .ItemList.Count < MedicalGameManager.ItemMax) {

            // The item is stored only while the player holds fewer than ItemMax; otherwise only
            // the message and a cry animation appear.
            MedicalGameManager.TextManagerInstance.TextEnable( ItemNames[spawnNum] + 
                                                              "を\n" + "ゲットした！！");

            SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList[MedicalGameManager.TurnInTurn].GetComponent<CharaBase>().ItemList.Add((ITEMID)spawnNum);
            SingletonMonoBehaviour<GameSceneManager>.Instance.CharaJoyAnimation(MedicalGameManager.TurnInTurn);
        } else {
            MedicalGameManager.TextManagerInstance.TextEnable( ItemNames[spawnNum] + 
                                                              "を見つけたが\n" + "アイテムがいっぱいで持てない");
            SingletonMonoBehaviour<GameSceneManager>.Instance.CharaCryAnimation(MedicalGameManager.TurnInTurn);
		}
        isDeath = false;
	}
	
    void Update () { 
        // Runs once: the turn advances, the object is removed after one second, and the effect is
        // told to play its DEATH exit.
        if (MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.NONE && isDeath == false) {
            MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.NEXT;
            Destroy(gameObject, 1);

            if (itemEffect != null)
                itemEffect.GetComponentInChildren<Animator>().SetBool("DEATH", true);
            isDeath = true;
        }
	}
}
