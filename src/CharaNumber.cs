/*
 * Renders an integer on a TextMesh above a character. Positive values use the default material;
 * negative values use a larger font and the Sub material; zero is shown only during LAST_RANKING.
 * Each FixedUpdate rewrites the text and plays the parent Animator's "NumberAction" when the value
 * changed since the last step. NumberChange sets the value and plays the animation at once.
 * Clearing OnOffFlag blanks the text until NumberAnimation sets it again.
 */
using UnityEngine;

/// <summary>
/// キャラクター上にある数字
/// </summary>
public class CharaNumber : MonoBehaviour
{
	/* 変数定義 */

	//数の変数(各地点を認識するための変数)
	//シリアライズ
	public int number;

	//演出オフオブジェクト
	public Material Sub;
	
	//7Segのデフォルトマテリアル
	private Material defo;
	
	/// <summary>
	/// Value seen at the previous FixedUpdate, used to detect changes made by writing number
	/// directly.
	/// </summary>
	private int preNumber;
	private bool isMiniChar = false;

	public bool OnOffFlag = true;

	void Start ()
	{
		//マテリアル格納
		defo = renderer.materials[0];
		
		number = 0;

		//生成
		isMiniChar = false;
		
		preNumber = number;
	}
	
	void FixedUpdate ()
	{
		if(OnOffFlag)
		{
			
			/* 変更 */
			//ミニキャラだったら
			if(isMiniChar)
			{
				//サイズ変更
				GetComponent<TextMesh>().characterSize = 0.5f;
			}
			else
			{
				GetComponent<TextMesh>().characterSize = 0.75f;
			}
			
			//デフォルトマテリアルに
			renderer.material = defo;
			
			// The default size set above is overridden only for negative numbers.
			if(number > 0)
			{
				GetComponent<TextMesh>().text = string.Empty + number;
			}
			else if(number < 0)
			{
				GetComponent<TextMesh>().text = string.Empty + number;
				GetComponent<TextMesh>().characterSize = 1.0f;
				//マテリアルを描画
				renderer.material = Sub;
			}
			else if(MedicalGameManager.TurnState == MedicalGameManager.TURNSTATE.LAST_RANKING)
			{
				
				GetComponent<TextMesh>().text = string.Empty + number;
			}
			else
			{
				GetComponent<TextMesh>().text = string.Empty;
			}

			// A change written straight to number, as CharaBase does each frame, triggers the
			// animation here.
			if(preNumber != number)
			{
				NumberAnimation();
			}
	
			preNumber = number;
		}
		else
		{
			GetComponent<TextMesh>().text = string.Empty;
		}
	}
	
	//アニメーションの再生
	public void NumberAnimation()
	{
		// Playing the animation also turns the display back on.
		OnOffFlag = true;
		transform.parent.GetComponent<Animator>().Play("NumberAction");
	}
	
	//数字とアニメチェンジパラメータの変更
	public void NumberChange(int num)
	{
		number = num;
		NumberAnimation();
		
		// The one-argument overload always resets the text to the normal size.
		isMiniChar = false;
	}

	//数字とアニメチェンジパラメータの変更(ミニキャラ)
	public void NumberChange(int num, bool ismini)
	{
		number = num;
		NumberAnimation();

		isMiniChar = ismini;
	}
}
