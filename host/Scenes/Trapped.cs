using UnityEngine;

// Someone is trapped: the game UI, the engine, a rock, a bush and leaves to clear, a rope to cut.
public static class TrappedScene {
	public static void Build() {
		Common.GameUI();
		var engine = Make.Obj("SomeoneIsTrapped", null, typeof(SomeoneIsTrapped)).GetComponent<SomeoneIsTrapped>();
		engine.nella = Make.Prefab("Nella");
		engine.gork = Make.Prefab("Gork");
		engine.rock = Make.Obj("Rock", null, -5, -2.5f, typeof(Rock));
		engine.bush = Make.Obj("Bush", null, -2, -2.5f, typeof(Bush));
		engine.leafs = Make.Obj("Leafs", null, 0, 0.18f, typeof(Leafs));
		// Layer 8: the engine keeps the rope out of contacts with the default layer.
		Make.Obj("Rope", null, 5, 4, typeof(CreateRope)).layer = 8;
	}
}
