/*
 * Turns one text command into simulated device input and steps the player loop until that input is
 * handled. Run dispatches on the first word. Tap and drag get their points from Point, which takes
 * coordinates or an active object's name, then touch down, move and up through PlayerLoop and call
 * Settle. Bad arguments surface as ArgumentException, so the caller can report them and go on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Device input as a user gives it: click, tap, drag, key, wait, show. The tests drive the same calls.
public static class Commands {
	public static void Run(string line) {
		// Expects at least one word; Program skips blank and # lines before calling.
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0]) {
		case "click": Click(Arg(w, 1)); break;
		case "tap": Tap(Point(w, 1)); break;
		// The second point starts at word 3 when the first was given as X Y (drag 10 20 30 40, or
		// drag 10 20 Box), and at word 2 otherwise (drag Box 30 40, drag Box Other).
		case "drag": Drag(Point(w, 1), Point(w, w.Length == 5 || (w.Length == 4 && IsNumber(w[1])) ? 3 : 2)); break;
		case "key":
			if (Arg(w, 1) != "escape") throw new ArgumentException("unknown key " + w[1]);
			PlayerLoop.KeyPress(KeyCode.Escape); Settle(); break;
		case "wait": PlayerLoop.Run(float.Parse(Arg(w, 1), CultureInfo.InvariantCulture)); break;
		case "show": Console.Write(Show()); break;
		default: throw new ArgumentException("unknown command " + w[0]);
		}
	}

	static string Arg(string[] w, int i) {
		if (i >= w.Length) throw new ArgumentException("missing argument");
		return w[i];
	}
	static bool IsNumber(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

	// A screen point: "X Y", or the name of an active object (its position seen through the camera); a touch lands only on the screen.
	static Vector2 Point(string[] w, int i) {
		Vector2 p = IsNumber(Arg(w, i)) ? new Vector2(float.Parse(w[i], CultureInfo.InvariantCulture), float.Parse(Arg(w, i + 1), CultureInfo.InvariantCulture)) : ScreenPoint(Arg(w, i));
		if (p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height) throw new ArgumentException(w[i] + " is off the screen at " + p);
		return p;
	}

	public static Vector2 ScreenPoint(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object " + name);
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	public static void Click(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object " + name);
		// A click that reaches nothing is only logged, not an error, and the frame still advances
		// once.
		if (!EventSystem.Click(go)) PlayerLoop.Log("click " + name + ": nothing reached");
		PlayerLoop.Step();
	}

	public static void Tap(Vector2 at) {
		PlayerLoop.TouchDown(at);
		PlayerLoop.TouchUp(at);
		Settle();
	}

	public static void Drag(Vector2 from, Vector2 to) {
		PlayerLoop.TouchDown(from);
		// Ten moves at 10%, 20% … 100% of the way, so the last move already lands on the release
		// point.
		for (int i = 1; i <= 10; i++) PlayerLoop.TouchMove(Vector2.Lerp(from, to, i / 10f));
		PlayerLoop.TouchUp(to);
		Settle();
	}

	/// <summary>
	/// Steps until the queued input is consumed, then one frame more so whatever that input set off
	/// also runs.
	/// </summary>
	static void Settle() {
		while (PlayerLoop.inputPending) PlayerLoop.Step();
		PlayerLoop.Step();
	}

	// The active objects, their texts and sprites.
	public static string Show() {
		var sb = new StringBuilder();
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.transform.parent == null))
			Show(g, 0, sb);
		return sb.ToString();
	}
	static void Show(GameObject g, int depth, StringBuilder sb) {
		if (!g.activeInHierarchy) return;
		// Each level indents two spaces, so a child Score with text 0 prints as   Score "0"; texts
		// appear quoted and sprite names in brackets.
		sb.Append(new string(' ', depth * 2)).Append(g.name);
		Text text = g.GetComponent<Text>();
		if (text != null && text.enabled) sb.Append(" \"").Append(text.text).Append('"');
		Image image = g.GetComponent<Image>();
		if (image != null && image.enabled && image.sprite != null) sb.Append(" [").Append(image.sprite.name).Append(']');
		SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
		if (sr != null && sr.enabled && sr.sprite != null) sb.Append(" [").Append(sr.sprite.name).Append(']');
		sb.AppendLine();
		foreach (Transform c in g.transform) Show(c.gameObject, depth + 1, sb);
	}
}
