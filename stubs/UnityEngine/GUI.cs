// Stand-in for Unity's engine (UnityEngine): immediate-mode GUI. Nothing is drawn: each call is
// recorded (texture name or text, rect, alpha, depth) and the host prints the record as the screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public FontStyle fontStyle;
		public int fontSize;
		public bool richText, wordWrap, stretchWidth, stretchHeight;
		public TextAnchor alignment;
		public float fixedWidth, fixedHeight;
		public Vector2 contentOffset;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
			font = other.font; fontStyle = other.fontStyle; fontSize = other.fontSize; richText = other.richText; wordWrap = other.wordWrap;
			stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight; alignment = other.alignment;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; contentOffset = other.contentOffset;
		}
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	/// <summary>One recorded GUI call.</summary>
	internal class GUIItem
	{
		public string Kind, Text;
		public Rect Rect;
		public float Alpha;
		public int Depth, Order;
		public override string ToString()
		{
			string r = Mathf.RoundToInt(Rect.x) + "," + Mathf.RoundToInt(Rect.y) + " " + Mathf.RoundToInt(Rect.width) + "x" + Mathf.RoundToInt(Rect.height);
			string a = Alpha < 0.995f ? " alpha=" + Alpha.ToString("0.00") : "";
			return Kind + " " + Text + " " + r + a;
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;

		internal static readonly List<GUIItem> Items = new List<GUIItem>();
		internal static int FieldIndex;
		internal static MonoBehaviour Owner;
		internal static string Focus;

		static void Record(string kind, string text, Rect rect)
		{
			Items.Add(new GUIItem { Kind = kind, Text = text.Replace("\n", "\\n"), Rect = rect, Alpha = color.a, Order = Items.Count });
		}

		internal static bool Ended(Rect rect)
		{
			foreach (Touch t in Input.Now.Touches)
				if (t.phase == TouchPhase.Ended && rect.Contains(new Vector2(t.position.x, Screen.height - t.position.y))) return true;
			return false;
		}

		public static void DrawTexture(Rect rect, Texture image) { Record("tex", image == null ? "(none)" : image.name, rect); }
		public static void Label(Rect rect, string text) { Record("label", "\"" + text + "\"", rect); }
		/// <summary>
		/// The style is ignored in this stub, while Unity lays out and draws the text with it.
		/// </summary>
		public static void Label(Rect rect, string text, GUIStyle style) { Label(rect, text); }
		/// <summary>
		/// Any touch that ends inside the rect this frame counts as a click, even one that began
		/// elsewhere. In Unity, the press must also have started on the button.
		/// </summary>
		public static bool Button(Rect rect, string text) { Record("button", "\"" + text + "\"", rect); return Ended(rect); }

		/// <summary>Typed text goes to the field that was tapped last; Backspace takes its last character off.</summary>
		public static string TextField(Rect rect, string text, int maxLength, GUIStyle style)
		{
			string key = Owner.GetInstanceID() + "/" + FieldIndex++;
			foreach (Touch t in Input.Now.Touches)
				if (t.phase == TouchPhase.Began && rect.Contains(new Vector2(t.position.x, Screen.height - t.position.y))) Focus = key;
			if (Focus == key)
			{
				text = (text ?? "") + Input.Now.Typed;
				if (Input.GetKeyDown(KeyCode.Backspace) && text.Length > 0) text = text.Substring(0, text.Length - 1);
				if (maxLength > 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
			}
			Record("field", "\"" + text + "\"" + (Focus == key ? " (focus)" : ""), rect);
			return text;
		}
	}

	public static class GUIUtility
	{
		/// <summary>Rotation is not drawn: the recorded rects stay as the code gives them.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}
}
