/*
 * At Start, tints the whole skeleton with one colour, then colours individual slots by name. Slot
 * names that are not found are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity.Examples {

	public class SkeletonColorInitialize : MonoBehaviour {
		public Color skeletonColor = Color.white;
		public List<SlotSettings> slotSettings = new List<SlotSettings>();

		[System.Serializable]
		public class SlotSettings {
			[SpineSlot()]
			public string slot = string.Empty;
			public Color color = Color.white;			
		}

		void Start () {
			ApplySettings();
		}

		void ApplySettings () {
			var c = GetComponent<ISkeletonComponent>();
			if (c != null) {
				var s = c.Skeleton;
				s.SetColor(skeletonColor);

				foreach (var setting in slotSettings) {
					// An empty slot name is allowed by default; it is simply skipped when no slot
					// matches.
					var slot = s.FindSlot(setting.slot);
					if (slot != null) slot.SetColor(setting.color);
				}
			}
		}
	}
}
