using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's start: loads "Title" (or the scene named as the first argument), then reads one
/// command a line from standard input (tap X Y, drag X1 Y1 X2 Y2, key NAME, type TEXT, wait N,
/// screen, quit), runs the frames the gesture needs and prints the screen.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Host.Load(args.Length > 0 ? args[0] : "Title");
		Host.Run(1);
		Print();
		string line;
		while((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0)
			{
				continue;
			}
			try
			{
				switch(words[0])
				{
				case "tap": Host.Tap(Number(words[1]), Number(words[2])); break;
				case "drag": Host.Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4])); break;
				case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
				case "type": Host.Type(line.Trim().Substring(4).TrimStart()); break;
				case "wait": Host.Run(int.Parse(words[1], CultureInfo.InvariantCulture)); break;
				case "screen": break;
				case "quit": return;
				default: Console.WriteLine("unknown command: " + words[0] + " (tap X Y, drag X1 Y1 X2 Y2, key NAME, type TEXT, wait N, screen, quit)"); continue;
				}
			}
			catch(Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("bad command: " + line.Trim());
				continue;
			}
			Host.Run();
			Print();
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static void Print()
	{
		Console.WriteLine("=== frame " + Time.frameCount + " (" + Application.loadedLevelName + ") ===");
		Console.Write(Host.Screen());
		Console.Out.Flush();
	}
}
