// Engine stand-in (stubs/UnityEngine): Instantiate's copy of a hierarchy, its serialized fields copied and references
// into the copied hierarchy pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	internal static class Clone {
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Of(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Tree(source, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map, 0);
			Transform t = copy.transform;
			t.localPosition = source.transform.position;
			t.localRotation = source.transform.rotation;
			t.localScale = source.transform.lossyScale;
			copy.name = source.name + "(Clone)";
			EngineLoop.Refresh(copy);
			return (Object)map[original];
		}

		static GameObject Tree(GameObject source, Dictionary<object, object> map) {
			GameObject copy = new GameObject(source.name, true);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.activeSelf;
			EngineLoop.Register(copy);
			map[source] = copy;
			foreach (Component c in source.components) {
				if (c.destroyed)
					continue;
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				made.owner = copy;
				if (c is Behaviour)
					((Behaviour)made).isEnabled = ((Behaviour)c).isEnabled;
				copy.components.Add(made);
				map[c] = made;
			}
			Transform from = source.transform, to = copy.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Transform child in from.children)
				if (!child.destroyed)
					Tree(child.gameObject, map).transform.Attach(to);
			return copy;
		}

		static bool IsEngine(Type type) {
			return type.Assembly == typeof(Object).Assembly;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth) {
			for (Type type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType) {
				if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(Transform))
					continue;
				foreach (FieldInfo field in type.GetFields(Fields)) {
					if (field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType))
						continue;
					if (!IsEngine(type) && (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)) || !Serializable(field.FieldType)))
						continue;
					field.SetValue(to, Map(field.GetValue(from), map, depth));
				}
			}
		}

		// What the engine serializes: primitives, enums, strings, engine structs and objects, [Serializable] types, arrays and lists of them.
		static bool Serializable(Type type) {
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			// Jagged arrays and lists of lists pass this check, though Unity does not serialize
			// nested containers.
			if (type.IsArray)
				return Serializable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(type.GetGenericArguments()[0]);
			return (type.IsValueType && IsEngine(type)) || (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsInterface && !type.IsGenericType);
		}

		static object Map(object value, Dictionary<object, object> map, int depth) {
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return value;
			object mapped;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is Array) {
				Array array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++)
					array.SetValue(Map(array.GetValue(i), map, depth), i);
				return array;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					list.Add(Map(item, map, depth));
				return list;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
				return Activator.CreateInstance(type, value);
			// Past this depth a nested [Serializable] object is shared by original and copy rather
			// than copied, whereas Unity stops serializing beyond its own depth limit.
			if (type.IsValueType || depth > 7 || !type.IsDefined(typeof(SerializableAttribute), false))
				return value;
			object copy = Activator.CreateInstance(type, true);
			CopyFields(value, copy, map, depth + 1);
			return copy;
		}
	}
}
