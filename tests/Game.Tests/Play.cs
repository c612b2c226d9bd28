using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start does, on a fresh data folder and a seeded Random.</summary>
public static class Play
{
	/// <summary>The game's static state as it is before any game runs.</summary>
	static readonly Dictionary<FieldInfo, object> pristine = typeof(MedicalGameManager)
		.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => Copy(f.GetValue(null)));

	static object Copy(object value)
	{
		Array array = value as Array;
		return array == null ? value : array.Clone();
	}

	public static void Start(string scene, int seed = 1, Action setup = null)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir + "/");
		Restart(scene, seed, setup);
	}

	/// <summary>Starts again on the same data folder, as a second start of the game does.</summary>
	public static void Restart(string scene, int seed = 1, Action setup = null)
	{
		UnityEngine.Random.seed = seed;
		Host.Reset();
		// The game's state is static: each start begins from it as it was before any game ran.
		foreach(KeyValuePair<FieldInfo, object> field in pristine)
		{
			field.Key.SetValue(null, Copy(field.Value));
		}
		if(setup != null)
		{
			setup();
		}
		Scenes.Register();
		Host.Load(scene);
		Host.Run(1);
	}

	public static void Tap(float x, float y, int wait = 0)
	{
		Host.Tap(x, y);
		Host.Run(wait);
	}

	/// <summary>The centre of the first screen line that starts with the given text ("tex TrueTex", "label \"肝臓\"").</summary>
	public static Vector2 Center(string item)
	{
		string line = Host.Screen().Split('\n').FirstOrDefault(l => l.StartsWith(item + " "));
		Assert.True(line != null, item + " is not on the screen:\n" + Host.Screen());
		Match rect = Regex.Matches(line, @"(-?\d+),(-?\d+) (\d+)x(\d+)").Last();
		float[] v = rect.Groups.Cast<Group>().Skip(1).Select(g => float.Parse(g.Value)).ToArray();
		return new Vector2(v[0] + v[2] / 2, v[1] + v[3] / 2);
	}

	/// <summary>Taps the centre of a screen item.</summary>
	public static void TapOn(string item, int wait = 0)
	{
		Vector2 p = Center(item);
		Tap(p.x, p.y, wait);
	}

	public static void NoErrors()
	{
		Assert.Empty(Host.Errors);
	}
}
