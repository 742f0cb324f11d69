// Instantiate for the engine stand-in: clones a whole hierarchy, copying the serialized fields and pointing
// references into the cloned hierarchy at the clones. Written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	static class Cloner {
		internal static GameObject RootOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = RootOf(original);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = null;
			Engine.Build(() => {
				clone = CloneTree(source, null, map);
				clone.name = source.name + "(Clone)";
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
				foreach (var pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			});
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map) {
			GameObject go = new GameObject((Transform)Activator.CreateInstance(source.transform.GetType(), true), source.name);
			map[source] = go;
			map[source.transform] = go.transform;
			go.tag = source.tag; go.layer = source.layer; go.activeSelfFlag = source.activeSelf;
			if (parent != null) { go.transform.SetParent(parent, false); }
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";

		static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!IsEngineType(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Map(f.GetValue(from), map));
				}
		}

		static object Map(object value, Dictionary<object, object> map) {
			// A null field of a Serializable class type stays null in the clone, whereas Unity's
			// serializer gives the clone a new instance.
			if (value == null) return null;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Array a) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(Map(item, map));
				return copy;
			}
			if (type.IsClass && !(value is Object) && !(value is string) && !(value is Delegate) && type.IsSerializable && !IsEngineType(type) && type.Assembly != typeof(object).Assembly) {
				object copy = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsNotSerialized) f.SetValue(copy, Map(f.GetValue(value), map));
				return copy;
			}
			// Any other object, such as a Dictionary in a public field, is returned as is and
			// shared by the original and the clone; Unity does not copy such types.
			return value;
		}
	}
}
