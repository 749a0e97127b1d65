using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Builds objects the way a designer lays them out in the editor.
public static class Make {
	// UI canvases map pixels to world units the way a camera-space canvas does, so UI objects
	// and world objects share the camera's screen mapping.
	public const float PixelsToWorld = 10f / 1080f;

	public static GameObject Obj(string name, Transform parent = null, params Type[] components) {
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static GameObject Obj(string name, Transform parent, float x, float y, params Type[] components) {
		GameObject go = Obj(name, parent, components);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// A UI object: a RectTransform at (x, y) pixels from its parent's centre, w × h pixels big.
	public static GameObject UI(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100, params Type[] components) {
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		var rt = (RectTransform)go.transform;
		rt.anchoredPosition = new Vector2(x, y);
		rt.sizeDelta = new Vector2(w, h);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static GameObject Canvas(string name, Transform parent = null) {
		GameObject go = UI(name, parent, 0, 0, 1920, 1080, typeof(Canvas));
		go.transform.localScale = Vector3.one * PixelsToWorld;
		return go;
	}

	public static Image Image(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100, string sprite = null) {
		Image image = UI(name, parent, x, y, w, h).AddComponent<Image>();
		if (sprite != null) image.sprite = Resources.Load<Sprite>(sprite);
		return image;
	}

	public static Text Text(string name, Transform parent, string text = "", float x = 0, float y = 0) {
		Text t = UI(name, parent, x, y, 300, 60).AddComponent<Text>();
		t.text = text;
		return t;
	}

	// A button wired to the method a designer would pick in the inspector.
	public static Button Button(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0, float w = 100, float h = 100) {
		GameObject go = UI(name, parent, x, y, w, h);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		if (onClick != null) b.onClick.AddListener(onClick);
		return b;
	}

	public static GameObject Prefab(string name, params Type[] components) {
		GameObject go = Resources.MakePrefab(new GameObject(name));
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static GameObject UIPrefab(string name, float w = 100, float h = 100, params Type[] components) {
		GameObject go = Resources.MakePrefab(UI(name, null, 0, 0, w, h));
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}
}
