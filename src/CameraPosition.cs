/*
 * Glides the camera to the CamPos transform while MedicalGameManager's event is CAM_MOVE, blending
 * position and Euler angles linearly by t in FixedUpdate, then ends the event and parents the
 * camera to CamPos. ChangePos and ReChangePos start a glide by resetting t and recording the
 * current pose as the blend's start.
 */
using UnityEngine;

public class CameraPosition : MonoBehaviour {
	public Transform CamPos;
	public float speed;
	float t;

	private Vector3 beforePos;
	private Vector3 beforeRot;

	public float T {
		get{ return t; } 
	}

	// Use this for initialization
	void Start () {
		t = 0.0f;
		beforePos = transform.position;
		beforeRot = transform.eulerAngles;

	}

	/// <summary>
	/// カメラを移動させる
	/// </summary>
	void FixedUpdate () {
		if (MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.CAM_MOVE) {
			// Clamping to 1 before the blend makes the final step land exactly on CamPos; t still
			// grows afterwards, but by then the event is NONE.
			if (t > 1f) {
				t = 1.0f;	
				MedicalGameManager.SetEvent (MedicalGameManager.EVENTSTATE.NONE);
			}
			transform.position = CamPos.position * t + beforePos * (1 - t);
			transform.rotation = Quaternion.Euler(CamPos.eulerAngles * t + beforeRot * (1 - t));
			if (MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.ORDER_DECI_INI) {
				t += Time.deltaTime * speed / 10;
			} else if (MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.LAST_RANKING) {
				t += Time.deltaTime * speed / 6;
			} else {
				t += Time.deltaTime * speed;
			}
		} else {
			transform.parent = CamPos;
		}
	}

	public bool ChangePos (Transform tra) {
		if(CamPos != null) {
			// Returns false, without starting the event, when tra is already the target, so
			// callers can tell that no move began.
			if (tra.GetInstanceID () == CamPos.GetInstanceID()) {
				return false;
			}
		} 
		MedicalGameManager.SetEvent (MedicalGameManager.EVENTSTATE.CAM_MOVE);
		t = 0.0f;
		CamPos = tra;
		beforePos = transform.position;
		beforeRot = transform.eulerAngles;
		return true;
	}

	public void ReChangePos () {
		MedicalGameManager.SetEvent (MedicalGameManager.EVENTSTATE.CAM_MOVE);
		t = 0.0f;
		transform.parent = null;
		beforePos = transform.position;
		beforeRot = transform.eulerAngles;
	}
}
