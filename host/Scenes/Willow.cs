using UnityEngine;

public static class WillowScene {
	public static void Build() {
	}
}
