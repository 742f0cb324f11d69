// The host's part of the engine: starts a scene and carries out the user's commands (touches, keys, waits).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example {
	public static class Host {
		/// <summary>Clears the engine and the game's static fields (as a new process has them) and registers the
		/// scenes in build order.</summary>
		public static void Setup() {
			Engine.Reset();
			foreach (Type type in typeof(AudioManager).Assembly.GetTypes()) {
				if (type.IsGenericTypeDefinition) continue;
				foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!field.IsLiteral && !field.IsInitOnly) {
						if (!initial.ContainsKey(field)) initial[field] = Copy(field.GetValue(null));
						field.SetValue(null, Copy(initial[field]));
					}
			}
			Store.Reset();
			Scenes.Register();
		}

		// Each static field's value when first seen (its initializer's; a type initializer cannot run again),
		// arrays copied so that a run's changes stay out of it.
		static readonly Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();
		static object Copy(object value) => value is Array array ? array.Clone() : value;

		public static void SetScreen(int width, int height) { Screen.SetResolution(width, height, true); }

		/// <summary>Starts at build index 0 (LoadingScreen) or at the named scene.</summary>
		public static void Start(string scene = null) {
			Setup();
			Engine.LoadSceneNow(scene ?? Engine.SceneNames.First());
		}

		/// <summary>Runs one command line; false on `quit`.</summary>
		public static bool Execute(string line) {
			int hash = line.IndexOf('#');
			if (hash >= 0) line = line.Substring(0, hash);
			string[] p = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0) return true;
			string rest = line.Trim().Substring(p[0].Length).Trim();
			switch (p[0]) {
				case "quit": return false;
				case "wait": Wait(Number(p[1])); break;
				case "click": Click(rest); break;
				case "press": Press(rest); break;
				case "release": Release(); break;
				case "drag": Drag(p[1], p[2]); break;
				case "swipe": Swipe(Number(p[1]), p.Length > 2 ? Number(p[2]) : 0); break;
				case "key": Key(p[1], Number(p[2])); break;
				case "tilt": Input.SetAcceleration(new Vector3(Number(p[1]), 0, 0)); break;
				case "type": TouchScreenKeyboard.Answer(rest); Engine.Step(); break;
				case "install": AndroidJavaObject.InstallApp(rest); break;
				case "show": Show(rest); break;
				case "prefs": foreach (var e in PlayerPrefs.Entries) Engine.Print($"pref {e.Key}={Convert.ToString(e.Value, CultureInfo.InvariantCulture)}"); break;
				default: Engine.Print("error unknown command " + p[0]); break;
			}
			return true;
		}

		static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		public static void Wait(float seconds) { Engine.Run(seconds); }

		/// <summary>The active object at that path or, where none is, with exactly that name (a URL holds '/'); else
		/// null with an error line.</summary>
		public static GameObject Find(string name) {
			GameObject go = GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
			if (go == null) Engine.Print("error no active object " + name);
			return go;
		}

		static Vector3? PointOf(string name) {
			GameObject go = Find(name);
			if (go == null) return null;
			Vector3? point = UnityEngine.Pointer.ScreenPointOf(go);
			if (point == null) Engine.Print("error no camera shows " + name);
			return point;
		}

		static Vector3 pointer;

		/// <summary>Touches the object and lifts the finger; a UI Button gets its onClick.</summary>
		public static void Click(string name) {
			GameObject go = Find(name);
			Button button = go == null ? null : go.GetComponent<Button>();
			if (button != null) {
				Engine.Guard(() => button.onClick.Invoke(), name + ".onClick");
				Engine.Step();
				return;
			}
			if (Press(name)) Release();
		}

		public static bool Press(string name) {
			Vector3? point = PointOf(name);
			if (point == null) return false;
			pointer = point.Value;
			Input.SetPointer(pointer, true);
			Engine.Step();
			return true;
		}

		public static void Release() {
			Input.SetPointer(pointer, false);
			Engine.Step();
		}

		/// <summary>Touches one object, moves the finger to another over about half a second, lifts it.</summary>
		public static void Drag(string name, string target) {
			Vector3? to = PointOf(target);
			if (to == null || !Press(name)) return;
			Move(to.Value, 30);
			Release();
		}

		/// <summary>Touches the screen's centre, moves dx pixels sideways and dy up and lifts on the move's last frame,
		/// so the swipe flings.</summary>
		public static void Swipe(float dx, float dy) {
			pointer = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			Input.SetPointer(pointer, true);
			Engine.Step();
			Vector3 to = pointer + new Vector3(dx, dy, 0);
			Move(Vector3.Lerp(pointer, to, 19 / 20f), 19);
			pointer = to;
			Release();
		}

		static void Move(Vector3 to, int frames) {
			Vector3 from = pointer;
			for (int i = 1; i <= frames; i++) {
				pointer = Vector3.Lerp(from, to, i / (float)frames);
				Input.SetPointer(pointer, true);
				Engine.Step();
			}
		}

		public static void Key(string key, float seconds) {
			KeyCode code = key.ToUpperInvariant() == "LEFT" ? KeyCode.LeftArrow : KeyCode.RightArrow;
			Input.SetKey(code, true);
			Engine.Run(seconds);
			Input.SetKey(code, false);
		}

		/// <summary>Prints `NAME active=... pos=(x, y, z) children=N`, its scale where not 1 and its text, sprite and animation.</summary>
		public static void Show(string name) {
			GameObject go = GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(o => o.name == name);
			if (go == null) { Engine.Print("error no object " + name); return; }
			Vector3 pos = go.transform.position;
			string line = string.Format(CultureInfo.InvariantCulture, "{0} active={1} pos=({2:0.##}, {3:0.##}, {4:0.##}) children={5}",
				name, go.activeInHierarchy, pos.x, pos.y, pos.z, go.transform.childCount);
			Vector3 scale = go.transform.localScale;
			if (scale != Vector3.one) line += string.Format(CultureInfo.InvariantCulture, " scale=({0:0.###}, {1:0.###}, {2:0.###})", scale.x, scale.y, scale.z);
			TextMesh text = go.GetComponent<TextMesh>();
			if (text != null) line += " text=\"" + text.text.Replace("\n", "\\n") + "\"";
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			if (sprite != null) line += " sprite=" + (sprite.sprite == null ? "none" : sprite.sprite.name + " " + sprite.sprite.texture.width + "x" + sprite.sprite.texture.height) + (sprite.enabled ? "" : " (hidden)");
			Image image = go.GetComponent<Image>();
			if (image != null) line += " sprite=" + (image.sprite == null ? "none" : image.sprite.name) + string.Format(CultureInfo.InvariantCulture, " fill={0:0.##}", image.fillAmount);
			SkeletonAnimation skeleton = go.GetComponent<SkeletonAnimation>();
			if (skeleton != null) line += " anim=" + skeleton.AnimationName;
			Animator animator = go.GetComponent<Animator>();
			if (animator != null) line += " state=" + animator.CurrentState;
			Camera camera = go.GetComponent<Camera>();
			if (camera != null) line += string.Format(CultureInfo.InvariantCulture, " size={0:0.###}", camera.orthographicSize);
			Engine.Print(line);
		}
	}
}
