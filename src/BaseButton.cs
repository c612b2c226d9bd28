/*
 * Base for on-screen buttons. It adds a direction enum and a helper that slides a rect according
 * to the unfinished part of the Aninum animation.
 */
using UnityEngine;

public class BaseButton : GameSceneBase {
	protected Rect buttonRect=new Rect();
	protected enum BUTTON_ANIMATION{
		UP,
		DOWN,
		RIGHT,
		LEFT
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	/// <summary>
	/// Returns a copy of rec moved along the chosen direction by (1 - Aninum) times its height or
	/// width. Example: UP with Aninum 0.25 adds 0.75 × height to y, and Aninum 1 returns rec
	/// unchanged.
	/// </summary>
	protected Rect RectAnimator(Rect rec,BUTTON_ANIMATION mode){
		Rect ans = new Rect (rec.x, rec.y, rec.width, rec.height);
		switch (mode) {
			case BUTTON_ANIMATION.UP:
				ans.y+=ans.height*(1-Aninum);
				break;
			case BUTTON_ANIMATION.DOWN:
				ans.y-=ans.height*(1-Aninum);
				break;
			case BUTTON_ANIMATION.RIGHT:
				ans.x+=ans.width*(1-Aninum);
				break;
			case BUTTON_ANIMATION.LEFT:
				ans.x-=ans.width*(1-Aninum);
				break;
		}

		return ans;
	}
}
