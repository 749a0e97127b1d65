// Stand-in for the Unity engine's Animator, StateMachineBehaviour and AnimatorStateInfo: named states with clip lengths, no curves.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		class State {
			public string name;
			public float length;
			public StateMachineBehaviour[] behaviours;
		}

		List<State> states = new List<State>();
		public float speed = 1f;
		[NonSerialized] State current;
		[NonSerialized] float timeLeft;
		[NonSerialized] bool defaultEnded;

		/// <summary>
		/// For the host: registers a state whose clip lasts length seconds (0: loops, never ends).
		/// The first state is the default one, played when the animator is enabled. When a clip ends,
		/// its behaviours get OnStateExit and the animator goes back to the default state; when the
		/// default state itself ends, the animator stays idle.
		/// </summary>
		public void AddState(string name, float length, params StateMachineBehaviour[] behaviours) {
			states.Add(new State { name = name, length = length, behaviours = behaviours });
		}

		/// <summary>Plays a state from its start; the same state again goes on. Leaving a state exits it.</summary>
		public void Play(string stateName) {
			if (current != null && current.name == stateName)
				return;
			State left = current;
			Enter(states.Find(s => s.name == stateName) ?? new State { name = stateName, behaviours = new StateMachineBehaviour[0] });
			if (left != null)
				Exit(left);
		}

		void OnEnable() {
			current = null;
			defaultEnded = false;
		}

		void Update() {
			if (current == null) {
				if (defaultEnded || states.Count == 0)
					return;
				Enter(states[0]);
			}
			if (current.length <= 0f)
				return;
			timeLeft -= Time.deltaTime * speed;
			if (timeLeft > 0f)
				return;
			State ended = current;
			current = null;
			defaultEnded = ended == states[0];
			Exit(ended);
		}

		void Enter(State state) {
			current = state;
			timeLeft = state.length;
		}

		void Exit(State state) {
			foreach (StateMachineBehaviour behaviour in state.behaviours)
				behaviour.OnStateExit(this, new AnimatorStateInfo(state.name, state.length), 0);
		}
	}

	public abstract class StateMachineBehaviour : Object {
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo {
		readonly string name;
		public float length { get; }

		internal AnimatorStateInfo(string name, float length) {
			this.name = name;
			this.length = length;
		}

		public bool IsName(string name) { return this.name == name; }
	}
}
