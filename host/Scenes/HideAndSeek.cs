using UnityEngine;

public static class HideAndSeekScene {
	public static void Build() {
	}
}
