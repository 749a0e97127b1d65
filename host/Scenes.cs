/*
 * Registers the path-loaded prefabs and then every scene builder with SceneManager, once per
 * process.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// The build settings: scenes in build order and the prefabs loaded by path.
public static class Scenes {
	static bool registered;

	public static void Register() {
		// Later calls return at once, so prefabs and scenes are never registered twice.
		if (registered) return;
		registered = true;
		Common.RegisterPrefabs();
		// Registration order gives the build index: Splash is 0, which Program loads first, and
		// Menu is 1.
		SceneManager.Register("Splash", SplashScene.Build);
		SceneManager.Register("Menu", MenuScene.Build);
		SceneManager.Register("HideAndSeek", HideAndSeekScene.Build);
		SceneManager.Register("BirdsGetLost", BirdsScene.Build);
		SceneManager.Register("ImpkinsGetHungry", ImpkinsScene.Build);
		SceneManager.Register("WillowNeedsSupport", WillowScene.Build);
		SceneManager.Register("ShapeObjectsAreMixed", ShapesScene.Build);
		SceneManager.Register("TitleScreen", TitleScene.Build);
		SceneManager.Register("MemoryCollector", MemoryCollectorScene.Build);
		SceneManager.Register("Memory", MemoryScene.Build);
		SceneManager.Register("SomeoneIsTrapped", TrappedScene.Build);
		SceneManager.Register("Examples", ExamplesScene.Build);
	}
}
