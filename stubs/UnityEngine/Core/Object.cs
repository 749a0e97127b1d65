// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		[NonSerialized] internal bool destroyed, destroyQueued;
		[NonSerialized] string objName;
		static int nextId;
		[NonSerialized] int id = ++nextId;

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().Name + ")";

		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && IsNull(this);
		public override int GetHashCode() => id;

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			if (t > 0) { PlayerLoop.Later(t, () => Destroy(obj)); return; }
			if (obj.destroyQueued) return;
			obj.destroyQueued = true;
			PlayerLoop.destroyQueue.Add(obj);
		}
		internal virtual void DestroyNow() { destroyed = true; }

		/// <summary>
		/// This stub marks the root of the target's hierarchy as kept, so a child object works too;
		/// Unity only honours root objects and warns for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (GameObject go in GameObject.all) {
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original) => Instantiate(original, null, false);
		public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) {
			Object o = Clone(original, parent, instantiateInWorldSpace, null, null);
			return o;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate(original, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldSpace) where T : Object => (T)Instantiate((Object)original, parent, worldSpace);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

		static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Objects that are neither GameObjects nor components, such as textures or text
			// assets, come back as the same instance here, unlike Unity, which instantiates a
			// copy.
			if (source == null) return original;
			var map = new Dictionary<object, object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			Transform t = copy.transform;
			if (parent != null) t.SetParent(parent, worldSpace && !position.HasValue);
			if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
			else if (worldSpace && parent == null) { t.position = source.transform.position; t.rotation = source.transform.rotation; }
			copy.Activate();
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map) {
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0], true);
			map[src] = go;
			map[src.transform] = go.transform;
			go.activeSelfField = src.activeSelfField; go.tag = src.tag; go.layer = src.layer;
			src.transform.CopyTo(go.transform);
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(nc, false);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children.ToList())
				CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] Fields(Type t) {
			if (fieldCache.TryGetValue(t, out var f)) return f;
			var list = new List<FieldInfo>();
			// Every instance field not marked NonSerialized is copied, private ones included,
			// whereas Unity's Instantiate copies only public or SerializeField fields.
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				list.AddRange(b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => !x.IsNotSerialized));
			return fieldCache[t] = list.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
		}

		// References into the cloned hierarchy point at the clone; lists, arrays, delegates and
		// [Serializable] values are copied, anything else is shared as Unity's serializer would.
		static object CloneValue(object v, Dictionary<object, object> map, int depth) {
			if (v == null || depth > 8) return v;
			if (map.TryGetValue(v, out var m)) return m;
			Type t = v.GetType();
			if (v is Object || t.IsValueType || v is string) return v;
			// Delegates are copied here, and parts whose target is in the cloned hierarchy are
			// rebound to that target's clone; Unity does not copy delegate fields when
			// instantiating.
			if (v is Delegate d) {
				Delegate result = null;
				foreach (Delegate part in d.GetInvocationList())
					result = Delegate.Combine(result, part.Target != null && map.TryGetValue(part.Target, out var target) && !part.Method.IsStatic
						? Delegate.CreateDelegate(t, target, part.Method) : part);
				return result;
			}
			if (v is Array a) {
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(CloneValue(e, map, depth + 1));
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && t.GetConstructor(Type.EmptyTypes) != null) {
				object n = Activator.CreateInstance(t);
				map[v] = n;
				foreach (FieldInfo f in Fields(t)) f.SetValue(n, CloneValue(f.GetValue(v), map, depth + 1));
				return n;
			}
			// Any other reference value, such as a Dictionary, ends up shared by the original and
			// the clone; Unity leaves such fields at the clone's own initial value.
			return v;
		}
	}

	public sealed class GameObject : Object {
		internal static readonly List<GameObject> registry = new List<GameObject>();
		internal static IEnumerable<GameObject> all => registry.Where(g => !g.destroyed && !g.isAsset).ToList();
		internal static bool buildingScene;

		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfField = true, keep, assetRoot;
		public Transform transform { get; private set; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public GameObject gameObject => this;
		/// <summary>
		/// This stub always returns the active scene; Unity returns the scene the object belongs
		/// to.
		/// </summary>
		public Scene scene => SceneManager.GetActiveScene();

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] types) : this(name, types, false) { }
		internal GameObject(string name, Type[] types, bool cloning) {
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform, false);
			registry.Add(this);
			foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		internal bool isAsset => transform.root.gameObject.assetRoot;
		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy => !destroyed && activeSelfField && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			if (value == activeSelfField) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			if (was && !activeInHierarchy) Deactivate();
			else Activate();
		}

		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach (Transform c in transform.children.ToList()) foreach (GameObject g in c.gameObject.Tree()) yield return g;
		}

		// Awake (once) and OnEnable for every component that has become active in the hierarchy.
		internal void Activate() {
			if (buildingScene || !activeInHierarchy) return;
			foreach (GameObject g in Tree().ToList()) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToList()) c.Wake();
			}
		}

		internal void Deactivate() {
			foreach (GameObject g in Tree().ToList())
				foreach (Component c in g.components.ToList()) c.Sleep();
		}

		internal void Attach(Component c, bool wake) {
			c.gameObject = this;
			components.Add(c);
			if (wake && !buildingScene && activeInHierarchy) c.Wake();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			if (type == typeof(RectTransform)) {
				if (!(transform is RectTransform)) {
					var rt = new RectTransform();
					transform.CopyTo(rt);
					Transform old = transform;
					rt.gameObject = this;
					components[components.IndexOf(old)] = rt;
					transform = rt;
					if (old.parent != null) { int i = old.parent.children.IndexOf(old); old.parent.children[i] = rt; rt.parentField = old.parent; }
					foreach (Transform ch in old.children) { ch.parentField = rt; rt.children.Add(ch); }
				}
				return transform;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (r != null && GetComponent(r) == null) AddComponent(r);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c, true);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool includeInactive, List<T> list) {
			if (!includeInactive && !g.activeInHierarchy) return;
			list.AddRange(g.GetComponents<T>());
			foreach (Transform c in g.transform.children.ToList()) Collect(c.gameObject, includeInactive, list);
		}
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !(c is Object o && IsNull(o))) return c;
			}
			return default(T);
		}
		public bool CompareTag(string t) => tag == t;

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// This stub ignores options, so a message that no component handles passes silently; under
		/// RequireReceiver, Unity logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			foreach (Component c in components.ToList())
				if (!c.destroyed && !(c is Behaviour b && !b.enabled)) c.Call(methodName, value);
		}

		public static GameObject Find(string name) {
			if (name.Contains('/')) {
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject g in all)
					if (g.transform.parent == null && g.name == parts[0]) {
						Transform t = g.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal override void DestroyNow() {
			if (destroyed) return;
			foreach (GameObject g in Tree().Reverse().ToList()) {
				foreach (Component c in g.components.ToList()) c.DestroyNow();
				g.destroyed = true;
				registry.Remove(g);
			}
			transform.SetParentRaw(null);
		}
	}

	public class Component : Object {
		[NonSerialized] GameObject owner;
		[NonSerialized] internal bool awoken, enabledCalled, started;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform => owner?.transform;
		public override string name { get { return owner?.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
		public bool CompareTag(string t) => owner.tag == t;
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessage(methodName, value, options); }

		internal bool live => !destroyed && owner != null && owner.activeInHierarchy && (!(this is Behaviour b) || b.enabled);

		internal void Wake() {
			if (destroyed) return;
			if (!awoken) { awoken = true; Call("Awake"); }
			if (!enabledCalled && live) { enabledCalled = true; Call("OnEnable"); }
		}
		internal void Sleep() {
			if (this is MonoBehaviour mb) mb.StopAllCoroutines();
			if (enabledCalled) { enabledCalled = false; Call("OnDisable"); }
		}
		internal override void DestroyNow() {
			if (destroyed) return;
			if (enabledCalled) { enabledCalled = false; Call("OnDisable"); }
			if (this is MonoBehaviour mb) mb.StopAllCoroutines();
			if (awoken) Call("OnDestroy");
			destroyed = true;
			if (!(this is Transform)) owner.components.Remove(this);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Method(Type type, string name) {
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (Type t = type; t != null && t != typeof(Component) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}
		internal bool Has(string name) => Method(GetType(), name) != null;
		internal object Call(string name, object arg = null) {
			MethodInfo m = Method(GetType(), name);
			if (m == null) return null;
			try {
				return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				PlayerLoop.Error(e.InnerException);
				return null;
			}
		}
	}

	public class Behaviour : Component {
		[NonSerialized] bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (gameObject == null || !gameObject.activeInHierarchy) return;
				if (value) Wake();
				else if (enabledCalled) { enabledCalled = false; Call("OnDisable"); }
			}
		}
		public bool isActiveAndEnabled => live;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.Start(this, routine);
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
		public void StopCoroutine(IEnumerator routine) { PlayerLoop.Stop(this, routine); }
		public void StopAllCoroutines() { PlayerLoop.Stop(this, null); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
	public sealed class HideInInspector : Attribute { }
}
