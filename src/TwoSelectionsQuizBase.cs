using UnityEngine;

/// <summary>
/// Start and Update are empty, so behaviour is only QuizBase's.
/// </summary>
public class TwoSelectionsQuizBase:QuizBase{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
