using UnityEngine;

public class QuizSceneData : MonoBehaviour
{

		public string QuizName;
		public string SceneName;

		/// <summary>
		/// Copied to QuizSelectAwaker.QuizPrize when this quiz is picked.
		/// </summary>
		public int QuizPrize = 6;

		// Use this for initialization
		void Start ()
		{

		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
}
