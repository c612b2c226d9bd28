// Stand-in for Unity's engine (UnityEngine): rendering, sound and animation components. Nothing is
// drawn or heard; the host prints what they hold (see World.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>No camera is rendering while scripts run.</summary>
		public static Camera current { get { return null; } }

		float TanHalf { get { return Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>A ray from the camera through a screen point (pixels, origin bottom left).</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			float nx = 2 * p.x / Screen.width - 1, ny = 2 * p.y / Screen.height - 1;
			Transform t = transform;
			return new Ray(t.position, t.forward + t.right * (nx * TanHalf * Aspect) + t.up * (ny * TanHalf));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 v = p - t.position;
			float z = Vector3.Dot(v, t.forward);
			float nx = Vector3.Dot(v, t.right) / (z * TanHalf * Aspect), ny = Vector3.Dot(v, t.up) / (z * TanHalf);
			return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, z);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		internal float playedFor = -1;
		public bool isPlaying { get { return playedFor >= 0; } }
		public void Play() { playedFor = 0; }
		public void Stop() { playedFor = -1; }

		internal void Tick(float dt)
		{
			if (playedFor < 0) return;
			playedFor += dt;
			if (!loop && (clip == null || playedFor >= clip.length)) playedFor = -1;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		public readonly float normalizedTime;
		internal AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
		public bool IsName(string name) { return state == name; }
	}

	/// <summary>
	/// Parameters, a current state and its normalized time. What the controller asset held comes
	/// from the scene code: Controller runs every frame and may move fields or call Goto.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		public Action<Animator> Controller;
		public string State = "";
		public float StateLength = 1;
		public float StateTime;

		public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; }
		public bool GetBool(string name) { return GetFloat(name) != 0; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { float v; parameters.TryGetValue(name, out v); return v; }
		public void Play(string state) { Goto(state, StateLength); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(State, StateTime / StateLength); }

		/// <summary>Host side: enter a state whose clip lasts length seconds.</summary>
		public void Goto(string state, float length)
		{
			State = state;
			StateLength = length;
			StateTime = 0;
		}

		internal void Tick(float dt)
		{
			StateTime += dt;
			if (Controller != null) Controller(this);
		}
	}
}
