// Stand-in for the Unity engine's UI layout groups GridLayoutGroup and HorizontalLayoutGroup (UnityEngine.UI).
using System.Collections.Generic;

namespace UnityEngine.UI {
	/// <summary>While enabled, places its active children (their local positions) every frame.</summary>
	public abstract class LayoutGroup : Behaviour {
		void LateUpdate() {
			List<Transform> children = new List<Transform>();
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf)
					children.Add(child);
			Place(children);
		}

		protected abstract void Place(List<Transform> children);
	}

	/// <summary>A row from the left edge of its rect, vertically centred.</summary>
	public class HorizontalLayoutGroup : LayoutGroup {
		public float spacing;

		protected override void Place(List<Transform> children) {
			RectTransform rect = transform as RectTransform;
			float x = rect != null ? rect.rect.xMin : 0f;
			foreach (Transform child in children) {
				RectTransform childRect = child as RectTransform;
				float width = childRect != null ? childRect.sizeDelta.x : 0f;
				child.localPosition = new Vector3(x + width / 2, 0f, child.localPosition.z);
				x += width + spacing;
			}
		}
	}

	/// <summary>Cells of cellSize in constraintCount rows, filled row by row, centred on the group.</summary>
	public class GridLayoutGroup : LayoutGroup {
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing;
		/// <summary>The number of rows (Memory sets its levels' row count here).</summary>
		public int constraintCount = 2;

		protected override void Place(List<Transform> children) {
			if (children.Count == 0)
				return;
			int columns = (children.Count + Mathf.Max(1, constraintCount) - 1) / Mathf.Max(1, constraintCount);
			int rows = (children.Count + columns - 1) / columns;
			for (int i = 0; i < children.Count; i++) {
				float x = (i % columns - (columns - 1) / 2f) * (cellSize.x + spacing.x);
				float y = ((rows - 1) / 2f - i / columns) * (cellSize.y + spacing.y);
				if (children[i] is RectTransform childRect)
					childRect.sizeDelta = cellSize;
				children[i].localPosition = new Vector3(x, y, children[i].localPosition.z);
			}
		}
	}
}
