/*
 * Empty Unity component; its Start and Update do nothing.
 */
using UnityEngine;

public class AnswerButtonAction : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {

	}
}
