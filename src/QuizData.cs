using UnityEngine;

/// <summary>
/// This holds the settings for a single quiz: its text source, an optional picture, the quiz type
/// and number, and its counts.
/// </summary>
public class QuizData : MonoBehaviour {
    public TextAsset TextData;
    public bool IsUsePict;
    public Texture Picture;
    public QUIZ_TYPE QuizType;
    public int QuizNumber;
    public int NumOfQuestions;
    public int NumOfCollects;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
