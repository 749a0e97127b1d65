using UnityEngine;

public static class MemoryScene {
	public static void Build() {
	}
}
