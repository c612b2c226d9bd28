using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What Unity's scene and prefab files held, built in code: one file per scene registers its
/// builder here. Art is blank placeholders named after the field that holds them.
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Title", Title);
		Host.RegisterScene("Option", Option);
		Host.RegisterScene("Main", Board);
		Host.RegisterScene("TorFQuiz", TorFQuiz);
		Host.RegisterScene("FourSelectionQuiz", FourSelectionQuiz);
		Host.RegisterScene("SortQuiz", SortQuiz);
		Host.RegisterScene("InputQuiz", InputQuiz);
		Host.RegisterScene("TorFTournamentQuiz", TorFTournamentQuiz);
		Host.RegisterScene("FastestFingerQuiz", FastestFingerQuiz);
		Host.RegisterScene("Debug", DebugLauncher);
	}

	/// <summary>A scene object, under parent when one is given.</summary>
	static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>A template that the scene does not place: it gets no messages until instantiated.</summary>
	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		Host.MarkPrefab(go);
		return go;
	}

	static Texture2D Tex(string name)
	{
		return new Texture2D(4, 4) { name = name };
	}

	static Texture[] Texs(string name, int count)
	{
		Texture[] array = new Texture[count];
		for(int i = 0; i < count; i++)
		{
			array[i] = Tex(name + i);
		}
		return array;
	}

	/// <summary>Fills every empty texture field of the component with a placeholder named after the field.</summary>
	static T Placeholders<T>(T component) where T : Component
	{
		foreach(FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if(typeof(Texture).IsAssignableFrom(f.FieldType) && f.GetValue(component) == null)
			{
				f.SetValue(component, Tex(f.Name));
			}
		}
		return component;
	}

	/// <summary>The animators that move Aninum: the bool "PLAY" sends it to 1, its absence back to 0.</summary>
	static Animator PlayAnimator(GameSceneBase target, float speed = 2)
	{
		Animator animator = target.gameObject.AddComponent<Animator>();
		animator.Controller = a =>
		{
			GameSceneBase moved = a.GetComponent<GameSceneBase>();
			moved.Aninum = Mathf.MoveTowards(moved.Aninum, a.GetBool("PLAY") ? 1 : 0, Time.deltaTime * speed);
		};
		return animator;
	}

	/// <summary>A skin with count custom styles of a readable size.</summary>
	static GUISkin Skin(int count)
	{
		GUISkin skin = new GUISkin();
		skin.customStyles = new GUIStyle[count];
		for(int i = 0; i < count; i++)
		{
			skin.customStyles[i] = new GUIStyle { fontSize = 30, alignment = TextAnchor.MiddleCenter };
		}
		return skin;
	}

	static GameObject MainCamera(Vector3 position, Vector3 euler)
	{
		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = position;
		cam.transform.eulerAngles = euler;
		return cam;
	}
}
