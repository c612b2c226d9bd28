// Stand-in for Unity's engine (UnityEngine): touches, mouse and keys. The host queues gestures
// (see Host in World.cs); each frame takes one step of them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Minus, Plus, Period, Comma, Slash,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	/// <summary>What one frame gets from the host.</summary>
	internal class FrameInput
	{
		public readonly List<Touch> Touches = new List<Touch>();
		public readonly List<KeyCode> KeysDown = new List<KeyCode>(), KeysUp = new List<KeyCode>();
		public string Typed = "";
	}

	public static class Input
	{
		internal static FrameInput Now = new FrameInput();

		public static int touchCount { get { return Now.Touches.Count; } }
		public static Touch GetTouch(int index) { return Now.Touches[index]; }
		public static Touch[] touches { get { return Now.Touches.ToArray(); } }

		public static bool GetKeyDown(KeyCode key) { return Now.KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return Now.KeysUp.Contains(key); }
		public static bool anyKeyDown { get { return Now.KeysDown.Count > 0; } }

		/// <summary>The mouse mirrors the first touch.</summary>
		public static Vector3 mousePosition
		{
			get { return Now.Touches.Count > 0 ? (Vector3)Now.Touches[0].position : lastMouse; }
		}
		static Vector3 lastMouse;
		internal static void Remember() { if (Now.Touches.Count > 0) lastMouse = Now.Touches[0].position; }
		/// <summary>
		/// Only button 0 answers here, and it answers for any touch that began this frame. Buttons
		/// 1 and 2 never register, unlike Unity's mouse.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Now.Touches.Any(t => t.phase == TouchPhase.Began); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Now.Touches.Any(t => t.phase == TouchPhase.Ended); }
	}
}
