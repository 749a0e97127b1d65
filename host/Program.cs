using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: does the engine player's part. Registers the scenes and prefabs, loads scene 0 and
// feeds device input from stdin, one command a line (see README).
public static class Program {
	public static void Main(string[] args) {
		Scenes.Register();
		SceneManager.LoadScene(0);
		string line;
		while (!PlayerLoop.quit && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try { Commands.Run(line); }
			catch (ArgumentException e) { Console.WriteLine("? " + e.Message); }
		}
		if (!PlayerLoop.quit) Application.Quit();
	}
}
