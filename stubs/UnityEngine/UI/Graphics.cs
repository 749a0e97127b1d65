// Stand-in for the Unity engine's UI graphics: Graphic, Image, Text, RawImage (UnityEngine.UI) and Canvas.
namespace UnityEngine {
	/// <summary>Disabled, it hides its UI and takes no clicks (EventSystem.Click).</summary>
	public class Canvas : Behaviour {
	}
}

namespace UnityEngine.UI {
	public abstract class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class RawImage : Graphic {
		public Texture texture;
	}
}
