/*
 * Plays sound effects from an array of AudioSources indexed by SEID, and SEID.NONE is ignored by
 * every public entry point. A sound started with bgmoff set keeps the BGM muted until it ends:
 * each frame Update lowers the BGMManager volume while any flagged sound is still playing, clears
 * flags whose sounds have finished, and restores the volume once none remain.
 */
using UnityEngine;

public class SEManager : SingletonMonoBehaviour<SEManager>{
	public AudioSource[] SES;
	
	private bool []isLoops;
	
	
	
	private bool []isBGMOff;
	
	/// <summary>
	/// Runs only the duplicate check and skips the base Awake, which also logs.
	/// </summary>
	protected override void Awake(){
		OnAwakeMustDo();
	}
	
	// Use this for initialization
	void Start () {
		isLoops = new bool[SES.Length];
		
		for(int i = 0; i < isLoops.Length ; i++){
			isLoops[i] = false;
		}
		
		isBGMOff = new bool[SES.Length];
		for(int i = 0; i<isBGMOff.Length;i++){
			isBGMOff[i] = false;
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// A flagged sound that is still playing mutes the BGM and breaks out before the last slot
		// is checked, so the volume is restored only on frames when no flagged sound is playing;
		// with an empty SES nothing runs.
		for(int i = 0; i < isBGMOff.Length;i++){
			if(isBGMOff[i]){
				if(SingletonMonoBehaviour<BGMManager>.Instance){
					SingletonMonoBehaviour<BGMManager>.Instance.SetVolume(false);
				}
				if(!IsPlayng(i)) isBGMOff[i] = false;
				else break;
			}
			if(i == isBGMOff.Length -1){
				
				
				if(SingletonMonoBehaviour<BGMManager>.Instance){
					SingletonMonoBehaviour<BGMManager>.Instance.SetVolume(true);
				}
			}
		}
	}
	
	public void Play(SEID index,bool bgmoff){
		if(index == SEID.NONE) return;
		Play(index);
		// The flag is set after Play, so Update first sees it on the next frame.
		isBGMOff[(int)index] = bgmoff;
	}
	public void Play(SEID index){
		if(index == SEID.NONE) return;
		
		SES[(int)index].Play();	
		// The volume is reapplied from MedicalGameManager.SEVolume on every play, so a changed
		// setting takes effect at the next play.
		SetVolume(index,MedicalGameManager.SEVolume);
	}
	
	public void Loop(SEID index,bool isloop){
		if(index == SEID.NONE) return;
		SES[(int)index].loop = isloop;
	}
	
	public void AllStop(){
		for(int i = 0 ; i < SES.Length ; i++){
			if(SES[i].isPlaying) SES[i].Stop();
		}
	}
	
	public void Stop(SEID index){
		if(index == SEID.NONE) return;
		if(IsPlayng(index)) SES[(int)index].Stop();
	}
	
	void SetVolume(SEID index,float vol){
		if(index == SEID.NONE) return;
		SES[(int)index].volume = vol;
	}
	
	
	
	bool IsPlayng(SEID index){
		return IsPlayng((int)index);
	}
	
	bool IsPlayng(int index){
		// An index past the last slot reports not playing.
		if(index > SES.Length-1) return false;
		
		return SES[index].isPlaying;
	}
}
