// Stand-in for the Mixpanel analytics SDK (mixpanel): records and prints what is tracked, sends nothing.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace mixpanel.detail {
	/// <summary>
	/// A property value (string, int, bool, float, double) or, made with new, a set of properties.
	/// </summary>
	public class Value {
		internal object data;
		internal Dictionary<string, object> properties = new Dictionary<string, object>();

		public Value () {}

		private Value (object data) {
			this.data = data;
		}

		public Value this[string key] {
			set { properties[key] = value == null ? null : value.data; }
		}

		public static implicit operator Value (string v) { return new Value(v); }
		public static implicit operator Value (int v) { return new Value(v); }
		public static implicit operator Value (bool v) { return new Value(v); }
		public static implicit operator Value (float v) { return new Value(v); }
		public static implicit operator Value (double v) { return new Value(v); }

		internal static string Show (object v) {
			if (v is string) return "\"" + v + "\"";
			if (v is bool) return (bool)v ? "true" : "false";
			return v == null ? "null" : System.Convert.ToString(v, CultureInfo.InvariantCulture);
		}
	}
}

namespace mixpanel {
	public class Value : detail.Value {}

	public class Mixpanel : MonoBehaviour {
		public string token;
		public string debugToken;

		// Every tracked event in order with its own properties (plain strings, ints, bools, floats,
		// doubles); registered holds the super properties. Cleared on PlayerLoop.reset.
		public static List<(string name, Dictionary<string, object> properties)> tracked = new List<(string, Dictionary<string, object>)>();
		public static Dictionary<string, object> registered = new Dictionary<string, object>();

		static Mixpanel () {
			PlayerLoop.reset += () => {
				tracked.Clear();
				registered.Clear();
			};
		}

		public static void Track (string eventName) {
			Track(eventName, new Value());
		}

		public static void Track (string eventName, Value properties) {
			// Only the event's own properties are stored. The super properties in registered are
			// not merged in, whereas Mixpanel adds registered super properties to every event it
			// tracks.
			var props = new Dictionary<string, object>(properties.properties);
			tracked.Add((eventName, props));
			PlayerLoop.Log("mixpanel: " + eventName + " {" + string.Join(", ", props.Select(p => "\"" + p.Key + "\": " + detail.Value.Show(p.Value))) + "}");
		}

		public static void Register (string key, detail.Value value) {
			registered[key] = value.data;
			PlayerLoop.Log("mixpanel: register " + key + " = " + detail.Value.Show(value.data));
		}

		public static void FlushQueue () {
			PlayerLoop.Log("mixpanel: flush (" + tracked.Count + " events kept, none sent)");
		}

		public static class people {
			public static Dictionary<string, object> properties = new Dictionary<string, object>();
			public static List<double> charges = new List<double>();

			static people () {
				PlayerLoop.reset += () => {
					properties.Clear();
					charges.Clear();
				};
			}

			public static void Set (string key, detail.Value value) {
				properties[key] = value.data;
				PlayerLoop.Log("mixpanel: people set " + key + " = " + detail.Value.Show(value.data));
			}

			public static void TrackCharge (double amount) {
				charges.Add(amount);
				PlayerLoop.Log("mixpanel: people charge " + detail.Value.Show(amount));
			}
		}
	}
}
