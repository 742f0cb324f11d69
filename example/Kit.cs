// Small helpers that the scene builders share, so that each scene reads like the objects of its scene file.
using System;
using UnityEngine;

namespace Example {
	public static class Kit {
		/// <summary>A new object, under parent when given, at the local position.</summary>
		public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static T Add<T>(GameObject go, Action<T> init = null) where T : Component {
			T c = go.AddComponent<T>();
			init?.Invoke(c);
			return c;
		}

		/// <summary>A blank placeholder picture under its art name.</summary>
		public static UnityEngine.Sprite Art(string name, int width = 100, int height = 100) {
			UnityEngine.Sprite s = UnityEngine.Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}

		/// <summary>An object drawn with a blank sprite of that name.</summary>
		public static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string art = null, int order = 0) {
			GameObject go = Obj(name, parent, x, y, z);
			Add<SpriteRenderer>(go, r => { r.sprite = Art(art ?? name); r.sortingOrder = order; });
			return go;
		}

		/// <summary>A touchable object: a box collider of the given size (z depth 1).</summary>
		public static BoxCollider Box(GameObject go, float width = 1, float height = 1) =>
			Add<BoxCollider>(go, b => b.size = new Vector3(width, height, 1));

		public static BoxCollider2D Box2D(GameObject go, float width = 1, float height = 1, bool trigger = false) =>
			Add<BoxCollider2D>(go, b => { b.size = new Vector2(width, height); b.isTrigger = trigger; });

		/// <summary>A Spine skeleton with its animations (name, length in seconds); the first is its starting one.</summary>
		public static SkeletonAnimation Skeleton(GameObject go, params (string name, float length)[] animations) {
			SkeletonAnimation s = Add<SkeletonAnimation>(go);
			foreach (var a in animations) s.AddAnimation(a.name, a.length);
			if (animations.Length > 0) s.startingAnimation = animations[0].name;
			return s;
		}

		public static TextMesh Text(GameObject go, string text = "") => Add<TextMesh>(go, t => t.text = text);

		/// <summary>An orthographic camera looking along +z from z -10.</summary>
		public static Camera Camera(string name, float size = 5, float depth = 0, bool main = true, GameObject parent = null) {
			GameObject go = Obj(name, parent, 0, 0, -10);
			if (main) go.tag = "MainCamera";
			return Add<Camera>(go, c => { c.orthographic = true; c.orthographicSize = size; c.depth = depth; });
		}

		/// <summary>The scene's AudioManager: one inactive child per sound, each playing its blank clip when switched on.</summary>
		public static AudioManager Sounds(params (string name, float length)[] sounds) {
			GameObject go = Obj("AudioManager");
			foreach (var s in sounds) {
				GameObject child = Obj(s.name, go);
				Add<AudioSource>(child, a => { a.clip = AudioClip.Create(s.name, s.length); a.playOnAwake = true; });
				child.SetActive(false);
			}
			return Add<AudioManager>(go);
		}

		/// <summary>Sets a private or serialized field of a script, as the scene file holds it.</summary>
		public static void Set(object target, string field, object value) {
			var f = target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			if (f == null) throw new ArgumentException(target.GetType().Name + " has no field " + field);
			f.SetValue(target, value);
		}
	}
}
