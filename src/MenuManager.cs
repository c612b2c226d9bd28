/*
 * Lays the MenuItem objects out as a column inside BaseRect on every frame. In the SELECTING state
 * it brings hidden items back in and closes any that are open.
 */
using UnityEngine;

public class MenuManager : GameSceneBase {
	public Rect BaseRect=new Rect();
	private Rect baseRect=new Rect();
	public Rect ItemRect=new Rect();

	public Texture[] Textures;
	public Texture BaseTex;

	public GameObject[] Items;

	// Use this for initialization
	void Start () {
		SetRects();
	}
	
	// Update is called once per frame
	void Update () {
		InUpdate();
	}

	private void InUpdate(){
		SetRects();
		
		switch(MedicalGameManager.TurnState){
		case MedicalGameManager.TURNSTATE.SELECTING:
			for(int i=0;i<Items.Length;i++){
				if(Items[i].GetComponent<MenuItem>().GUIState==GUI_STATE.OUT){
					Items[i].GetComponent<MenuItem>().GUIState=GUI_STATE.IN;
				}
				Items[i].GetComponent<MenuItem>().BackFlag=false;
				
			}
			break;
		case MedicalGameManager.TURNSTATE.DICE:
			break;
		case MedicalGameManager.TURNSTATE.MOVE:
			break;
		case MedicalGameManager.TURNSTATE.MAP:
			break;
		default:
			break;
		}
	}
	
	void OnGUI(){

	}
	
	/// <summary>
	/// Each item spans the full width, with its height set by the ItemRect aspect ratio; spare
	/// height is split into gaps. For example, a base of 100×400 with 4 items at 2:1 gives a height
	/// of 50, a gap of 50, and y offsets of 25, 125, 225 and 325.
	/// </summary>
	private void SetRects(){
		baseRect=MedicalGameManager.SetRect(BaseRect,MedicalGameManager.RECTMODE.POSITION_CENTER_RIGHT);
		float gap=baseRect.height/Items.Length-baseRect.width*ItemRect.height/ItemRect.width;
		for(int i=0;i<Items.Length;i++){
			Rect r=new Rect();
			r.width=baseRect.width;
			r.height=baseRect.width*ItemRect.height/ItemRect.width;
			r.x=baseRect.x;
			r.y=baseRect.y+i*r.height+(0.5f+i)*gap;
			Items[i].GetComponent<MenuItem>().TexRect=r;
		}
		baseRect.width+=gap/2.0f;
		baseRect.x-=gap/2.0f;
	}
}
