using UnityEngine;

public static class ShapesScene {
	public static void Build() {
	}
}
