// Stand-in for the Unity engine: simulated time, logging, application, screen, input, device,
// scenes, PlayerPrefs (a real file) and the asynchronous-operation types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float scaledTime, unscaled, frameDelta;
		internal static bool inFixedStep;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float fixedTime { get; internal set; }
		public static int frameCount { get; private set; }
		public static float time { get { return inFixedStep ? fixedTime : scaledTime; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime * timeScale : frameDelta * timeScale; } }
		public static float unscaledDeltaTime { get { return frameDelta; } }
		public static float unscaledTime { get { return unscaled; } }
		/// <summary>
		/// Counts only the simulated time that BeginFrame adds, so it stands still between those
		/// calls, unlike Unity, which reads the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaled; } }
		public static float timeSinceLevelLoad { get { return scaledTime; } }

		internal static void BeginFrame(float dt)
		{
			frameDelta = dt;
			unscaled += dt;
			scaledTime += dt * timeScale;
			frameCount++;
		}
		internal static void Reset() { scaledTime = unscaled = frameDelta = 0f; fixedTime = 0f; frameCount = 0; timeScale = 1f; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogErrorFormat(string format, params object[] args) { Console.WriteLine("Error: " + string.Format(format, args)); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer, WindowsEditor, OSXEditor }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English, Italian }

	public static class Application
	{
		/// <summary>Set by Quit; the host reads it and stops.</summary>
		public static bool QuitRequested;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FlightGame");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string loadedLevelName { get { return SceneManagement.SceneManager.activeName; } }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>
	/// Fixed at 1024 by 768 and 160 dpi unless the host sets them, unlike Unity, which reports the
	/// device's screen.
	/// </summary>
	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static float dpi = 160f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Input the host sets; no touch and no button by default.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		// The device's tilt, in g.
		public static Vector3 acceleration = new Vector3(0, 0, -1);
		public static Touch[] touches = new Touch[0];
		public static readonly HashSet<int> mouseButtons = new HashSet<int>();
		public static readonly HashSet<int> mouseDown = new HashSet<int>();
		public static readonly HashSet<int> mouseUp = new HashSet<int>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int i) { return touches[i]; }
		public static bool GetMouseButton(int b) { return mouseButtons.Contains(b); }
		public static bool GetMouseButtonDown(int b) { return mouseDown.Contains(b); }
		public static bool GetMouseButtonUp(int b) { return mouseUp.Contains(b); }
		/// <summary>
		/// An axis the host hasn't set gives 0 in this stub, unlike Unity, which throws for an axis
		/// that isn't set up.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
	}

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	/// <summary>The device: its activity indicator is only remembered.</summary>
	public static class Handheld
	{
		public static bool ActivityIndicatorShown;
		public static AndroidActivityIndicatorStyle ActivityIndicatorStyle;
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { ActivityIndicatorStyle = style; }
		public static void StartActivityIndicator() { ActivityIndicatorShown = true; }
		public static void StopActivityIndicator() { ActivityIndicatorShown = false; }
		/// <summary>
		/// Does nothing in this stub, while Unity vibrates the device.
		/// </summary>
		public static void Vibrate() { }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; }
	}

	public abstract class CustomYieldInstruction : System.Collections.IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	/// <summary>PlayerPrefs kept in a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (values != null && loadedFrom == path) return values;
				values = new Dictionary<string, object>();
				loadedFrom = path;
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] p = line.Split(new[] { '\t' }, 3);
						if (p.Length < 3) continue;
						string key = Uri.UnescapeDataString(p[1]), raw = Uri.UnescapeDataString(p[2]);
						var inv = System.Globalization.CultureInfo.InvariantCulture;
						values[key] = p[0] == "i" ? int.Parse(raw, inv) : p[0] == "f" ? (object)float.Parse(raw, inv) : raw;
					}
				return values;
			}
		}

		public static void Save()
		{
			var inv = System.Globalization.CultureInfo.InvariantCulture;
			File.WriteAllLines(FilePath, Values.Select(kv =>
				(kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
				Uri.EscapeDataString(Convert.ToString(kv.Value, inv))));
		}

		/// <summary>
		/// Each set writes the whole file at once, while Unity writes PlayerPrefs to disk on Save
		/// or on quitting.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int def) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : def; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float def) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : def; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string def) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : def; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		internal static string activeName = "";
		public static void LoadScene(string name) { PlayerLoop.RequestScene(name); }
		/// <summary>
		/// Loads nothing and only logs an error, unlike Unity, which loads the scene by its build
		/// index.
		/// </summary>
		public static void LoadScene(int index) { Debug.LogError("Scenes are loaded by name here"); }
		public static AsyncOperation LoadSceneAsync(string name)
		{
			PlayerLoop.RequestScene(name);
			// Done at once, so progress jumps to 1 and allowSceneActivation is ignored, while in
			// Unity a load held back by that flag stops at 0.9.
			return new AsyncOperation { isDone = true };
		}
		public static Scene GetActiveScene() { return new Scene { name = activeName }; }
	}
}
