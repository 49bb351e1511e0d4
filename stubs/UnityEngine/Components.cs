// Stand-in for the Unity engine's built-in components: colliders with trigger and raycast
// physics, 2-D collider bounds, the Animator state machine, the orthographic Camera, renderers,
// texts (each change of a shown text is printed: the console is the screen here), particles,
// meshes and textures. Only what src/ calls; art is blank.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider : Component {
		internal bool mColliderEnabled = true;
		/// <summary>A collider switched off forgets what it touched: on again, it enters anew.</summary>
		public bool enabled { get { return mColliderEnabled; } set { mColliderEnabled = value; if (!value) Physics.Forget(this); } }
		/// <summary>
		/// Colliders start as triggers here, whereas Unity's default for isTrigger is false.
		/// Physics.Step never reads this field, so solid colliders also get OnTriggerEnter.
		/// </summary>
		public bool isTrigger = true;
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
		internal bool Live { get { return enabled && !mDestroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// Overlaps and raycasts use this axis-aligned box around the rotated box, not the box
		/// itself as in Unity, so a rotated collider also touches in the empty space near its
		/// corners.
		/// </summary>
		internal override Bounds WorldBounds() {
			Quaternion r = transform.rotation;
			Vector3 h = Vector3.Scale(transform.lossyScale, size) * 0.5f, e = Vector3.zero;
			foreach (Vector3 axis in new[] { new Vector3(h.x, 0, 0), new Vector3(0, h.y, 0), new Vector3(0, 0, h.z) }) {
				Vector3 a = r * axis;
				e += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
			}
			return new Bounds(transform.TransformPoint(center), e * 2);
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// A sphere counts as the cube around it, so objects near the cube's corners touch here but
		/// not in Unity.
		/// </summary>
		internal override Bounds WorldBounds() {
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * r));
		}
	}

	public class Collider2D : Behaviour {
		public Vector2 offset;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				// The size ignores the transform's rotation, whereas Unity's bounds grow to hold a
				// rotated box.
				return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}

	public class PolygonCollider2D : Collider2D {
		public Vector2[] points = new Vector2[0];
		/// <summary>
		/// The index is ignored and there is only one path, whereas Unity keeps a separate point
		/// list for each path index.
		/// </summary>
		public Vector2[] GetPath(int index) { return (Vector2[])points.Clone(); }
		public void SetPath(int index, Vector2[] p) { points = (Vector2[])p.Clone(); }
		public override Bounds bounds {
			get {
				if (points.Length == 0) return base.bounds;
				Vector3[] w = points.Select(p => transform.TransformPoint(p)).ToArray();
				Vector3 min = new Vector3(w.Min(p => p.x), w.Min(p => p.y)), max = new Vector3(w.Max(p => p.x), w.Max(p => p.y));
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public static class Physics {
		static readonly List<Collider> sColliders = new List<Collider>();
		static readonly HashSet<long> sTouching = new HashSet<long>();
		static readonly Dictionary<Collider, int> sIds = new Dictionary<Collider, int>();

		internal static void Reset() { sColliders.Clear(); sTouching.Clear(); sIds.Clear(); }
		internal static void Register(Component c) {
			Collider col = c as Collider;
			if (col != null) { sIds[col] = sIds.Count; sColliders.Add(col); }
		}

		internal static void Forget(Collider c) {
			int id;
			if (sIds.TryGetValue(c, out id)) sTouching.RemoveWhere(k => (int)(k >> 32) == id || (int)(uint)k == id);
		}

		/// <summary>Sends OnTriggerEnter to both objects when two live colliders start to overlap.</summary>
		internal static void Step() {
			// Unlike Unity, no Rigidbody is needed and only OnTriggerEnter is ever sent: there is
			// no OnTriggerStay or OnTriggerExit, and a collider that is disabled or deactivated
			// drops its contacts silently.
			sColliders.RemoveAll(c => c.mDestroyed);
			List<Collider> live = sColliders.Where(c => c.Live).ToList();
			List<Bounds> b = live.Select(c => c.WorldBounds()).ToList();
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider, Collider>> enter = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++) {
					if (live[i].gameObject == live[j].gameObject || !b[i].Intersects(b[j])) continue;
					int a = sIds[live[i]], c = sIds[live[j]];
					long key = ((long)Math.Min(a, c) << 32) | (uint)Math.Max(a, c);
					now.Add(key);
					if (!sTouching.Contains(key)) enter.Add(new KeyValuePair<Collider, Collider>(live[i], live[j]));
				}
			sTouching.Clear();
			sTouching.UnionWith(now);
			foreach (KeyValuePair<Collider, Collider> p in enter) {
				if (!p.Key.Live || !p.Value.Live) continue;
				Send(p.Key, p.Value);
				if (p.Key.Live && p.Value.Live) Send(p.Value, p.Key);
			}
		}
		static void Send(Collider to, Collider other) {
			foreach (Component c in to.gameObject.mComponents.ToArray())
				if (c is MonoBehaviour && !c.mDestroyed) Engine.Invoke(c, "OnTriggerEnter", other, false);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			bool lHit = false;
			// A ray that starts inside a collider's box hits it at distance 0, whereas Unity's
			// raycasts do not detect colliders that contain their origin.
			foreach (Collider c in sColliders.Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0)) {
				float d;
				if (Slab(ray, c.WorldBounds(), out d) && d <= maxDistance && (!lHit || d < hitInfo.distance)) {
					lHit = true;
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
				}
			}
			return lHit;
		}
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) {
			RaycastHit h;
			return Raycast(ray, out h, maxDistance, layerMask);
		}
		static bool Slab(Ray r, Bounds b, out float dist) {
			float tmin = 0, tmax = float.MaxValue;
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
			float[] mn = { b.min.x, b.min.y, b.min.z }, mx = { b.max.x, b.max.y, b.max.z };
			dist = 0;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < mn[i] || o[i] > mx[i]) return false; continue; }
				float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return false;
			}
			dist = tmin;
			return true;
		}
	}

	public static class Physics2D {
		public static Collider2D OverlapPoint(Vector2 point) {
			// A polygon is tested as its bounding box, not its outline as in Unity. There is no
			// layer mask, and the first match in scene order is returned.
			foreach (GameObject go in Engine.AllObjects())
				if (go.activeInHierarchy)
					foreach (Collider2D c in go.GetComponents<Collider2D>())
						if (c.enabled) { Bounds b = c.bounds; b.size = new Vector3(b.size.x, b.size.y, 1e6f); if (b.Contains(new Vector3(point.x, point.y, b.center.z))) return c; }
			return null;
		}
	}

	public static class LayerMask {
		static readonly string[] sLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(sLayers, layerName); }
	}

	public struct AnimatorStateInfo {
		internal int mHash;
		internal float mTime;
		public int fullPathHash { get { return mHash; } }
		public float normalizedTime { get { return mTime; } }
		public bool IsName(string name) { return Animator.StringToHash(name) == mHash; }
	}

	/// <summary>
	/// States are full paths ("Base Layer.Idle"); a state lasts one second at speed 1. The prefab
	/// gives the layers' names, the entry state of each, and the automatic transitions as
	/// "From>To" pairs taken when the state's normalizedTime reaches 1.
	/// </summary>
	public class Animator : Behaviour {
		static readonly Dictionary<int, string> sNames = new Dictionary<int, string>();
		public string[] layers = { "Base Layer" };
		public string[] entryStates = new string[0];
		public string[] transitions = new string[0];
		public float speed = 1;
		internal int[] mState;
		internal float[] mTime;
		readonly Dictionary<string, object> mParameters = new Dictionary<string, object>();

		public static int StringToHash(string name) {
			int h = 0;
			foreach (char ch in name) h = unchecked(h * 31 + ch);
			sNames[h] = name;
			return h;
		}
		void Init() {
			if (mState != null && mState.Length == layers.Length) return;
			mState = new int[layers.Length]; mTime = new float[layers.Length];
			for (int i = 0; i < layers.Length && i < entryStates.Length; i++) mState[i] = StringToHash(entryStates[i]);
		}
		int LayerOf(int hash) {
			string n;
			if (!sNames.TryGetValue(hash, out n)) return 0;
			int i = Array.IndexOf(layers, n.Split('.')[0]);
			return i < 0 ? 0 : i;
		}
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0); }
		public void Play(int stateNameHash, int layer, float normalizedTime) {
			Init();
			int l = layer < 0 ? LayerOf(stateNameHash) : layer;
			mState[l] = stateNameHash; mTime[l] = normalizedTime;
		}
		/// <summary>
		/// Jumps to the state at once, whereas Unity blends into it over the given part of the
		/// state's length.
		/// </summary>
		public void CrossFade(int stateHashName, float normalizedTransitionDuration) { Play(stateHashName); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			Init();
			if (layerIndex >= mState.Length) return new AnimatorStateInfo();
			return new AnimatorStateInfo { mHash = mState[layerIndex], mTime = mTime[layerIndex] };
		}
		/// <summary>
		/// Parameters are only stored here; no transition reads them, whereas Unity's transitions
		/// can be conditioned on them.
		/// </summary>
		public void SetFloat(string name, float value) { mParameters[name] = value; }
		public void SetBool(string name, bool value) { mParameters[name] = value; }
		public void SetInteger(string name, int value) { mParameters[name] = value; }

		internal void Advance(float dt) {
			Init();
			for (int l = 0; l < mState.Length; l++) {
				mTime[l] += dt * speed;
				if (mTime[l] < 1) continue;
				string from;
				if (!sNames.TryGetValue(mState[l], out from)) continue;
				foreach (string t in transitions) {
					string[] p = t.Split('>');
					if (p[0] == from) { mState[l] = StringToHash(p[1]); mTime[l] = 0; break; }
				}
			}
		}
	}

	public class Animation : Behaviour { }

	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main {
			get {
				foreach (GameObject go in Engine.AllObjects())
					if (go.activeInHierarchy && go.tag == "MainCamera") { Camera c = go.GetComponent<Camera>(); if (c != null) return c; }
				return null;
			}
		}
		/// <summary>
		/// Camera rotation and the orthographic flag are ignored, so every camera projects as an
		/// unrotated orthographic one.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 l = p - transform.position;
			return new Vector3(l.x / (2 * orthographicSize * aspect) + 0.5f, l.y / (2 * orthographicSize) + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (s.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + s.z);
		}
	}

	public class Material : Object {
		public Color color = Color.white;
	}
	public class MaterialPropertyBlock {
		internal readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
		public void SetTexture(string name, Texture value) { mTextures[name] = value; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
		public string sortingLayerName = "Default";
		internal MaterialPropertyBlock mBlock;
		public void SetPropertyBlock(MaterialPropertyBlock properties) { mBlock = properties; }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class Sprite : Object { }

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public void RecalculateBounds() { }
	}
	public class MeshFilter : Component {
		public Mesh mesh = new Mesh();
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	/// <summary>Its text is printed when it is shown and at each change while shown.</summary>
	public class TextMesh : Component {
		string mText = "";
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public string text {
			get { return mText; }
			set {
				if (mText == value) return;
				mText = value;
				if (gameObject != null && gameObject.mInScene && gameObject.activeInHierarchy) Debug.Log("[" + name + "] " + value);
			}
		}
	}

	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement {
		string mText = "";
		public string text {
			get { return mText; }
			set { if (mText != value) { mText = value; Debug.Log("[" + name + "] " + value); } }
		}
	}
	public class GUITexture : GUIElement {
		public Texture texture;
	}

	public class Texture : Object { }
	public enum TextureFormat { RGB24, RGBA32, RGB565 }
	public class Texture2D : Texture {
		public int width, height;
		internal byte[] mData;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		/// <summary>
		/// The bytes are kept as given, not decoded: width and height stay as built, any non-empty
		/// data counts as loaded, and EncodeToPNG hands the same bytes back instead of encoding
		/// pixels.
		/// </summary>
		public bool LoadImage(byte[] data) { mData = data; return data != null && data.Length > 0; }
		public byte[] EncodeToPNG() { return mData ?? new byte[0]; }
	}

	public class ParticleSystem : Component {
		public float duration = 1;
		public float emissionRate = 10;
		public bool enableEmission = true;
		public bool loop;
		public float startDelay;
		public float startLifetime = 1;
	}
}
