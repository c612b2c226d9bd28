/*
 * Per-frame turn driver for the board game. Update does nothing while any event is active;
 * otherwise it advances MedicalGameManager.TurnState. GAMESTART hands over to NEXT, and NEXT picks
 * the next player from PlayerList and queues announcements and tutorial hints. DICE waits for
 * every die to report a value and gives the sum to the current player, and QUIZ_END either starts
 * another round or spawns the final ranking. TurnInTurn holds the current player's index and
 * NowTurn the rounds left, counting down. The other methods show numbers above players' heads,
 * rank players by stars with tie-breakers, and set character animations.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSceneManager : SingletonMonoBehaviour<GameSceneManager>
{
    /// <summary>
    /// Character whose turn it is; set in NEXT and read in DICE.
    /// </summary>
    GameObject nowPlayer;
    public List<GameObject> PlayerList = new List<GameObject>(),DiceList=new List<GameObject>();

    public GameObject TextManager,ConfirmManager;
	public string[] Texts;
    public GameObject LastRankingPrefab;
    protected override void Awake()
    {
        OnAwakeMustDo();
    }
    // Use this for initialization
	void Start () {
		// GAMESTART lowers this to -1, so the first NEXT raises it back to 0, the first player.
		MedicalGameManager.TurnInTurn = 0;


	}
	void Update () {
        Debug.Log(MedicalGameManager.TurnState);
        Debug.Log(MedicalGameManager.EventState);
        // Any active event pauses turn handling until EventState returns to NONE.
        if (MedicalGameManager.EventState != MedicalGameManager.EVENTSTATE.NONE) return;
        int DRand=0;
        switch (MedicalGameManager.TurnState)
        {
            case MedicalGameManager.TURNSTATE.SELECTING://何をやるか選んでいるとき
                    if (MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.CAM_MOVE) return;
                    break;
            case MedicalGameManager.TURNSTATE.ORDER_DECI://順番決めのターン
                break;
            case MedicalGameManager.TURNSTATE.GAMESTART:
                // Leaves TurnInTurn one below the starting player, because NEXT increments before
                // it uses the value.
                MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.NEXT;
                MedicalGameManager.TurnInTurn--;
                break;
            case MedicalGameManager.TURNSTATE.ITEM_SELECT://アイテム選択ターン
                break;
            case MedicalGameManager.TURNSTATE.ITEM_USE://アイテム選択
                break;
            case MedicalGameManager.TURNSTATE.MAP:
                break;
            case MedicalGameManager.TURNSTATE.SETTING:
                break;
            case MedicalGameManager.TURNSTATE.DICE://サイコロを振る時
                DRand = DiceCheck();
                // -1 means some die still shows 0, so the state stays DICE and is checked again
                // next frame.
                if (DRand < 0) return;
                nowPlayer.GetComponent<CharaBase>().CanMoveNum = DRand;
                nowPlayer.GetComponent<CharaBase>().ChangeHeadNum(DRand);
                MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.MOVE;
                break;
            case MedicalGameManager.TURNSTATE.NEXT://次のプレイヤー
                // Loops to PlayerMaxNum, not PlayerList.Count, so PlayerList must hold at least
                // PlayerMaxNum players.
                for(int i=0;i<MedicalGameManager.PlayerMaxNum;++i)
                {
                    CharaWaitAnimation(i);
                }
                MedicalGameManager.TurnInTurn++;

                // Example with 3 players: TurnInTurn goes 0, 1, 2, and the next NEXT makes it 3,
                // which ends the round.
                if (MedicalGameManager.TurnInTurn >= MedicalGameManager.PlayerMaxNum)
                {
					//自分の順番が終わったとき→次のターンに行こうとして終わり判定
                    MedicalGameManager.TurnInTurn = -1;
                    // TurnInTurn is reset to -1 so the next NEXT, reached through QUIZ_END, starts
                    // at player 0. NowTurn counts this round off, and the round closes with an
                    // all-player four-choice quiz instead of passing to a player.
                    MedicalGameManager.NowTurn--;
                    SingletonMonoBehaviour<QuizSelectAwaker>.Instance.Booster(QUIZ_SELECT_TYPE.FOUR);
                    MedicalGameManager.TextManagerInstance.TextEnable("ターン終了");
                    MedicalGameManager.TextManagerInstance.TextEnable("全員参加のクイズです");

                    // Returns before indexing PlayerList, since TurnInTurn is now -1.
                    return;
                }
                nowPlayer = PlayerList[MedicalGameManager.TurnInTurn];
                nowPlayer.GetComponent<CharaBase>().MyTurn();
                MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.SELECTING;
                // Round-start messages are queued only on the first player's turn of each round.
                if (MedicalGameManager.TurnInTurn == 0)
                {
                    if (MedicalGameManager.NowTurn == MedicalGameManager.IniTurn)
                    {
                        if (MedicalGameManager.IsTutorialMode)
                        {
                            MedicalGameManager.TextManagerInstance.TextEnableColor("いろんなマスにとまって\nお金を集めながら");
                            MedicalGameManager.TextManagerInstance.TextEnableColor("白色のマスにとまって\n各臓器を購入し");
                            MedicalGameManager.TextManagerInstance.TextEnableColor("たくさんのスターを\n集めましょう");
                            MedicalGameManager.TextManagerInstance.TextEnableColor("初回プレイだったり\n分からないことがあれば\n左端に表示されるHELPボタンを\n使って色々確認してください.");
                        }
                    }

                    // NowTurn counts the rounds left including this one, so 1 marks the last
                    // round. Example: NowTurn 3 announces three turns remaining.
                    if (MedicalGameManager.NowTurn == 1)
                    {
                        MedicalGameManager.TextManagerInstance.TextEnable("最終ターンです.");
                    }else {
                        MedicalGameManager.TextManagerInstance.TextEnable("残り" + MedicalGameManager.NowTurn + "ターンです.");
                    }
                }
                // The player announcement goes through the TextManager object assigned in the
                // inspector, while other messages use MedicalGameManager.TextManagerInstance.
                // Texts[0] is appended to the player's name, so Texts must not be empty.
                TextManager.GetComponent<TextManager>().TextEnable(PlayerList[MedicalGameManager.TurnInTurn].GetComponent<CharaBase>().Name+Texts[0]);
                // Tutorial hints depend on how far NowTurn is below IniTurn: dice at IniTurn,
                // items one round later, the map two later and settings three later. Each set is
                // queued on every player's turn in that round.
                if (MedicalGameManager.IsTutorialMode)
                {
                    if (MedicalGameManager.NowTurn == MedicalGameManager.IniTurn)
                    {
                        MedicalGameManager.TextManagerInstance.TextEnableColor("まずはサイコロを振りましょう");
                        MedicalGameManager.TextManagerInstance.TextEnableColor("出た目が進める数です.\nキャラクターの頭上に出た目が表示されます.");
                        MedicalGameManager.TextManagerInstance.TextEnableColor("その目の数だけ青い色の矢印をタップして進みましょう");
                    }else if(MedicalGameManager.NowTurn == MedicalGameManager.IniTurn - 1)
                    {
                        MedicalGameManager.TextManagerInstance.TextEnableColor("次はアイテムを使ってみましょう");
                        MedicalGameManager.TextManagerInstance.TextEnableColor("色々な効果があるので戦略的に使ってゲームを有利に進めましょう");
                        MedicalGameManager.TextManagerInstance.TextEnableColor("もちろん使わなくても大丈夫です");
                    }else if(MedicalGameManager.NowTurn == MedicalGameManager.IniTurn - 2)
                    {
                        MedicalGameManager.TextManagerInstance.TextEnableColor("マップボタンは使ってみましたか？");
                        MedicalGameManager.TextManagerInstance.TextEnableColor("マップを見回すことができるのでマスの計算や相手の位置の把握などができます");
                    }else if(MedicalGameManager.NowTurn == MedicalGameManager.IniTurn - 3)
                    {
                        MedicalGameManager.TextManagerInstance.TextEnableColor("設定ボタンをタップするといろいろ設定できます");
                        MedicalGameManager.TextManagerInstance.TextEnableColor("音量、テキストスピード、キャラクタスピードなどを設定できます");
                        MedicalGameManager.TextManagerInstance.TextEnableColor("このチュートリアルのON/OFFも切り替えれます");
                        // Shown on the last player's turn of that round.
                        if (MedicalGameManager.TurnInTurn >= MedicalGameManager.PlayerMaxNum - 1)
                        {
                            MedicalGameManager.TextManagerInstance.TextEnableColor("以上でチュートリアルを終了します");
                        }
                    }
                }
                break;
            case MedicalGameManager.TURNSTATE.QUIZ_END://ゲーム終了判定
                // NowTurn was already decremented when the round ended, so 0 here means no rounds
                // remain.
                if (MedicalGameManager.NowTurn > 0)
                {
                    MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.NEXT;
                }
                else
                {
                    // The state leaves QUIZ_END here, so this branch runs once and only one
                    // ranking object is created.
                    MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.LAST_RANKING;
                    MedicalGameManager.TurnInTurn = -1;
                    if (LastRankingPrefab)
                    {
                        GameObject l;
                        l = (GameObject)Instantiate(LastRankingPrefab);
                        // Parented to this manager and placed at its local origin.
                        l.transform.parent = transform;
                        l.transform.localPosition = Vector3.zero;

                    }
                }
                break;
            default:
                break;
        }
	}
    /// <summary>
    /// Sums the Value of every die and returns -1 as soon as any die shows 0. An empty DiceList
    /// gives 0. Example: dice showing 3 and 5 give 8.
    /// </summary>
    public int DiceCheck()
    {
        int DRand = 0;
        for (int i = 0; i < DiceList.Count; ++i)
        {
            if (DiceList[i].GetComponent<Dice>().Value == 0) return -1;
            DRand += DiceList[i].GetComponent<Dice>().Value;
        }
        return DRand;
    }
    /// <summary>
    /// Passes a number to the CharaNumber on the player's head text; ismini is forwarded unchanged.
    /// </summary>
    public void HeadNumber(int index,int num,bool ismini)
    {
        PlayerList [index].GetComponent<CharaBase> ().HeadText.GetComponent<CharaNumber> ().NumberChange (num, ismini);
    }
    /// <summary>
    /// Shows each player's money above their head and returns the leaders as decimal digits of
    /// 1-based player numbers, adding a digit for each tie with the current maximum. Example: money
    /// 5, 8, 8 gives 2, then 2*10+3 = 23; money 3, 3, 5 gives 12, then resets to 3. Returns 0 when
    /// the top amount is 0 or less, or when PlayerList is empty.
    /// </summary>
    public int HeadCoinNumber()
    {
        int ans = 1;//1位
        int tempitem = -1;//最大要素
        if (PlayerList.Count > 0)//最初に0番目を大きいとする
        {
            tempitem = PlayerList[0].GetComponent<CharaBase>().NumOfMoney;
            HeadCoinNumber(0, true);
        }
        for (int i = 1; i < PlayerList.Count; ++i)
        {
            if (tempitem < PlayerList[i].GetComponent<CharaBase>().NumOfMoney)
            {
                tempitem = PlayerList[i].GetComponent<CharaBase>().NumOfMoney;
                ans = i + 1;
            }
            else if (tempitem == PlayerList[i].GetComponent<CharaBase>().NumOfMoney)//同順位
            {
                ans = ans * 10 + i + 1;
            }
            HeadCoinNumber(i, true);
        }

        if (tempitem <= 0)
        {
            return 0;
        }
        return ans;
    }
    public void HeadCoinNumber(int index, bool ismini)
    {
        HeadNumber(index, PlayerList[index].GetComponent<CharaBase>().NumOfMoney,ismini);
    }
    /// <summary>
    /// Same digit encoding and display as HeadCoinNumber, applied to HappeningRank.
    /// </summary>
    public int HeadHappeningNumber()
    {
        int ans = 1;//1位
        int tempitem = -1;//最大要素
        if (PlayerList.Count > 0)//最初に0番目を大きいとする
        {
            tempitem = PlayerList[0].GetComponent<CharaBase>().HappeningRank; HeadHappeningNumber(0, true);
        }
        for (int i = 1; i < PlayerList.Count; ++i)
        {
            if (tempitem < PlayerList[i].GetComponent<CharaBase>().HappeningRank)
            {
                tempitem = PlayerList[i].GetComponent<CharaBase>().HappeningRank;
                ans = i + 1;
            }
            else if (tempitem == PlayerList[i].GetComponent<CharaBase>().HappeningRank)//同順位
            {
                ans = ans * 10 + i + 1;
            }

			
            HeadHappeningNumber(i, true);
        }

		if (tempitem <= 0)
		{
			return 0;
		}
        return ans;
    }
    public void HeadHappeningNumber(int index, bool ismini)
    {
        HeadNumber(index, PlayerList[index].GetComponent<CharaBase>().HappeningRank,ismini);
    }
    /// <summary>
    /// Same digit encoding and display as HeadCoinNumber, applied to QuizRank.
    /// </summary>
    public int HeadQuizNumber()
    {
        int ans = 1;//1位
        int tempitem = -1;//最大要素
        if (PlayerList.Count > 0)//最初に0番目を大きいとする
        {
            tempitem = PlayerList[0].GetComponent<CharaBase>().QuizRank;
            HeadQuizNumber(0, true);
        }
        for (int i = 1; i < PlayerList.Count; ++i)
        {
            if (tempitem < PlayerList[i].GetComponent<CharaBase>().QuizRank)
            {
                tempitem = PlayerList[i].GetComponent<CharaBase>().QuizRank;
                ans = i+1;
            }
            else if (tempitem == PlayerList[i].GetComponent<CharaBase>().QuizRank)//同順位
            {
                ans = ans * 10 + i + 1;
            }
            HeadQuizNumber(i, true);
        }

		if (tempitem <= 0)
		{
			return 0;
		}

        return ans;
    }
    public void HeadQuizNumber(int index, bool ismini)
    {
        HeadNumber(index, PlayerList[index].GetComponent<CharaBase>().QuizRank, ismini);
    }


    /// <summary>
    /// Returns the index of the best player not listed in outnum. Players are ranked by stars, then
    /// money, then QuizRank, then HappeningRank; higher values win, and on a full tie the lower
    /// index is kept. Returns -1 once outnum has as many entries as PlayerList has players. Adding
    /// each result to outnum and calling again gives the next place.
    /// </summary>
    public int NumofStarOrder(List<int> outnum)//もっともスターの多いインデックスを返す
    {
        if (outnum.Count >= PlayerList.Count) return -1;
        // Starts from the first index not in outnum; this scan stops at the last index. Example: 3
        // players and outnum {0} start at 1.
        int ans = 0;//1位
        while (ans < PlayerList.Count - 1 && outnum.Contains(ans)) ans++;
        int tempitem = -1;//最大要素
        if (PlayerList.Count > 0)//最初の対象外でない要素を大きいとする
        {
            tempitem = PlayerList[ans].GetComponent<CharaBase>().NumOfStar;
        }
        for (int i = ans + 1; i < PlayerList.Count; ++i)
        {
            if (outnum.Count > 0)//入力されている場合
            {

                // Skips any index listed in outnum.
                bool flag = false;
                for (int k = 0; k < outnum.Count; k++)
                {
                    if (outnum[k] == i)
                    {
                        flag = true;
                        break;
                    }

                }
                if (flag) continue;
            }
            if (tempitem < PlayerList[i].GetComponent<CharaBase>().NumOfStar)
            {
                tempitem = PlayerList[i].GetComponent<CharaBase>().NumOfStar;
                ans = i;
            }
            else if (tempitem == PlayerList[i].GetComponent<CharaBase>().NumOfStar)//同順位の時はさらに約束がある
            {

                // On equal stars, more money wins, then a higher QuizRank, then a higher
                // HappeningRank. If all match, the earlier index stays.
                if( PlayerList[ans].GetComponent<CharaBase>().NumOfMoney < PlayerList[i].GetComponent<CharaBase>().NumOfMoney)
                {
                    ans = i;
                }else if (PlayerList[ans].GetComponent<CharaBase>().NumOfMoney == PlayerList[i].GetComponent<CharaBase>().NumOfMoney)
                {
                    if(PlayerList[ans].GetComponent<CharaBase>().QuizRank < PlayerList[i].GetComponent<CharaBase>().QuizRank)
                    {
                        ans = i;
                    }else if (PlayerList[ans].GetComponent<CharaBase>().QuizRank == PlayerList[i].GetComponent<CharaBase>().QuizRank)
                    {
                        if (PlayerList[ans].GetComponent<CharaBase>().HappeningRank < PlayerList[i].GetComponent<CharaBase>().HappeningRank)
                        {
                            ans = i;
                        }
                    }
                }
            }
        }

        return ans;
    }
	/// <summary>
	/// Returns player indices 0..PlayerMaxNum-1 in final placing order. Comparing d2 to d1 sorts
	/// descending by stars, then money, then QuizRank, then HappeningRank, and a full tie falls
	/// back to ascending index. That last rule orders every pair, so the result does not depend on
	/// List.Sort being unstable. Example: stars 2, 3, 3 with money 10, 5, 7 sorts to 2, 1, 0.
	/// </summary>
	public List<int> NumofStarOrder()
	{
		
		List<int> ans = new List<int>(); ans.Clear();
		for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++)
		{
			ans.Add(i);
		}
		ans.Sort((d1, d2) =>
				{
			if (PlayerList[d2].GetComponent<CharaBase>().NumOfStar != PlayerList[d1].GetComponent<CharaBase>().NumOfStar)
			{
				return PlayerList[d2].GetComponent<CharaBase>().NumOfStar.CompareTo(PlayerList[d1].GetComponent<CharaBase>().NumOfStar);
			}
			else if (PlayerList[d2].GetComponent<CharaBase>().NumOfMoney == PlayerList[d1].GetComponent<CharaBase>().NumOfMoney)
			{
				if(PlayerList[d2].GetComponent<CharaBase>().QuizRank == PlayerList[d1].GetComponent<CharaBase>().QuizRank)
				{
					if(PlayerList[d2].GetComponent<CharaBase>().HappeningRank == PlayerList[d1].GetComponent<CharaBase>().HappeningRank)
					{

						return d1.CompareTo(d2);
					}
					return PlayerList[d2].GetComponent<CharaBase>().HappeningRank.CompareTo(PlayerList[d1].GetComponent<CharaBase>().HappeningRank);
				}
				return PlayerList[d2].GetComponent<CharaBase>().QuizRank.CompareTo(PlayerList[d1].GetComponent<CharaBase>().QuizRank);

			}
			else
			{
				return PlayerList[d2].GetComponent<CharaBase>().NumOfMoney.CompareTo(PlayerList[d1].GetComponent<CharaBase>().NumOfMoney);
			}

		});
		return ans;

	}


    /// <summary>
    /// Same descending order by stars then money, without the quiz and happening tie-breaks, so
    /// equal stars and money fall straight to ascending index.
    /// </summary>
    public List<int> TempRankOrder()
    {
        List<int> ans = new List<int>(); ans.Clear();
        for (int i = 0; i < MedicalGameManager.PlayerMaxNum; i++)
        {
            ans.Add(i);
        }
        ans.Sort((d1, d2) =>
                 {
            if (PlayerList[d2].GetComponent<CharaBase>().NumOfStar != PlayerList[d1].GetComponent<CharaBase>().NumOfStar)
            {
                return PlayerList[d2].GetComponent<CharaBase>().NumOfStar.CompareTo(PlayerList[d1].GetComponent<CharaBase>().NumOfStar);
            }
            else if (PlayerList[d2].GetComponent<CharaBase>().NumOfMoney == PlayerList[d1].GetComponent<CharaBase>().NumOfMoney)
            {
                return d1.CompareTo(d2);
            }
            else
            {
                return PlayerList[d2].GetComponent<CharaBase>().NumOfMoney.CompareTo(PlayerList[d1].GetComponent<CharaBase>().NumOfMoney);
            }

        });
        return ans;
		
    }


    public string PlayerName(int index)
    {
        return PlayerList[index].GetComponent<CharaBase>().Name;
    }

    /// <summary>
    /// Clears OnOffFlag on every player's head number.
    /// </summary>
    public void HeadReset()
    {
        for(int i = 0; i < PlayerList.Count; ++i)
        {
            PlayerList[i].GetComponent<CharaBase>().HeadText.GetComponent<CharaNumber>().OnOffFlag = false;
        }
    }
    /// <summary>
    /// The three animation helpers differ only in the fixed value each passes to CharaAniSet.
    /// </summary>
    public void CharaJoyAnimation(int index)
    {
        PlayerList[index].GetComponent<CharaBase>().CharaAniSet(1.1f);
    }
    public void CharaWaitAnimation(int index)
    {
        PlayerList[index].GetComponent<CharaBase>().CharaAniSet(0.2f);

    }
    public void CharaCryAnimation(int index)
    {
        PlayerList[index].GetComponent<CharaBase>().CharaAniSet(-1.1f);
    }
}
