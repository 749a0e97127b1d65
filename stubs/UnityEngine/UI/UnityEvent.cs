// Stand-in for the Unity engine's UnityEvent and UnityAction (UnityEngine.Events).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	/// <summary>Serializable, so Instantiate copies its calls; a method of the cloned hierarchy then
	/// calls the clone's, as a designer's wiring does.</summary>
	[Serializable]
	public class UnityEvent {
		List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }

		public void Invoke() {
			foreach (UnityAction call in calls.ToArray())
				call();
		}
	}
}
