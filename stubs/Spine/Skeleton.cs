// Stand-in for Spine's Skeleton, SkeletonData, Slot and Skin (Spine) and the skin Append tool (Spine.Unity.Modules.AttachmentTools).
using System.Collections.Generic;
using UnityEngine;

namespace Spine {
	/// <summary>
	/// Colour and alpha of the whole skeleton, its slots and skin. The host declares slots and skins
	/// by adding to slots and Data.skins.
	/// </summary>
	public class Skeleton {
		public float r = 1, g = 1, b = 1, a = 1;
		public List<Slot> slots = new List<Slot>();
		public SkeletonData Data = new SkeletonData();
		public Skin Skin;
		internal object owner;

		public float A { get { return a; } set { a = value; } }

		public void SetColor (Color c) {
			r = c.r; g = c.g; b = c.b; a = c.a;
		}

		public Slot FindSlot (string slotName) {
			return slots.Find(s => s.name == slotName);
		}

		public void SetSkin (Skin newSkin) {
			Skin = newSkin;
		}

		// Slots go back to their setup colour (white).
		public void SetToSetupPose () {
			foreach (Slot s in slots) s.SetColor(Color.white);
		}

		internal Skeleton Copy () {
			Skeleton c = (Skeleton)MemberwiseClone();
			c.slots = slots.ConvertAll(s => (Slot)s.MemberwiseCopy());
			return c;
		}
	}

	public class SkeletonData {
		public List<Skin> skins = new List<Skin>();

		public Skin FindSkin (string skinName) {
			return skins.Find(s => s.Name == skinName);
		}
	}

	public class Slot {
		public string name;
		public float r = 1, g = 1, b = 1, a = 1;

		public Slot (string name) {
			this.name = name;
		}

		public void SetColor (Color c) {
			r = c.r; g = c.g; b = c.b; a = c.a;
		}

		internal object MemberwiseCopy () {
			return MemberwiseClone();
		}
	}

	public class Skin {
		public string Name;
		public List<string> attachments = new List<string>();

		public Skin (string name) {
			Name = name;
		}

		public void Clear () {
			attachments.Clear();
		}
	}
}

namespace Spine.Unity.Modules.AttachmentTools {
	public static class SkinUtilities {
		public static void Append (this Skin destination, Skin source) {
			destination.attachments.AddRange(source.attachments);
		}
	}
}
