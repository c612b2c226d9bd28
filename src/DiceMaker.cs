/*
 * Spawns the dice for a roll and clears them afterwards, driven by the turn state in
 * MedicalGameManager. Each frame Update checks that state. In ORDER_DECI_INI or DICE_INI it
 * rebuilds the dice from DiceMode and advances the state to ORDER_DECI or DICE. In any state other
 * than those two rolling states it destroys the dice. The spawned dice are kept in the DiceList of
 * the GameSceneManager on the parent object, and this class both fills and empties that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DiceMaker : GameSceneBase
{
    enum DICETYPE
    {
        NOMAL,
        SMALL,
        BIG
    }

    //サイコロの位置
    public Transform IniPos;

    //サイコロの間隔
    public Vector3 DiceBtwn;

    //ばら蒔くサイコロの数
    int diceNum;

    //サイコロのPrefabを格納する配列
    public List<GameObject> DicePrefabs = new List<GameObject> ();

    DICETYPE diceType;

    // Use this for initialization
    void Start() {
        Initialize ();
    }
    
    // Update is called once per frame
    void Update () {
        // Nothing happens while MedicalGameManager.CheckEvent(NotWorkEvent) is true.
        if(MedicalGameManager.CheckEvent (NotWorkEvent))
            return;
        if (MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.ORDER_DECI_INI || MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.DICE_INI)
            InUpdate ();
        else if (MedicalGameManager.TurnState != MedicalGameManager.TURNSTATE.ORDER_DECI && MedicalGameManager.TurnState != MedicalGameManager.TURNSTATE.DICE)
            DestroyDice (true);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Initialize()
    {
        // Maps the mode to a prefab size and a dice count; unlisted modes fall back to one normal
        // die.
        switch( MedicalGameManager.DiceMode )
        {
        case MedicalGameManager.DICEMODE.DOUBLE:
            diceType = DICETYPE.NOMAL;
            diceNum = 2;
            break;
        case MedicalGameManager.DICEMODE.HALF_DOBLE:
            diceType = DICETYPE.SMALL;
            diceNum = 2;
            break;
        case MedicalGameManager.DICEMODE.NORMAL:
            diceType = DICETYPE.NOMAL;
            diceNum = 1;
            break;
        case MedicalGameManager.DICEMODE.HALF:
            diceType = DICETYPE.SMALL;
            diceNum = 1;
            break;
        default:
            diceType = DICETYPE.NOMAL;
            diceNum = 1;
            break;
        }
    }
    
    /// <summary>
    /// Re-reads DiceMode, removes any dice left from before, then spawns the new set. The state
    /// advance at the end makes this run only once per roll.
    /// </summary>
    void InUpdate()
    {
        //前処理
        Initialize ();

        //すでに作っているサイコロは削除
        DestroyDice (false);

        //サイコロを作成するために回す
        for (int i = 0; i < diceNum; ++i) {
            //サイコロ産生不完全だったら
            if( 1 != DiceMake ( i ) ){
                //生成途中のサイコロを消す
                DestroyDice (false);
                return;
            }
        }

        if (MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.DICE_INI)
            MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.DICE; 
        else
            MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.ORDER_DECI;
    }
    
    ///
    /// サイコロを作成する処理
    /// <param name="index">サイコロ作成のインデックス</param>
    /// 
    int DiceMake(int index)
    {
        // Dice are centred on IniPos and spaced by DiceBtwn. With two dice, index 0 sits at IniPos
        // - 0.5·DiceBtwn and index 1 at IniPos + 0.5·DiceBtwn; a single die sits on IniPos.
        // DicePrefabs is indexed in DICETYPE order: NOMAL 0, SMALL 1, BIG 2.
        Vector3 instancePos;
        //指定された番号に応じて位置をずらす
        //サイコロは一個の時に |DiceBtwn ｜ずらす
        instancePos = IniPos.position - ((diceNum - 1) / 2.0f - (float)index ) * DiceBtwn;

        //サイコロのリストにサイコロを追加
        transform.parent.GetComponent<GameSceneManager> ().DiceList.Add (
            Instantiate( DicePrefabs [(int)diceType], instancePos, IniPos.transform.rotation)
            as GameObject);

        return 1;
    }
    
    /// <summary>
    /// サイコロリストのサイコロを消滅
    /// </summary>
    void DestroyDice(bool effect)
    {
        // Destroys every live die in the shared list, skipping entries already destroyed, then
        // empties the list so the next spawn starts clean.
        for (int i = 0; i < transform.parent.GetComponent<GameSceneManager> ().DiceList.Count; ++i) {
            if (transform.parent.GetComponent<GameSceneManager> ().DiceList [i] != null){
                Destroy(transform.parent.GetComponent<GameSceneManager> ().DiceList [i]);
            }
        }

        transform.parent.GetComponent<GameSceneManager> ().DiceList.Clear ();
    }
}
