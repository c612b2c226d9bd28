/*
 * Base button that branches on the shared MedicalGameManager.ConfirmState: ActuallyAction calls
 * YesAction, NoAction or NoneAction for subclasses to override, and the yes and no defaults reset
 * the state to NONE and play the OK or cancel sound when an SEManager instance exists.
 */
using UnityEngine;

public class NeedCofirmButton : BaseButton {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	protected virtual void ActuallyAction()
	{
		switch(MedicalGameManager.ConfirmState)
		{
		case MedicalGameManager.CONFIRMSTATE.YES:
			YesAction();
			break;
		case MedicalGameManager.CONFIRMSTATE.NO:
			NoAction();
			break;
		case MedicalGameManager.CONFIRMSTATE.NONE:
			NoneAction();
			break;
		}
	}

	protected virtual void YesAction()
	{
		MedicalGameManager.ConfirmState = MedicalGameManager.CONFIRMSTATE.NONE;
		if(SingletonMonoBehaviour<SEManager>.Instance)SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.OK);
	}
	
	protected virtual void NoAction()
	{
		MedicalGameManager.ConfirmState = MedicalGameManager.CONFIRMSTATE.NONE;
		if(SingletonMonoBehaviour<SEManager>.Instance)SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.CANCEL);
	}
	
	protected virtual void NoneAction()
	{
	}
}
