// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with the lifecycle messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy) found by name as Unity does, destroy at the end of the frame,
// and destroyed objects equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		internal bool mDestroyed;
		internal string mName = "";
		public virtual string name { get { return mName; } set { mName = value; } }

		public static bool operator ==(Object a, Object b) {
			bool an = ReferenceEquals(a, null) || a.mDestroyed, bn = ReferenceEquals(b, null) || b.mDestroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o == null); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && mDestroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Prefabs.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Prefabs.Clone(original); }
		public static void Destroy(Object obj, float t = 0) { Engine.ScheduleDestroy(obj, t); }
		public static void DestroyObject(Object obj, float t = 0) { Engine.ScheduleDestroy(obj, t); }
		/// <summary>
		/// Does nothing here; Engine.Reset destroys these objects along with the rest of the scene.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { }
		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject go in Engine.AllObjects())
				if (go.activeInHierarchy) {
					if (typeof(T) == typeof(GameObject)) return go as T;
					Component c = go.GetComponent(typeof(T));
					if (c != null) return c as T;
				}
			return null;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mInScene;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene) {
			mName = name;
			mInScene = inScene;
			transform = new Transform();
			transform.mGameObject = this;
			mComponents.Add(transform);
			if (inScene) Engine.AddRoot(this);
		}

		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy {
			get { return !mDestroyed && mActiveSelf && (transform.mParent == null || transform.mParent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (mActiveSelf == value) return;
			bool was = activeInHierarchy;
			if (!value && was && mInScene) Engine.Broadcast(this, false);
			if (!value && mInScene) foreach (Collider c in GetComponentsInChildren<Collider>(true)) Physics.Forget(c);
			mActiveSelf = value;
			if (value && activeInHierarchy && mInScene) Engine.Broadcast(this, true);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t) {
			Component c = (Component)Activator.CreateInstance(t, true);
			c.mGameObject = this;
			mComponents.Add(c);
			if (mInScene) Engine.Register(c);
			if (mInScene && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) {
			foreach (Component c in mComponents) if (!c.mDestroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return mComponents.Where(c => !c.mDestroyed && c is T).Cast<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> l = new List<T>();
			foreach (GameObject go in Engine.Tree(this))
				if (includeInactive || go.activeInHierarchy) l.AddRange(go.GetComponents<T>());
			return l.ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool lFound = false;
			foreach (Component c in mComponents.ToArray())
				if (!c.mDestroyed && c is MonoBehaviour) lFound |= Engine.Invoke(c, methodName, value, true);
			// A missing receiver produces a plain log line, whereas Unity logs an error.
			if (!lFound && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.AllObjects()) if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}
	}

	public class Component : Object {
		internal GameObject mGameObject;
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject != null ? mGameObject.transform : null; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return mGameObject.GetComponent(t); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			mGameObject.SendMessage(methodName, value, options);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, null, options); }
	}

	public class Behaviour : Component {
		internal bool mEnabled = true;
		public bool enabled {
			get { return mEnabled; }
			set {
				if (mEnabled == value) return;
				mEnabled = value;
				if (this is MonoBehaviour && mGameObject != null && mGameObject.mInScene && mGameObject.activeInHierarchy)
					Engine.Invoke(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
		public bool isActiveAndEnabled { get { return mEnabled && mGameObject.activeInHierarchy; } }
	}

	public class Coroutine {
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal MonoBehaviour mOwner;
		internal float mWait;
		internal WWW mWWW;
	}

	public class MonoBehaviour : Behaviour {
		internal bool mAwoken, mStarted;
		internal int mOrder;
		/// <summary>
		/// There is no StopCoroutine here: a coroutine ends only when it runs out, or when its
		/// owner is found destroyed or inactive at a step.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { mOwner = this };
			c.mStack.Push(routine);
			Engine.StepCoroutine(c, true);
			return c;
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable {
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return mParent; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p, bool worldPositionStays = true) {
			if (ReferenceEquals(p, mParent)) return;
			Vector3 lPos = position, lScale = lossyScale; Quaternion lRot = rotation;
			bool lWasActive = gameObject.activeInHierarchy;
			if (mParent != null) mParent.mChildren.Remove(this);
			else Engine.RemoveRoot(gameObject);
			mParent = p;
			if (p != null) p.mChildren.Add(this);
			else if (gameObject.mInScene) Engine.AddRoot(gameObject);
			if (worldPositionStays) {
				position = lPos; rotation = lRot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(lScale.x, ps.x), Div(lScale.y, ps.y), Div(lScale.z, ps.z));
			}
			bool lIsActive = gameObject.activeInHierarchy;
			if (gameObject.mInScene && lWasActive != lIsActive) Engine.Broadcast(gameObject, lIsActive);
		}
		static float Div(float a, float b) { return Math.Abs(b) < 1e-6f ? a : a / b; }

		public Vector3 position {
			get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}
		public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		/// <summary>
		/// Scales by lossyScale before rotating, which matches Unity's matrix only while no rotated
		/// parent has a non-uniform scale.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
		}
		public void Translate(Vector3 translation) { position += rotation * translation; }

		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int index) { return mChildren[index]; }
		public Transform Find(string n) {
			Transform t = this;
			foreach (string part in n.Split('/')) {
				t = t.mChildren.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return mChildren.ToList().GetEnumerator(); }
	}

	/// <summary>
	/// The host's side of the engine: the scene, one call a frame, and what Unity does between.
	/// </summary>
	public static class Engine {
		static readonly List<GameObject> sRoots = new List<GameObject>();
		static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static readonly List<Animator> sAnimators = new List<Animator>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> sDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
		static int sOrder;
		public static int frameCount { get; private set; }
		/// <summary>The last exception thrown by a script message.</summary>
		public static Exception lastException;

		internal static void AddRoot(GameObject go) { if (!sRoots.Contains(go)) sRoots.Add(go); }
		internal static void RemoveRoot(GameObject go) { sRoots.Remove(go); }
		internal static IEnumerable<GameObject> Tree(GameObject go) {
			yield return go;
			foreach (Transform c in go.transform.mChildren.ToArray())
				foreach (GameObject g in Tree(c.gameObject)) yield return g;
		}
		internal static IEnumerable<GameObject> AllObjects() { return sRoots.ToArray().SelectMany(Tree).Where(g => !g.mDestroyed); }

		/// <summary>Clears the scene and the engine's state, as a new start of the player.</summary>
		public static void Reset() {
			foreach (GameObject go in AllObjects().ToList()) go.mDestroyed = true;
			foreach (Component c in sBehaviours) c.mDestroyed = true;
			sRoots.Clear(); sBehaviours.Clear(); sAnimators.Clear(); sCoroutines.Clear(); sDestroy.Clear();
			Physics.Reset();
			Time.Reset();
			Input.Reset();
			frameCount = 0;
			lastException = null;
		}

		internal static MethodInfo Find(Type t, string name, Type arg) {
			string key = t.FullName + ":" + name + ":" + (arg == null ? "" : arg.FullName);
			MethodInfo m;
			if (sMethods.TryGetValue(key, out m)) return m;
			for (Type x = t; x != null && x.Assembly != typeof(Engine).Assembly; x = x.BaseType) {
				foreach (MethodInfo mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (mi.Name != name) continue;
					ParameterInfo[] ps = mi.GetParameters();
					if (arg == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(arg)) { m = mi; break; }
				}
				if (m != null) break;
			}
			sMethods[key] = m;
			return m;
		}

		/// <summary>Calls a method by name, with the value where it takes one, or without.</summary>
		internal static bool Invoke(Component c, string name, object value, bool either) {
			MethodInfo m = value != null ? Find(c.GetType(), name, value.GetType()) : null;
			object[] args = m != null ? new[] { value } : null;
			if (m == null && (value == null || either)) m = Find(c.GetType(), name, null);
			if (m == null) return false;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				// As in Unity, an exception in a script is logged and the frame goes on.
				lastException = e.InnerException;
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		internal static void Register(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) { mb.mOrder = sOrder++; sBehaviours.Add(mb); }
			if (c is Animator) sAnimators.Add((Animator)c);
			Physics.Register(c);
		}

		internal static void Wake(Component c) {
			if (c is TextMesh && ((TextMesh)c).text != "") Debug.Log("[" + c.name + "] " + ((TextMesh)c).text);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.mDestroyed) return;
			if (!mb.mAwoken) { mb.mAwoken = true; Invoke(mb, "Awake", null, false); }
			if (mb.mEnabled && !mb.mDestroyed && mb.gameObject.activeInHierarchy) Invoke(mb, "OnEnable", null, false);
		}

		/// <summary>Sends Awake/OnEnable (or OnDisable) down a tree that became active (or inactive).
		/// The subtrees of inactive children are left out: their state did not change.</summary>
		internal static void Broadcast(GameObject root, bool active) {
			foreach (Component c in root.mComponents.ToArray()) {
				if (active) Wake(c);
				else if (c is MonoBehaviour && ((MonoBehaviour)c).mEnabled && ((MonoBehaviour)c).mAwoken) Invoke(c, "OnDisable", null, false);
			}
			foreach (Transform t in root.transform.mChildren.ToArray())
				if (t.gameObject.mActiveSelf) Broadcast(t.gameObject, active);
		}

		/// <summary>Puts a freshly built tree into the scene: registers it and wakes what is active.</summary>
		internal static void Place(GameObject root) {
			List<GameObject> all = Tree(root).ToList();
			foreach (GameObject go in all) go.mInScene = true;
			AddRoot(root);
			foreach (GameObject go in all) foreach (Component c in go.mComponents) Register(c);
			foreach (GameObject go in all)
				if (go.activeInHierarchy) foreach (Component c in go.mComponents.ToArray()) Wake(c);
		}

		internal static void ScheduleDestroy(Object o, float t) {
			if (ReferenceEquals(o, null)) return;
			sDestroy.Add(new KeyValuePair<Object, float>(o, t));
		}

		static void DestroyNow(Object o) {
			if (o.mDestroyed) return;
			GameObject go = o as GameObject;
			if (go != null) {
				if (go.activeInHierarchy) Broadcast(go, false);
				foreach (GameObject g in Tree(go).Reverse().ToList()) {
					foreach (Component c in g.mComponents.ToArray()) {
						if (c is MonoBehaviour && ((MonoBehaviour)c).mAwoken) Invoke(c, "OnDestroy", null, false);
						c.mDestroyed = true;
					}
					g.mDestroyed = true;
				}
				if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
				sRoots.Remove(go);
			} else {
				Component c = o as Component;
				if (c is MonoBehaviour && c.gameObject.activeInHierarchy && ((MonoBehaviour)c).mEnabled) Invoke(c, "OnDisable", null, false);
				if (c is MonoBehaviour && ((MonoBehaviour)c).mAwoken) Invoke(c, "OnDestroy", null, false);
				o.mDestroyed = true;
				if (c != null) c.gameObject.mComponents.Remove(c);
			}
		}

		static bool Live(MonoBehaviour mb) { return !mb.mDestroyed && mb.mEnabled && mb.mAwoken && mb.gameObject.activeInHierarchy; }

		/// <summary>One frame of the player loop, with the frame's time in seconds.</summary>
		public static void Frame(float aDeltaTime) {
			frameCount++;
			Time.Advance(aDeltaTime);
			Input.BeginFrame();
			sBehaviours.RemoveAll(b => b.mDestroyed);
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
				if (!mb.mStarted && Live(mb)) { mb.mStarted = true; Invoke(mb, "Start", null, false); }
			// Physics runs once per frame with the frame's time, and FixedUpdate is never sent,
			// whereas Unity steps physics and FixedUpdate on a fixed timestep.
			Physics.Step();
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
				if (mb.mStarted && Live(mb)) Invoke(mb, "Update", null, false);
			foreach (Coroutine c in sCoroutines.ToArray()) StepCoroutine(c, false);
			sAnimators.RemoveAll(a => a.mDestroyed);
			foreach (Animator a in sAnimators.ToArray()) if (a.isActiveAndEnabled) a.Advance(Time.deltaTime);
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
				if (mb.mStarted && Live(mb)) Invoke(mb, "LateUpdate", null, false);
			for (int i = 0; i < sDestroy.Count; i++) {
				KeyValuePair<Object, float> d = sDestroy[i];
				if (d.Value <= 0) { sDestroy.RemoveAt(i--); DestroyNow(d.Key); }
				else sDestroy[i] = new KeyValuePair<Object, float>(d.Key, d.Value - Time.deltaTime);
			}
			Input.EndFrame();
		}

		internal static void StepCoroutine(Coroutine c, bool first) {
			if (!first) {
				if (c.mOwner.mDestroyed || !c.mOwner.gameObject.activeInHierarchy) { sCoroutines.Remove(c); return; }
				if (c.mWait > 0) { c.mWait -= Time.deltaTime; if (c.mWait > 0) return; }
				if (c.mWWW != null && !c.mWWW.isDone) return;
			}
			c.mWait = 0; c.mWWW = null;
			while (c.mStack.Count > 0) {
				IEnumerator e = c.mStack.Peek();
				if (!e.MoveNext()) { c.mStack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { c.mStack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) c.mWait = ((WaitForSeconds)y).mSeconds;
				if (y is WWW) c.mWWW = (WWW)y;
				if (!sCoroutines.Contains(c)) sCoroutines.Add(c);
				return;
			}
			sCoroutines.Remove(c);
		}
	}

	public class WaitForSeconds {
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
}
