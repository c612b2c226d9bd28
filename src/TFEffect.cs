/*
 * Shows a timed effect overlay of up to three textures plus one aspect-fitted texture, each drawn
 * only if assigned and tinted by GUIColor times its own color. Rects are recomputed on every GUI
 * pass from the design rects and modes, so they follow the screen size. Once EffectTime seconds
 * have passed since Start, Update calls ExplainEnable on the parent's QuizBase, so the object must
 * be parented to one, as SortQuizBase does. Setting Aninum above zero makes the overlay shrink on
 * each pass and then destroy itself.
 */
using UnityEngine;

public class TFEffect : MonoBehaviour {
	/// <summary>効果時間</summary>
	public float EffectTime = 2.0f;
	/// <summary>開始時間</summary>
	private float startTime;
	/// <summary>画像の縦横比(横/縦)を指定(-1.0Fで画面の縦横比で指定する)</summary>
	public float wperh = 1.0f;

	public Rect DrawRect1;
	public Texture DrawTexe1;
	private Rect drawRect1;
	public MedicalGameManager.RECTMODE mode1;
	public Color Color1;

	public Rect DrawRect2;
	public Texture DrawTexe2;
	private Rect drawRect2;
	public MedicalGameManager.RECTMODE mode2;
	public Color Color2;

	public Rect DrawRect3;
	public Texture DrawTexe3;
	private Rect drawRect3;
	public MedicalGameManager.RECTMODE mode3;
	public Color Color3;

	public Rect DrawAspectRect;
	public Texture DrawAspectTex;
	private Rect drawAspectRect;
	public MedicalGameManager.RECTMODE modeAspect;
	public Color ColorAcpect;

	public Color GUIColor;

    private float aninum = 0.0f;
    public float Aninum { get { return aninum; } set { aninum = value; } }

	// Use this for initialization
	void Start () {
		startTime = Time.time;
		RectInitialize();
	}
	
	// Update is called once per frame
	void Update () {
		// From the end time on, this call repeats every frame until the object is destroyed.
		if(EffectTime + startTime < Time.time) {
			transform.parent.GetComponent<QuizBase>().ExplainEnable();
		}
	}

	void OnGUI() {
		InONGUI();
	}

	private void RectInitialize() {
		// Shrink-out: rects are scaled by aninum about their centers, and aninum drops by
		// deltaTime times PopUpSpeed on each call; since OnGUI can run more than once per frame,
		// it may drop several times in one frame. At 0.01 or below the object is destroyed.
		if(aninum > 0) {
			drawRect1 = MedicalGameManager.RectTimes(MedicalGameManager.SetRect(DrawRect1, mode1), aninum, TextAnchor.MiddleCenter);
			drawRect2 = MedicalGameManager.RectTimes(MedicalGameManager.SetRect(DrawRect2, mode2), aninum, TextAnchor.MiddleCenter);
			drawRect3 = MedicalGameManager.RectTimes(MedicalGameManager.SetRect(DrawRect3, mode3), aninum, TextAnchor.MiddleCenter);
			drawAspectRect = MedicalGameManager.SetRect(DrawAspectRect, modeAspect);
			drawAspectRect = MedicalGameManager.RectTimes(MedicalGameManager.SetAspectRect(drawAspectRect, wperh), aninum, TextAnchor.MiddleCenter);

            aninum -= Time.deltaTime * MedicalGameManager.PopUpSpeed;

			if(aninum <= 0.01f) {
                Destroy(this.gameObject);
				aninum = 0.0f;
			}
		}
		else {
			drawRect1 = MedicalGameManager.SetRect(DrawRect1, mode1);
			drawRect2 = MedicalGameManager.SetRect(DrawRect2, mode2);
			drawRect3 = MedicalGameManager.SetRect(DrawRect3, mode3);
			drawAspectRect = MedicalGameManager.SetRect(DrawAspectRect, modeAspect);
			drawAspectRect = MedicalGameManager.SetAspectRect(drawAspectRect, wperh);
		}
	}

	private void InONGUI() {
		//Rect部分(4：3変更可能)-----------------------------------------------------------
		GUI.depth = 1;
        // Draw order is texture 1, then 2, then the aspect texture, then 3, so texture 3 ends up
        // on top; each tint is set just before its own texture is drawn.
        GUI.color = GUIColor * Color1;
		RectInitialize();
		if (DrawTexe1 != null) {
			GUI.DrawTexture(drawRect1, DrawTexe1);
		}

		GUI.color = GUIColor * Color2;
		if (DrawTexe2 != null) {
			GUI.DrawTexture(drawRect2, DrawTexe2);
		}
		GUI.color = GUIColor * ColorAcpect;
		if (DrawAspectTex != null) {
			GUI.DrawTexture(drawAspectRect, DrawAspectTex);
		}
		GUI.color = GUIColor * Color3;
		if (DrawTexe3 != null) {
			GUI.DrawTexture(drawRect3, DrawTexe3);
		}
	}
}
