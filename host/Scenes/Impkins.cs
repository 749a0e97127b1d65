using UnityEngine;

public static class ImpkinsScene {
	public static void Build() {
	}
}
