// The frame loop of the engine stand-in: object registry, lifecycle calls, coroutines, invokes, destroys and
// scene loading through builders that the host registers. Written for this project; not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static partial class Engine {
		public const float FrameTime = 1f / 60f;
		/// <summary>Where printed lines go (the host's standard output; tests collect them).</summary>
		public static Action<string> Output = Console.WriteLine;
		public static void Print(string line) { Output(line); }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour target, string method, float time, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static int building, objectCount;
		static string pendingLoad;
		static AsyncOperation asyncLoad;
		internal static int frame;
		internal static string sceneName = "";
		internal static int sceneIndex = -1;

		public static IEnumerable<GameObject> Objects => objects.ToArray();
		public static IEnumerable<T> Components<T>() {
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is T t && !c.destroyed) yield return t;
		}
		internal static int Register(GameObject go) { objects.Add(go); return objectCount++; }

		/// <summary>Clears every object, timer and saved value: a fresh start for a test.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear();
			pendingLoad = null; asyncLoad = null; frame = 0; sceneName = ""; sceneIndex = -1;
			Time.Reset(); PlayerPrefs.DeleteAll(); Random.Reset();
			ResetInput(); ResetPhysics(); ResetRendering();
		}

		static partial void BeginFrameInput();
		static partial void PhysicsStep();
		static partial void PointerMessages();
		static partial void AnimationStep();
		static partial void EndFrameInput();
		static partial void ResetInput();
		static partial void ResetPhysics();
		static partial void ResetRendering();

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Step() {
			frame++;
			Time.Advance();
			BeginFrameInput();
			foreach (Component c in Live())
				if (c.awoken && !c.started && c.IsEnabled && c.gameObject.activeInHierarchy) {
					c.started = true;
					CallLifecycle(c, "Start");
				}
			PhysicsStep();
			PointerMessages();
			foreach (Component c in Live()) if (c.started && c.IsEnabled && c.gameObject.activeInHierarchy) CallLifecycle(c, "Update");
			foreach (Component c in Live()) if (c.started && c.IsEnabled && c.gameObject.activeInHierarchy) CallLifecycle(c, "LateUpdate");
			RunInvokes();
			// Coroutines waiting on null, WaitForSeconds or another coroutine resume here, after
			// LateUpdate and the invokes. In Unity they resume after Update and before LateUpdate,
			// so a change they make reaches LateUpdate one frame later here than it would in
			// Unity.
			RunCoroutines(false);
			AnimationStep();
			RunCoroutines(true);
			EndFrameInput();
			foreach (var d in destroys.ToArray())
				if (d.time <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
			// Async loading gains a fixed 0.05 per frame up to 0.9, whatever the scene, whereas
			// Unity's progress follows the real load. At 0.9 it waits for allowSceneActivation, as
			// Unity does.
			if (asyncLoad != null && asyncLoad.progress < 0.9f) asyncLoad.progress = Math.Min(0.9f, asyncLoad.progress + 0.05f);
			if (pendingLoad == null && asyncLoad != null && asyncLoad.allowSceneActivation && asyncLoad.progress >= 0.9f) {
				pendingLoad = asyncLoad.sceneName;
				asyncLoad.progress = 1; asyncLoad.isDone = true; asyncLoad = null;
			}
			if (pendingLoad != null) { string n = pendingLoad; pendingLoad = null; LoadSceneNow(n); }
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds) { for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--) Step(); }

		static IEnumerable<Component> Live() {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed) foreach (Component c in go.components.ToArray()) if (!c.destroyed) yield return c;
		}

		// ---- scenes ----
		public static void AddScene(string name, Action build) { scenes.Add((name, build)); }
		public static IEnumerable<string> SceneNames => scenes.Select(s => s.name);
		internal static string SceneNameOf(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : null;
		internal static bool HasScene(string name) => scenes.Any(s => s.name == name);
		internal static void RequestLoad(string name) {
			if (!HasScene(name)) { Print($"error Scene '{name}' couldn't be loaded because it has not been added to the build settings"); return; }
			pendingLoad = name;
		}
		internal static AsyncOperation RequestLoadAsync(string name) {
			AsyncOperation op = new AsyncOperation { sceneName = name };
			if (!HasScene(name)) { Print($"error Scene '{name}' couldn't be loaded because it has not been added to the build settings"); return op; }
			asyncLoad = op;
			return op;
		}

		/// <summary>Unloads the scene's objects (all but those kept by DontDestroyOnLoad) and builds the named one.</summary>
		public static void LoadSceneNow(string name) {
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null && !go.persistent) DestroyNow(go);
			destroys.RemoveAll(d => d.obj == null);
			int index = scenes.FindIndex(s => s.name == name);
			sceneName = name; sceneIndex = index;
			Print("scene " + name);
			Build(scenes[index].build);
		}

		/// <summary>Runs a builder: its objects get Awake and OnEnable when it is done, as a scene file's would.</summary>
		public static void Build(Action builder) {
			building++;
			try { builder(); } finally { building--; }
			if (building == 0) foreach (GameObject go in objects.ToArray()) if (go.activeInHierarchy) Awaken(go);
		}

		// ---- lifecycle ----
		static void Awaken(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (c.destroyed || !go.activeInHierarchy) continue;
				if (!c.awoken) { c.awoken = true; CallLifecycle(c, "Awake"); }
				if (c.IsEnabled && !c.onEnabled && !c.destroyed && go.activeInHierarchy) CallEnable(c);
			}
		}

		internal static void ComponentAdded(Component c) {
			if (building == 0 && c.gameObject.activeInHierarchy) Awaken(c.gameObject);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive) {
			if (building > 0) return;
			foreach (GameObject g in Subtree(go)) {
				if (nowActive) { if (g.activeInHierarchy) Awaken(g); }
				else foreach (Component c in g.components.ToArray()) {
					if (c.onEnabled) CallDisable(c);
					if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
				}
			}
		}

		static IEnumerable<GameObject> Subtree(GameObject go) {
			yield return go;
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf) foreach (GameObject g in Subtree(t.gameObject)) yield return g;
		}

		internal static void CallEnable(Component c) { c.onEnabled = true; CallLifecycle(c, "OnEnable"); }
		internal static void CallDisable(Component c) { c.onEnabled = false; CallLifecycle(c, "OnDisable"); }

		static void CallLifecycle(Component c, string name) {
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m != null && m.GetParameters().Length == 0) Call(c, m, null, true);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name) {
			if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methodCache[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a script method; an exception is printed and the frame goes on, as in Unity.</summary>
		static object Call(Component c, MethodInfo m, object arg, bool startCoroutine) {
			object result = null;
			try {
				object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
				result = m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException ?? e, c.GetType().Name + "." + m.Name);
				return null;
			} catch (ArgumentException e) {
				Report(e, c.GetType().Name + "." + m.Name);
				return null;
			}
			if (startCoroutine && result is IEnumerator routine && c is MonoBehaviour mb) return StartCoroutine(mb, routine, m.Name);
			return result;
		}

		internal static object CallByName(MonoBehaviour c, string name, object arg) {
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) { Print($"error Coroutine '{name}' couldn't be started!"); return null; }
			return Call(c, m, arg, false);
		}

		internal static bool SendMessage(GameObject go, string name, object arg) {
			if (!go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name);
				if (m == null) continue;
				received = true;
				Call(c, m, arg, true);
			}
			return received;
		}

		/// <summary>Runs host or plug-in code that calls into the game, printing an exception as a script's would be.</summary>
		public static void Guard(Action action, string where) {
			try { action(); } catch (Exception e) { Report(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e, where); }
		}

		/// <summary>Prints `exception TYPE: MESSAGE in CLASS.METHOD`, naming the game's method that threw.</summary>
		public static void Report(Exception e, string where) {
			var trace = new System.Diagnostics.StackTrace(e, false);
			foreach (var f in trace.GetFrames()) {
				MethodBase m = f.GetMethod();
				Type t = m?.DeclaringType;
				if (t == null || t.Assembly == typeof(Engine).Assembly || t.Assembly.FullName.StartsWith("System") || t.Assembly.FullName.StartsWith("Plugins")) continue;
				string method = m.Name;
				if (t.Name.StartsWith("<") && t.DeclaringType != null) { method = t.Name.Substring(1, Math.Max(0, t.Name.IndexOf('>') - 1)); t = t.DeclaringType; }
				where = t.Name + "." + method;
				break;
			}
			Print($"exception {e.GetType().Name}: {e.Message} in {where}");
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name = null) {
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Print($"error Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c) {
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e, c.owner.GetType().Name + "." + (c.methodName ?? "coroutine")); more = false; }
			if (!more) { c.done = true; coroutines.Remove(c); return; }
			object w = c.routine.Current;
			if (w is WaitForSeconds s) c.resumeTime = Time.time + s.seconds;
			else if (w is IEnumerator nested && !(w is CustomYieldInstruction)) w = StartCoroutine(c.owner, nested) ?? (object)null;
			c.waitingFor = w;
			c.resumeFrame = frame + 1;
		}

		static bool Ready(Coroutine c, bool endOfFrame) {
			switch (c.waitingFor) {
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && Time.time >= c.resumeTime - 1e-5f;
				case Coroutine n: return !endOfFrame && n.done;
				case CustomYieldInstruction y: return !endOfFrame && !y.keepWaiting;
				case AsyncOperation a: return !endOfFrame && a.isDone;
				default: return !endOfFrame && frame >= c.resumeFrame;
			}
		}

		static void RunCoroutines(bool endOfFrame) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.owner == null) { c.done = true; coroutines.Remove(c); continue; }
				if (Ready(c, endOfFrame)) Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) {
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
		}

		// ---- invokes ----
		internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat) {
			invokes.Add((target, method, Time.time + delay, repeat));
		}
		internal static void CancelInvokes(MonoBehaviour target, string method) {
			invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour target, string method) {
			return invokes.Exists(i => i.target == (object)target && i.method == method);
		}

		static void RunInvokes() {
			for (int guard = 0; guard < 10000; guard++) {
				int next = -1;
				for (int i = 0; i < invokes.Count; i++)
					if (invokes[i].time <= Time.time + 1e-5f && (next < 0 || invokes[i].time < invokes[next].time)) next = i;
				if (next < 0) return;
				var inv = invokes[next];
				invokes.RemoveAt(next);
				if (inv.target == null) continue;
				if (inv.repeat > 0) invokes.Add((inv.target, inv.method, inv.time + inv.repeat, inv.repeat));
				MethodInfo m = FindMethod(inv.target.GetType(), inv.method);
				if (m == null) { Print($"error Trying to Invoke method: {inv.target.GetType().Name}.{inv.method} couldn't be called."); continue; }
				Call(inv.target, m, null, true);
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float delay) {
			if (obj == null) return;
			destroys.Add((obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj) {
			if (obj == null) return;
			if (obj is GameObject go) {
				foreach (GameObject g in Subtree(go)) foreach (Component c in g.components.ToArray()) if (c.onEnabled) CallDisable(c);
				DestroyTree(go);
				go.transform.parent?.children.Remove(go.transform);
			} else if (obj is Component c && !(obj is Transform)) {
				if (c.onEnabled) CallDisable(c);
				if (c.awoken) CallLifecycle(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
			} else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go) {
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			foreach (Component c in go.components.ToArray()) {
				if (c.awoken && !(c is Transform)) CallLifecycle(c, "OnDestroy");
				c.destroyed = true;
				if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
			}
			go.destroyed = true;
			objects.Remove(go);
		}
	}
}
