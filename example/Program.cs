// Host program: starts the game (level 0, then level 1 loads) and plays it from commands on standard input, one per line:
// click <object name> | hold | release | key <KeyCode> | button <name> | wait <seconds> | show | quit. After each command it
// prints what changed on screen, and any exception a script threw.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	static int errorsShown;

	static void Errors() {
		for (; errorsShown < Engine.errors.Count; errorsShown++) Console.WriteLine("error: " + Engine.errors[errorsShown]);
	}

	public static void Main() {
		Host.Start();
		Errors();
		Console.WriteLine(Host.Changes());
		string line;
		while ((line = Console.ReadLine()) != null && !Application.quitRequested) {
			string[] p = line.Trim().Split(' ', 2);
			string arg = p.Length > 1 ? p[1].Trim() : "";
			try {
				switch (p[0]) {
					case "": continue;
					case "quit": break;
					case "click": Host.Click(arg); break;
					case "hold": Host.Hold(); break;
					case "release": Host.Release(); break;
					case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
					case "button": Host.Button(arg); break;
					case "wait": Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
					case "show": Console.WriteLine(Host.Show()); continue;
					default: Console.WriteLine("commands: click <name>, hold, release, key <KeyCode>, button <name>, wait <seconds>, show, quit"); continue;
				}
			}
			catch (ArgumentException e) { Console.WriteLine(e.Message); continue; }
			catch (FormatException e) { Console.WriteLine(e.Message); continue; }
			if (p[0] == "quit") break;
			Errors();
			Console.WriteLine(Host.Changes());
		}
		// the application quits: Unity sends OnApplicationQuit and writes PlayerPrefs
		Engine.Send("OnApplicationQuit");
		PlayerPrefs.Save();
		Errors();
	}
}
