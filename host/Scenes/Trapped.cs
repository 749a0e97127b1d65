using UnityEngine;

public static class TrappedScene {
	public static void Build() {
	}
}
