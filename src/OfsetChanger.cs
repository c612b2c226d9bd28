/*
 * Scrolls a material's texture offset by Speed on every physics step. If ChengeParName is empty,
 * only the main texture moves. Otherwise the named texture property moves and the main texture
 * moves in the opposite direction.
 */
using UnityEngine;

public class OfsetChanger : MonoBehaviour {
	/// <summary>
	/// 変更対象のマテリアル。
	/// </summary>
	public Material ObjMaterial;
	
	/// <summary>
	/// スクロール速度。
	/// </summary>
	public Vector2 Speed;
	
	private float 	nowX;
	private float	nowY;

	public string ChengeParName;
	
	void Start () 
	{
			nowX = 0.0f;
			nowY = 0.0f;
	}

	void FixedUpdate()
	{
		OfsetChanege();
	}
	
	private void OfsetChanege()
	{
		
		nowX	= AjustRange(nowX, this.Speed.x);
		nowY	= AjustRange(nowY, this.Speed.y);

		
		if (this.ChengeParName == string.Empty)
		{
			this.ObjMaterial.mainTextureOffset = new Vector2(nowX, nowY);
		}
		else
		{
			this.ObjMaterial.SetTextureOffset(this.ChengeParName, new Vector2(nowX, nowY));
			this.ObjMaterial.mainTextureOffset = new Vector2(-nowX, -nowY);
		}
	}

	private float AjustRange(float arg, float argspeed)
	{
		// Wraps by one unit past ±1, so 0.95 + 0.1 = 1.05 becomes 0.05.
		arg	+= argspeed;
		
		if (arg > 1.0f)
		{
			arg--;
		}
		else if (arg < -1.0f)
		{
			arg++;
		}

		return arg;
	}
}
