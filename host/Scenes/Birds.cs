using UnityEngine;

public static class BirdsScene {
	public static void Build() {
	}
}
