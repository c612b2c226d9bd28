/*
 * At start, gathers every GridBase in the scene, makes each one a child of this object and assigns
 * its EventPrefab by type. It then rebuilds each square's visual from MasuObjPrefab, indexed by
 * GridType. The reparenting matters because GridBase reads WhenMapString and WhenNotWorkString
 * through its parent's GridManager.
 */
using UnityEngine;
/// <summary>
/// グリッドの管理クラス
/// </summary>
public class GridManager : MonoBehaviour {
	public GridBase[] Grids;
	public GameObject WarpEventPrefab;
	public GameObject ItemGetPrefab;
	public GameObject GoalPrefab;
	public GameObject[] MasuObjPrefab;
	public string WhenNotWorkString;
	public string WhenMapString;
	// Use this for initialization
	void Start () {
		Grids = FindObjectsOfType<GridBase>();
		for(int i = 0; i < Grids.Length; i++)
		{
			Grids[i].transform.parent = transform;
			switch(Grids[i].GridType)
			{
			case GRID_TYPE.ITEM_GET:
				Grids[i].EventPrefab = ItemGetPrefab;
				break;
			case GRID_TYPE.WARP:
				Grids[i].EventPrefab = WarpEventPrefab;
				break;
			case GRID_TYPE.GOAL:
				Grids[i].EventPrefab = GoalPrefab;
				break;
			}
			ChangeMaterial(i);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// ランダムのマスのゲームオブジェクト
	/// </summary>
	public GameObject GetRandomGridObj()
	{
		// Random.Range with int bounds excludes the upper bound, so any index from 0 to Length-1
		// can be returned; an empty array gives null.
		if(Grids.Length <= 0)return null;
		int index = Random.Range(0,Grids.Length);
		return Grids[index].gameObject;
	}
	/// <summary>マスの見た目を変える場合の処理</summary>
	void ChangeMaterial(int index)
	{
		// Squares without a GridObj keep their look; otherwise the replacement takes over the old
		// local position, rotation and scale.
		if(Grids[index].GridObj){
			Vector3 position = Grids[index].GridObj.transform.localPosition;
			Quaternion rotation = Grids[index].GridObj.transform.localRotation;
			Vector3 scale = Grids[index].GridObj.transform.localScale;
			Destroy (Grids[index].GridObj);
			Grids[index].GridObj = (GameObject)Instantiate(MasuObjPrefab[(int)Grids[index].GridType]);
			Grids[index].GridObj.transform.parent = Grids[index].gameObject.transform;
			Grids[index].GridObj.transform.localPosition = position;
			Grids[index].GridObj.transform.localRotation = rotation;
			Grids[index].GridObj.transform.localScale = scale;
		}
	}
}
