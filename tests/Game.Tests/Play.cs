using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start does, on a fresh data folder and a seeded Random.</summary>
public static class Play
{
	public static void Start(string scene, int seed = 1)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir + "/");
		// The game's state is static: its initializers run again for each new game.
		typeof(MedicalGameManager).TypeInitializer.Invoke(null, null);
		Restart(scene, seed);
	}

	/// <summary>Starts again on the same data folder, as a second start of the game does.</summary>
	public static void Restart(string scene, int seed = 1)
	{
		UnityEngine.Random.seed = seed;
		Host.Reset();
		MedicalGameManager.eventState[0] = MedicalGameManager.tempEventState[0] = MedicalGameManager.EVENTSTATE.NONE;
		Scenes.Register();
		Host.Load(scene);
		Host.Run(1);
	}

	public static void Tap(float x, float y, int wait = 0)
	{
		Host.Tap(x, y);
		Host.Run(wait);
	}

	public static void NoErrors()
	{
		Assert.Empty(Host.Errors);
	}
}
