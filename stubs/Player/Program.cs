// The host: plays the part of Unity's player. It loads the boot scene (a GameObject with BootNormal),
// then runs frames and reads commands, one a line, from standard input or a file:
//   wait S | pause S | tap NAME | click HANDLER | back | resume | rotate N|auto | open VIEW | screen | quit
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string dataFolder = "data";
		int seed = 1;
		TextReader input = Console.In;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length)
				dataFolder = args[++i];
			else if (args[i] == "--seed" && i + 1 < args.Length)
				seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
			else
				input = File.OpenText(args[i]);
		}
		EngineHost.Reset(dataFolder, seed);
		Type boot = typeof(Director).Assembly.GetType("BootNormal");
		if (boot == null)
		{
			Console.Error.WriteLine("The boot component BootNormal is not in the build.");
			return 2;
		}
		new GameObject("Boot").AddComponent(boot);
		EngineHost.Frame();
		string line;
		while ((line = input.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			string argument = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "wait":
					EngineHost.Run(float.Parse(argument, CultureInfo.InvariantCulture));
					break;
				case "pause":
					AndroidActivity.Pause();
					EngineHost.Sleep(float.Parse(argument, CultureInfo.InvariantCulture));
					AndroidActivity.Resume();
					break;
				case "tap":
					Commands.Tap(argument);
					break;
				case "click":
					Commands.Click(argument);
					break;
				case "back":
					Input.PressKey(KeyCode.Escape);
					EngineHost.Frame();
					break;
				case "resume":
					AndroidActivity.Resume();
					EngineHost.Frame();
					break;
				case "rotate":
					Commands.Rotate(argument);
					break;
				case "open":
					Commands.Open(argument);
					break;
				case "screen":
					Commands.PrintScreen(Console.Out);
					break;
				case "quit":
					return 0;
				default:
					Console.Error.WriteLine("Unknown command: " + line);
					break;
			}
		}
		return 0;
	}
}
