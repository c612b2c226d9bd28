/*
 * A singleton that keeps each player's quiz result in TempAnswerRanks, spawns the quiz selector
 * and the ranking prefab, and answers lookups on those results. While the turn state is SELECTING,
 * Update resets every entry to NOT_JOIN and the prize to 0 on each frame. InstanceSelector
 * switches the state to QUIZ_SELECT, which stops the reset so that the JOIN marks set by Booster
 * survive into the quiz.
 */
using UnityEngine;

public class QuizSelectAwaker : SingletonMonoBehaviour<QuizSelectAwaker>
{
			public GameObject[] QuizSelectors;

			public ANSWER_TYPE[] TempAnswerRanks;
			public GameObject RankingPrefab;
			public int QuizPrize;
	
			override protected void Awake ()
			{
						OnAwakeMustDo ();
				}

			void Start ()
			{
						TempAnswerRanks = new ANSWER_TYPE[MedicalGameManager.PlayerMaxNum];
						ResetAnswerRanks ();
				}
	
			// Update is called once per frame
			void Update ()
			{
						if (MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.SELECTING) {
								ResetAnswerRanks ();
						}
				}
	
			void InstanceSelector (QUIZ_SELECT_TYPE index)
			{
						GameObject g = Instantiate (QuizSelectors [(int)index]) as GameObject;
						MedicalGameManager.TurnState = MedicalGameManager.TURNSTATE.QUIZ_SELECT;
						g.transform.parent = transform;
				}

			//ブースタを使うとここが呼ばれる
			public void Booster (QUIZ_SELECT_TYPE type)
			{
						// ONE marks only the current turn's player as joining and picks selector
						// 0–3. FOUR marks everyone and picks selector 5–8, since Random.Range
						// excludes its int maximum. TWO opens the selector it was given.
						switch (type) {
								case QUIZ_SELECT_TYPE.ONE:
										TempAnswerRanks [MedicalGameManager.TurnInTurn] = ANSWER_TYPE.JOIN;
										type = (QUIZ_SELECT_TYPE)Random.Range (0, 4);
										break;
								case QUIZ_SELECT_TYPE.TWO:
										break;
								case QUIZ_SELECT_TYPE.FOUR:
										type = (QUIZ_SELECT_TYPE)Random.Range (5, 9);
										SetAnswerRanks (ANSWER_TYPE.JOIN);
										break;
								}
						InstanceSelector (type);
				}

				//当たり総取りの回答結果
			public void OneAnswer (bool boolean)
			{
						// Resolves every joining player at once to TRUE or FALSE.
						for (int i = 0; i < TempAnswerRanks.Length; i++) {
								if (TempAnswerRanks [i] == ANSWER_TYPE.JOIN) {
										if (boolean) {
												TempAnswerRanks [i] = ANSWER_TYPE.TRUE;
										}
										else {
												TempAnswerRanks [i] = ANSWER_TYPE.FALSE;
										}
								}
						}
				}

			void ResetAnswerRanks ()
			{
						QuizPrize = 0;
						SetAnswerRanks (ANSWER_TYPE.NOT_JOIN);
				}

			void SetAnswerRanks (ANSWER_TYPE type)
			{
						for (int i = 0; i < TempAnswerRanks.Length; i++) {
								TempAnswerRanks [i] = type;
						}
				}

			public void AwakeRanking ()
			{
						GameObject g = Instantiate (RankingPrefab) as GameObject;
						g.transform.parent = transform;
				}

			public int GetJoinNum ()
			{
						int tempnum = 0;
						for (int i = 0; i < TempAnswerRanks.Length; i++) {
								if (TempAnswerRanks [i] == ANSWER_TYPE.JOIN) {
										tempnum++;
								}
						}
						return tempnum;
				}

			public int GetAnsTypeIndex (ANSWER_TYPE type, int fromid)
			{
						int tempindex = -1;
						// Returns the first index after fromid that holds type, or -1 if there is
						// none. Passing -1 starts the search at player 0, and passing the previous
						// hit continues it.
						for (int i = fromid + 1; i < TempAnswerRanks.Length; i++) {
								if (TempAnswerRanks [i] == type) {
										tempindex = i;
										break;
								}
						}
						return tempindex;
				}

			public void MultiAnswer (int p, bool boolean)
			{
						// Only a joining player is resolved; other entries stay as they are.
						if (TempAnswerRanks [p] == ANSWER_TYPE.JOIN) {
								if (boolean) {
										TempAnswerRanks [p] = ANSWER_TYPE.TRUE;
								}
								else {
										TempAnswerRanks [p] = ANSWER_TYPE.FALSE;
								}
						}
				}

			public void SetAnswerRank (int p, ANSWER_TYPE type)
			{
						if (p > TempAnswerRanks.Length - 1) {
								return;
						}
						TempAnswerRanks [p] = type;
				}
}
