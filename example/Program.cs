using UnityEngine;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

//The engine's host part: builds the scene, runs the frames and feeds them what a player does
public static class Program
{
	//A touch over no button
	static readonly Vector2 freeSpot = new Vector2(360f, 160f);

	//Data folder for PlayerPrefs and screenshots: the first argument, GAME_DATA or ./data
	static void Main(string[] args)
	{
		Application.persistentDataPath = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_DATA") ?? "data";
		Directory.CreateDirectory(Application.persistentDataPath);
		GameManager manager = Scene.build();
		Engine.step();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			command(manager, line);
		}
	}

	//One line of input
	public static void command(GameManager manager, string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length > 0 ? words[0] : "")
		{
			case "":
				break;
			case "wait":
				Engine.run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "tap":
				Vector2 position = freeSpot;
				if (words.Length > 2)
				{
					position = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				}
				Input.touches.Add(new Touch { position = position, phase = TouchPhase.Began });
				Engine.step();
				break;
			case "click":
				//A button's OnClick, with its int when it has one
				MethodInfo method = typeof(GameManager).GetMethod(words[1]);
				object[] values = null;
				if (method.GetParameters().Length > 0)
				{
					values = new object[] { Convert.ChangeType(words[2], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
				}
				method.Invoke(manager, values);
				break;
			case "key":
				Input.keysHeld.Add(Enum.Parse<KeyCode>(words[1], true));
				Engine.step();
				break;
			case "screen":
				Scene.print();
				break;
			case "prefs":
				string file = Path.Combine(Application.persistentDataPath, "prefs.txt");
				if (File.Exists(file))
				{
					foreach (string pref in File.ReadAllLines(file))
					{
						Console.WriteLine("[prefs] " + pref);
					}
				}
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}
}
