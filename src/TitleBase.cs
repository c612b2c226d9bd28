/*
 * Base for title-screen panels: Awake builds a base rect and 1% scale units through the
 * overridable BaseRectIni and caches the optional Animator. RectSetKai turns percent rects into
 * screen pixels.
 */
using UnityEngine;

public class TitleBase : BaseButton 
{
	protected Rect backBaseRect;
	protected float baseSize;
	protected float baseHSize;
	
	protected Animator animator;
	
	protected virtual void Awake()
	{
		BaseRectIni();
		
		animator = GetComponent<Animator>();
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	/// <summary>
	/// Percent of backBaseRect: x 10 on an 800-wide base lands 80 pixels right of its left edge.
	/// </summary>
	protected virtual Rect RectSetKai(Rect rect)
	{
		Rect temprect = new Rect(backBaseRect.x + rect.x * baseSize,
									backBaseRect.y + rect.y * baseHSize,
									rect.width * baseSize, rect.height * baseHSize);
		return temprect;
	}
    /// <summary>
    /// Same conversion, relative to any given rect.
    /// </summary>
    protected virtual Rect RectSetKai(Rect baserect, Rect rect)
    {
        float baseS = baserect.width / 100;
        float baseH = baserect.height / 100;

        Rect temprect = new Rect(baserect.x + rect.x * baseS,
                                    baserect.y + rect.y * baseH,
                                    rect.width * baseS, rect.height * baseH);
        return temprect;
    }
	protected virtual void BaseRectIni()
	{
		backBaseRect = new Rect(0, 0, Screen.width, Screen.height);

        // Fits the base to aspect 1.3333 through SetAspectRect.
        backBaseRect = MedicalGameManager.SetAspectRect(backBaseRect, 1.3333f);

		baseSize = backBaseRect.width / 100;
		baseHSize = backBaseRect.height / 100;
	}
}
