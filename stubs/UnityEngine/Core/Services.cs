// Stand-in for Unity's Time, Debug, Application, SceneManager, PlayerPrefs, Resources and QualitySettings,
// written for this project from what the game's scripts and the host use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1;
		public static float time { get; private set; }
		public static float deltaTime => Engine.FrameTime * timeScale;
		/// <summary>
		/// No smoothing is done here, so this equals deltaTime, whereas Unity averages the frame
		/// time over recent frames.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static float unscaledDeltaTime => Engine.FrameTime;
		public static int frameCount => Engine.frame;
		internal static void Advance() { time += deltaTime; }
		internal static void Reset() { time = 0; timeScale = 1; }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Print("log " + message); }
		public static void LogWarning(object message) { Engine.Print("warning " + message); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		static string streamingAssets = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
		/// <summary>The game's StreamingAssets folder, which a built game always has: made when missing.</summary>
		public static string streamingAssetsPath {
			get { Directory.CreateDirectory(streamingAssets); return streamingAssets; }
			set { streamingAssets = value; }
		}
		public static string bundleIdentifier = "com.example.koalagames";
		public static string version = "1.0";
		public static int targetFrameRate = -1;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel => Engine.sceneIndex;
		public static string loadedLevelName => Engine.sceneName;
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneNameOf(index) ?? index.ToString()); }
		public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoadAsync(name);
		public static bool CanStreamedLevelBeLoaded(string name) => Engine.HasScene(name);
		/// <summary>
		/// Only prints the link and opens nothing, whereas Unity hands the URL to the device to
		/// open.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("url " + url); }
	}

	public static class QualitySettings {
		public static int vSyncCount = 1;
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() { values.Clear(); }
		/// <summary>
		/// Does nothing: values live only in memory for this process, whereas Unity writes
		/// PlayerPrefs to the device's storage.
		/// </summary>
		public static void Save() { }
		/// <summary>For the host's `prefs` command: every key and value, sorted by key.</summary>
		public static IEnumerable<KeyValuePair<string, object>> Entries => values.OrderBy(p => p.Key, StringComparer.Ordinal).ToArray();
	}

	public class TextAsset : Object {
		public string text { get; }
		public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>Text assets are the files src/Resources/NAME.txt, copied beside the game.</summary>
	public static class Resources {
		public static Object Load(string path) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
		}
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public struct Scene {
		public string name => Engine.sceneName;
		public int buildIndex => Engine.sceneIndex;
	}

	public static class SceneManager {
		public static void LoadScene(string name) { Engine.RequestLoad(name); }
		public static void LoadScene(int index) { Application.LoadLevel(index); }
		/// <summary>
		/// The mode is ignored, so Additive replaces the scene like Single, whereas Unity keeps the
		/// current scene when loading additively.
		/// </summary>
		public static void LoadScene(string name, LoadSceneMode mode) { Engine.RequestLoad(name); }
		public static void LoadScene(int index, LoadSceneMode mode) { Application.LoadLevel(index); }
		public static AsyncOperation LoadSceneAsync(string name) => Engine.RequestLoadAsync(name);
		public static Scene GetActiveScene() => new Scene();
	}
}

namespace UnityEngine.SocialPlatforms {
	/// <summary>The namespace is imported by a script; nothing in it is used.</summary>
	enum TimeScope { Today, Week, AllTime }
}
