using UnityEngine;

/// <summary>
/// マスの上の血栓
/// </summary>
public class ThrombusObj : MonoBehaviour {

	//耐久度 (GridBase が ThrombusNum を毎フレーム入れる)
	public int HP;

	public void Death()
	{
		Destroy(gameObject);
	}
}
