/*
 * Builds the results list shown after a quiz. It orders players by answer result, sets each
 * display slot's coin reward, and spawns one RankingChild row per slot in quarter-height bands of
 * the scaled MainRect. Start fills rankOrder before SetPrize because rewards are looked up through
 * it. During IN one row appears per quarter of Aninum, and each row's reward is added to its
 * player when the row is created. Taps during ON step every row through its count-up, and OUT
 * dismisses the rows in the same bottom-first order. The object removes itself once the top row is
 * gone.
 */
using UnityEngine;

public class QuizRanking : BaseButton
{
	public Texture[] RankTex;
		
	public GameObject RankChildPrefab;
	public float ChildTiming = 1.0f;
	public Rect MainRect;
	public float RankingAspectWperH = 1.3333f;
	public GUISkin MySkin;
	
	protected Rect mainRect;
	protected GameObject[] Ranks;
	/// <summary>
	/// Maps each display slot to a player index; slot 0 holds the best result and -1 means the slot
	/// is unfilled.
	/// </summary>
	protected int[] rankOrder;
	
	/// <summary>
	/// Holds the reward per display slot, not per player.
	/// </summary>
	private int[] rankPlusCoin;

	void Start()
	{
		mainRect = MedicalGameManager.SetRect(MainRect, MedicalGameManager.RECTMODE.POSITION);
		mainRect = MedicalGameManager.SetAspectRect(mainRect, RankingAspectWperH);
		mainRect.height = mainRect.height / 4;
		
		Ranks = new GameObject[MedicalGameManager.PlayerMaxNum];
		for (int i = 0; i < Ranks.Length; i++)
		{
			Ranks[i] = null;
		}

		rankOrder = new int[MedicalGameManager.PlayerMaxNum];
		for (int i = 0; i < rankOrder.Length; i++)
		{
			rankOrder[i] = -1;
		}

		RankOrderSet();

		rankPlusCoin = new int[MedicalGameManager.PlayerMaxNum];
		for (int i = 0; i < rankPlusCoin.Length; i++)
		{
			rankPlusCoin[i] = 0;
		}

		SetPrize();
	}
	
	void Update()
	{
		switch(guiState)
		{
		case GUI_STATE.IN:
			Aninum += Time.deltaTime * MedicalGameManager.PopUpSpeed * ChildTiming;
			// With PlayerMaxNum 4, Aninum from 0 to 0.25 creates slot 3 at the bottom, and the
			// later bands create slots 2, 1 and 0. A negative index returns 0.25, which moves
			// Aninum straight into the next band.
			if (Aninum < 0.25f)
			{
				Aninum += InstanceAndSet(MedicalGameManager.PlayerMaxNum - 1);
			}
			else
				if (Aninum < 0.5f)
				{
					Aninum += InstanceAndSet(MedicalGameManager.PlayerMaxNum - 2);
				}
				else
					if (Aninum < 0.75f)
					{
						Aninum += InstanceAndSet(MedicalGameManager.PlayerMaxNum - 3);
					}
					else if (Aninum < 1.0f)
					{
						Aninum += InstanceAndSet(MedicalGameManager.PlayerMaxNum - 4);
					}
					else
						if (Aninum > 1.0f)
						{
							// Creates any rows that a large frame step skipped, then settles at
							// ON.
							Aninum += InstanceAndSet(MedicalGameManager.PlayerMaxNum - 1);
							Aninum += InstanceAndSet(MedicalGameManager.PlayerMaxNum - 2);
							Aninum += InstanceAndSet(MedicalGameManager.PlayerMaxNum - 3);
							Aninum += InstanceAndSet(MedicalGameManager.PlayerMaxNum - 4);
							Aninum = 1.0f;
							guiState = GUI_STATE.ON;
						}
			break;
		case GUI_STATE.ON:
			InUpdate();
			break;
		case GUI_STATE.OUT:
			Aninum -= Time.deltaTime * MedicalGameManager.PopUpSpeed * ChildTiming;
			
			// Rows leave according to the band Aninum has fallen into, bottom slot first, as
			// Aninum drops from 1 to 0.
			int nowdeath = MedicalGameManager.PlayerMaxNum - 1;
			if (Aninum < 0.25f)
			{
				nowdeath = MedicalGameManager.PlayerMaxNum - 4;
			}
			else
				if (Aninum < 0.5f)
				{
					nowdeath = MedicalGameManager.PlayerMaxNum - 3;
				}
				else
					if (Aninum < 0.75f)
					{
						nowdeath = MedicalGameManager.PlayerMaxNum - 2;
					}
			if (nowdeath >= 0 && nowdeath < Ranks.Length && Ranks[nowdeath] != null)
			{
				Ranks[nowdeath].GetComponent<RankingChild>().ChangeGUIState(GUI_STATE.OUT);
			}
			
			if (Aninum < 0.0f)
			{
				for (int i = 0; i < Ranks.Length; i++)
				{
					if (Ranks[i] != null)
					{
						Ranks[i].GetComponent<RankingChild>().ChangeGUIState(GUI_STATE.OUT);
					}
				}
				Aninum = 0.0f;
				if (Ranks.Length > 0)
				{
					// Each row destroys itself after its fade, and Unity's null comparison then
					// reports Ranks[0] as null, which lets OnDeath run.
					if (Ranks[0] == null)
					{
						OnDeath();
					}
				}
				else
				{
					OnDeath();
				}
			}
			break;
		}
	}
	
