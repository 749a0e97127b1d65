using Spine.Unity;
using UnityEngine;

// Scene 5: Willow needs support. Pots appear on the places under "Plants"; the watering can grows a
// pot's vegetable, which the player drags onto the shield. Nella and Willow react.
public static class WillowScene {
	public static void Build() {
		Common.GameUI();
		var game = Make.Obj("WillowNeedsSupport", null, typeof(WillowNeedsSupport)).GetComponent<WillowNeedsSupport>();
		game.plantPrefab = Pot();

		Transform canvas = Make.Canvas("BackgroundCanvas").transform;
		Make.Image("Background", canvas, 0, 0, 1920, 1080);
		Transform places = Make.UI("Plants", canvas, 0, -324, 1200, 200).transform;
		for (int i = 0; i < 5; i++) Make.UI("Place" + (i + 1), places, -648 + 216 * i, 0, 150, 150);
		Make.Obj("Plants pool");

		Make.Obj("wns-nella", null, -7.5f, -3f, typeof(SkeletonAnimation), typeof(WNS_Nella));
		Make.Obj("wns-willow", null, 7.5f, 1f, typeof(SkeletonAnimation), typeof(WNS_Willow));

		GameObject can = Make.Obj("Watering-can", null, -7f, 3f, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(WateringCan));
		Hidden(can);
		can.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
		GameObject spout = Make.Obj("Watering-can-collider", can.transform, typeof(Rigidbody2D), typeof(BoxCollider2D));
		spout.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		Make.Obj("Water", can.transform, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
		Make.Obj("RipeParticleEffectTutorial", can.transform, typeof(ParticleSystem));
		Hidden(Make.Obj("BagSeedTutorial", null, -7f, 3f, typeof(SpriteRenderer)));

		Hidden(Make.Obj("TutorialHand", null, typeof(TutorialHand)));
		Make.Obj("wns-box", null, 5f, -3.5f, typeof(SpriteRenderer));
		GameObject shield = Make.Obj("wns-shield", null, 5f, -2f, typeof(Shield), typeof(SpriteRenderer), typeof(BoxCollider2D));
		shield.GetComponent<BoxCollider2D>().size = new Vector2(3f, 1f);
		Make.Obj("wns-shield-top", shield.transform, 0f, 0.3f, typeof(SpriteRenderer));
		Hidden(Make.Obj("VegTutorial", null, 5f, 0f, typeof(SpriteRenderer)));
		Make.Obj("VegetableDisappearParticleSystem", null, typeof(ParticleSystem));
	}

	// The pot with its plant: five growth phases, the three vegetables it can grow, the label and the ripe particle.
	static GameObject Pot() {
		GameObject pot = Make.Prefab("Pot", typeof(SpriteRenderer));
		var plant = Make.Obj("Plant", pot.transform, typeof(Plant)).GetComponent<Plant>();
		plant.plantPhase = Sprites("wns-plant-", 5);
		plant.vegPrefabs = new[] { Vegetable("VegetableCarrot"), Vegetable("VegetableTomato"), Vegetable("VegetablePumpkin") };
		Make.Obj("wns-potionlabel", plant.transform, typeof(SpriteRenderer));
		Make.Obj("RipeParticle", plant.transform, typeof(ParticleSystem));
		return pot;
	}

	// A vegetable: a static body until it is dropped, its phase sprites, the particle that stops on the shield.
	static GameObject Vegetable(string name) {
		GameObject veg = Make.Prefab(name, typeof(SpriteRenderer), typeof(Vegetable));
		Hidden(veg);
		veg.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
		veg.GetComponent<Vegetable>().vegPhase = Sprites(name + "-", 3);
		Make.Obj("Particle", veg.transform, typeof(ParticleSystem));
		return veg;
	}

	static Sprite[] Sprites(string name, int count) {
		var sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
			sprites[i] = Sprite.Create(new Texture2D(100, 100) { name = name + (i + 1) }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
		return sprites;
	}

	// Shown by the code only when it is needed.
	static void Hidden(GameObject go) {
		go.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
	}
}
