// Stand-in for the Unity engine's Material: colours and floats by property name.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Keeps colours and floats in dictionaries by name; a source's are copied on construction.
	/// </summary>
	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Renderer owner;

		public Material(Material source) {
			if (source == null)
				return;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
		}

		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
	}
}
