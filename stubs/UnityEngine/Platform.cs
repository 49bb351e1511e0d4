// Stand-in for the Unity engine's platform services: Time, Input (set by the host for each frame),
// Screen, Application and SystemInfo (set by the host), Debug (the console), WWW (a real HTTP
// GET), the Android bridge (answers as a device without the game's Java plug-in), Social, and the
// namespaces that src/ imports without using.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		internal static void Advance(float dt) {
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}
		internal static void Reset() { timeScale = 1; deltaTime = unscaledDeltaTime = time = 0; }
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class SystemInfo {
		public static DeviceType deviceType = DeviceType.Desktop;
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor = false;
		public static string persistentDataPath = ".";
		public static string dataPath = ".";
		/// <summary>The last address given to OpenURL (the host has no browser).</summary>
		public static string lastOpenedURL;
		public static void OpenURL(string url) {
			lastOpenedURL = url;
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Writes to the same console stream as Log, with none of the error marking Unity gives.
		/// </summary>
		public static void LogError(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Does nothing here; in Unity it pauses the editor.
		/// </summary>
		public static void Break() { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum KeyCode { None, Space, Escape, LeftArrow, RightArrow, LeftControl }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
		public int fingerId;
	}

	/// <summary>
	/// The host presses keys (for a time) and taps screen points; a tap is down in one frame and up
	/// in the next. Touches are reported only where the device is not a desktop.
	/// </summary>
	public static class Input {
		static readonly Dictionary<KeyCode, float> sHeld = new Dictionary<KeyCode, float>();
		static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();
		static readonly Queue<Vector2> sTaps = new Queue<Vector2>();
		static readonly List<Touch> sTouches = new List<Touch>();
		static bool sMouse, sMouseDown, sMouseUp;
		static Vector2? sTapUp;
		public static Vector3 mousePosition { get; private set; }

		public static void HoldKey(KeyCode key, float seconds) {
			if (!sHeld.ContainsKey(key)) sDown.Add(key);
			sHeld[key] = seconds;
		}
		public static void Tap(float x, float y) { sTaps.Enqueue(new Vector2(x, y)); }

		internal static void BeginFrame() {
			sTouches.Clear();
			if (sTapUp.HasValue) {
				sTouches.Add(new Touch { phase = TouchPhase.Ended, position = sTapUp.Value });
				sMouse = false; sMouseUp = true; sTapUp = null;
			} else if (sTaps.Count > 0) {
				Vector2 p = sTaps.Dequeue();
				sTouches.Add(new Touch { phase = TouchPhase.Began, position = p });
				mousePosition = p; sMouse = true; sMouseDown = true; sTapUp = p;
			}
		}
		internal static void EndFrame() {
			sDown.Clear(); sUp.Clear(); sMouseDown = sMouseUp = false;
			foreach (KeyCode k in sHeld.Keys.ToList()) {
				sHeld[k] -= Time.unscaledDeltaTime;
				if (sHeld[k] <= 0) { sHeld.Remove(k); sUp.Add(k); }
			}
		}
		internal static void Reset() { sHeld.Clear(); sDown.Clear(); sUp.Clear(); sTaps.Clear(); sTouches.Clear(); sMouse = sMouseDown = sMouseUp = false; sTapUp = null; }

		public static bool GetKey(KeyCode key) { return sHeld.ContainsKey(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return sUp.Contains(key); }
		/// <summary>
		/// Ignores buttonName: true while a tap holds the mouse or LeftControl is held, where Unity
		/// reads the named button from the input settings.
		/// </summary>
		public static bool GetButton(string buttonName) { return sMouse || GetKey(KeyCode.LeftControl); }
		public static bool GetMouseButton(int button) { return button == 0 && sMouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && sMouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && sMouseUp; }
		public static int touchCount { get { return SystemInfo.deviceType == DeviceType.Desktop ? 0 : sTouches.Count; } }
		public static Touch GetTouch(int index) { return sTouches[index]; }
	}

	/// <summary>A real HTTP GET, done in the background; a coroutine waits for isDone.</summary>
	public class WWW {
		static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task mTask;
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return mTask.IsCompleted; } }
		public WWW(string url) {
			mTask = Task.Run(async () => {
				try {
					HttpResponseMessage r = await sClient.GetAsync(url);
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
					else bytes = await r.Content.ReadAsByteArrayAsync();
				} catch (Exception e) {
					error = e.Message;
				}
			});
		}
	}

	public class AndroidJavaObject {
		protected readonly string mClassName;
		public AndroidJavaObject(string className, params object[] args) { mClassName = className; }
		/// <summary>
		/// Every call and field read ends here: it logs and returns default(T), that is null, 0 or
		/// false, where Unity on a device runs the Java member.
		/// </summary>
		T Answer<T>(string what) {
			Debug.Log("AndroidJava: " + mClassName + "." + what + " answers nothing here");
			return default(T);
		}
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public void Call(string methodName, params object[] args) { Answer<object>(methodName); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { Answer<object>(methodName); }
		/// <summary>The player's own class exists on a device: its activity is an object.</summary>
		public T GetStatic<T>(string fieldName) {
			if (mClassName == "com.unity3d.player.UnityPlayer" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			return Answer<T>(fieldName);
		}
	}
	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
	public static class AndroidJNI {
		/// <summary>
		/// Always zero here; on a device Unity returns a reference to the named Java class.
		/// </summary>
		public static IntPtr FindClass(string name) { return IntPtr.Zero; }
		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
		public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID) { return 0; }
	}

	public static class Social {
		/// <summary>
		/// Null until the host sets it, so localUser and ReportScore throw before then; Unity
		/// supplies a default platform.
		/// </summary>
		public static SocialPlatforms.ISocialPlatform Active;
		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, System.Action<bool> callback);
	}
	public interface ILocalUser {
		void Authenticate(System.Action<bool> callback);
	}
}

namespace UnityEngine.iOS {
	public enum DeviceGeneration { Unknown }
}

namespace UnityEngine.UI {
	internal class Placeholder { }
}

namespace UnityEngine.SceneManagement {
	internal class Placeholder { }
}
