using UnityEngine;

public static class MemoryCollectorScene {
	public static void Build() {
	}
}