	protected virtual void InUpdate()
	{
		if (Input.anyKeyDown)
		{
			RanksChangeState();
		}
		for (int n = 0; n < Input.touchCount; n++)
		{
			if (Input.GetTouch(n).phase == TouchPhase.Ended)
			{
				RanksChangeState();
			}
		}
	}

	void OnGUI()
	{
	}

	/// <summary>
	/// Returns how far to push Aninum: 0 normally and 0.25 for a negative index. The row is given
	/// the player's coins before the reward, while the reward itself goes into NumOfMoney here, and
	/// the null check keeps that to one time per slot. The rank icon is RankTex indexed by the
	/// player's ANSWER_TYPE as an int.
	/// </summary>
	protected virtual float InstanceAndSet(int index)
	{
		if (index < 0)
		{
			return 0.25f;
		}
		if (Ranks[index] == null
		    && index < Ranks.Length)
		{
			Ranks[index] = Instantiate(RankChildPrefab) as GameObject;
			Ranks[index].transform.parent = transform;
			Rect tempRect = new Rect(mainRect.x,
			                mainRect.y + mainRect.height * index,
			                mainRect.width,
			                mainRect.height);
			Ranks[index].GetComponent<RankingChild>().SetMainRect(tempRect);
			Ranks[index].GetComponent<RankingChild>().RankTex
				= RankTex[(int)SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks[rankOrder[index]]];
			
			Ranks[index].GetComponent<RankingChild>().NameStyle = MedicalGameManager.SetStyle(MySkin.customStyles[0]);
			Ranks[index].GetComponent<RankingChild>().CoinStyle = MedicalGameManager.SetStyle(MySkin.customStyles[1]);
			Ranks[index].GetComponent<RankingChild>().PlusStyle = MedicalGameManager.SetStyle(MySkin.customStyles[2]);
			
			Ranks[index].GetComponent<RankingChild>().Name
				= SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList[rankOrder[index]].GetComponent<CharaBase>().Name;
			Ranks[index].GetComponent<RankingChild>().Coin
				= SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList[rankOrder[index]].GetComponent<CharaBase>().NumOfMoney;
			Ranks[index].GetComponent<RankingChild>().PlusCoin = rankPlusCoin[index];

			SingletonMonoBehaviour<GameSceneManager>.Instance.PlayerList[rankOrder[index]].GetComponent<CharaBase>().NumOfMoney
				+= rankPlusCoin[index];
		}
		return 0.0f;
	}

