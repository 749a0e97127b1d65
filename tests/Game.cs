using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene afresh as the host does, and drives it with the host's input commands.
public static class Game {
	public static void Load(string scene) {
		PlayerLoop.Reset();
		PlayerPrefs.DeleteAll();
		Scenes.Register();
		SceneManager.LoadScene(scene);
		PlayerLoop.Step();
	}

	public static void Run(params string[] commands) {
		foreach (string c in commands) Commands.Run(c);
	}

	public static bool Printed(string text) => PlayerLoop.printed.Exists(l => l.Contains(text));

	public static bool Active(string name) => GameObject.Find(name) != null;

	public static string Scene => SceneManager.GetActiveScene().name;
}
