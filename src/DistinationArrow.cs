/*
 * Places a direction arrow just past one grid point, aimed at the next, and recolours it on each
 * physics step: one material while the turn state is MOVE and another otherwise. SetPos fixes the
 * anchor point, and FixedUpdate then keeps the arrow Distance units along its facing from that
 * anchor.
 */
using UnityEngine;

public class DistinationArrow : MonoBehaviour {
    //一個前
    public int Index;
	//Array[0]が現在位置
	//Array[1]これから行く場所
	public GameObject[] Array;
    public float Distance;
    public Material CanTouchMat;
    public Material CantTouchMat;
    public GameObject arrowObj;
    
    void Start () {
        ChangeMaterial ();
	}

    private Vector3 defoPos;
	/// <summary>
	/// Reapplied each physics step so changes to Distance take effect. Before SetPos runs, the
	/// anchor is the zero vector.
	/// </summary>
	void FixedUpdate () {
        transform.position = defoPos + transform.forward * Distance;

        ChangeMaterial ();
	}

	/// <summary>
	/// オブジェクトの廃棄.
	/// </summary>
	/// <param name="anim">アニメーションするかしないか</param>
	public void Death(bool anim){
		// With animation, removal waits PlayerSpeed seconds.
		if (anim) {
            Destroy(gameObject, 
                    MedicalGameManager.PlayerSpeed );//time
		}else{
            Destroy(gameObject);
		}
	}

    public void SetPos(){
		//Arrayの間に挟まるように矢印を生成
		transform.position = Array [0].transform.position;
		transform.LookAt (Array [1].transform.position);
        defoPos = transform.position;
        transform.position = defoPos + transform.forward * Distance;
    }

    public void ChangeMaterial(){
        if (MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.MOVE)
            arrowObj.renderer.material = CanTouchMat;
        else
            arrowObj.renderer.material = CantTouchMat;
    }
}