	void RankOrderSet()
	{
		// Walks seven result types in priority order and appends each type's players in ascending
		// index. For example, {FALSE, TRUE, NOT_JOIN, TRUE} gives rankOrder {1, 3, 0, 2}.
		int tempOrder = 0;
		for (int i = 0; i < 7; i++)
		{
			if (tempOrder >= rankOrder.Length)
			{
				break;
			}
			int tempIndex = -1;
			ANSWER_TYPE tempType;
			switch (i)
			{
			case 0:
				tempType = ANSWER_TYPE.FIRST;
				break;
			case 1:
				tempType = ANSWER_TYPE.SECOND;
				break;
			case 2:
				tempType = ANSWER_TYPE.THIRD;
				break;
			case 3:
				tempType = ANSWER_TYPE.LAST;
				break;
			case 4:
				tempType = ANSWER_TYPE.TRUE;
				break;
			case 5:
				tempType = ANSWER_TYPE.FALSE;
				break;
			case 6:
				tempType = ANSWER_TYPE.NOT_JOIN;
				break;
			default:
				tempType = ANSWER_TYPE.NOT_JOIN;
				break;
			}
			for (int j = 0; j < rankOrder.Length; j++)
			{
				Debug.Log("temptype" + tempType);
				tempIndex = SingletonMonoBehaviour<QuizSelectAwaker>.Instance.GetAnsTypeIndex(tempType, tempIndex);
				Debug.Log("tempindex" + tempIndex);
				if (tempIndex >= 0)
				{
					rankOrder[tempOrder] = tempIndex;
					tempOrder++;
				}
				else
				{
					// No more players of this type remain, so pushing j past its bound ends the
					// inner loop.
					j = rankOrder.Length;
				}
			}
		}
	}

	void SetPrize()
	{
		// FIRST and TRUE earn the full QuizPrize, SECOND earns half and THIRD a quarter, all
		// truncated; a prize of 6 gives 6, 3 and 1. Other types get 0.
		for (int i = 0; i < rankPlusCoin.Length; i++)
		{
			if (SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks[rankOrder[i]] == ANSWER_TYPE.FIRST
			    || SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks[rankOrder[i]] == ANSWER_TYPE.TRUE)
			{
				rankPlusCoin[i] = SingletonMonoBehaviour<QuizSelectAwaker>.Instance.QuizPrize;
			}
			else if (SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks[rankOrder[i]] == ANSWER_TYPE.SECOND)
				{
					rankPlusCoin[i] = (int)(SingletonMonoBehaviour<QuizSelectAwaker>.Instance.QuizPrize / 2.0f);
				}
				else if (SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks[rankOrder[i]] == ANSWER_TYPE.THIRD)
					{
						rankPlusCoin[i] = (int)(SingletonMonoBehaviour<QuizSelectAwaker>.Instance.QuizPrize / 4.0f);
					}
					else if (SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks[rankOrder[i]] == ANSWER_TYPE.LAST
					         || SingletonMonoBehaviour<QuizSelectAwaker>.Instance.TempAnswerRanks[rankOrder[i]] == ANSWER_TYPE.FALSE)
						{
							rankPlusCoin[i] = 0;
						}
		}
	}

	protected virtual void OnDeath()
	{
		MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.QUIZ_END;
		Destroy(gameObject);
	}
	
	public virtual void RanksChangeState()
	{
		// Every row steps once, but only the last entry of Ranks decides whether the list closes;
		// starting from INI, the third press reaches END.
		RANKING_STATE temp = RANKING_STATE.INI;
		for (int i = 0; i < Ranks.Length; i++)
		{
			temp = Ranks[i].GetComponent<RankingChild>().ChangeState();
		}
		if (temp == RANKING_STATE.END)
		{
			guiState = GUI_STATE.OUT;
		}
	}
}
