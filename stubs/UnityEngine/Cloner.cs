// A plain, headless stand-in for the Unity engine: Instantiate. It clones a GameObject's whole
// hierarchy and copies the fields Unity serializes (public or [SerializeField], of serializable
// types); references into the original hierarchy point into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static GameObject clone(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component[]> pairs = new List<Component[]>();
			GameObject root = null;
			Engine.Build(() =>
			{
				root = copyTree(original, null, map, pairs);
				root.name = original.name + "(Clone)";
				foreach (Component[] pair in pairs)
				{
					copyFields(pair[0], pair[1], map);
					Behaviour b = pair[0] as Behaviour;
					if (b != null) ((Behaviour)pair[1]).enabled = b.enabled;
				}
				foreach (Component[] pair in pairs)
					if (pair[1] is MonoBehaviour) Engine.activate((MonoBehaviour)pair[1]);
			});
			return root;
		}

		static GameObject copyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			if (!source.activeSelf) go.SetActive(false);
			if (parent != null)
			{
				go.transform.setParentRaw(parent);
				Engine.roots.Remove(go);
			}
			map[source] = go;
			map[source.transform] = go.transform;
			pairs.Add(new Component[] { source.transform, go.transform });
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.attach(copy);
				map[c] = copy;
				pairs.Add(new Component[] { c, copy });
			}
			foreach (Transform child in source.transform.children.ToArray())
				copyTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static bool serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		static void copyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!serialized(f)) continue;
					object value;
					if (copy(f.GetValue(from), f.FieldType, map, out value)) f.SetValue(to, value);
				}
		}

		/// <summary>False when Unity would not serialize a value of that type.</summary>
		static bool copy(object value, Type type, Dictionary<object, object> map, out object result)
		{
			result = value;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(type))
			{
				object mapped;
				if (value != null && map.TryGetValue(value, out mapped)) result = mapped;
				return true;
			}
			if (type.Namespace == "UnityEngine" && type.IsValueType) return true;
			// A null array or serializable class stays null in the clone, while Unity's serializer
			// stores no null there and gives an empty array or a new instance.
			if (value == null) return type.IsArray || type.IsSerializable;
			if (type.IsArray)
			{
				Type e = type.GetElementType();
				Array source = (Array)value, copied = Array.CreateInstance(e, source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object v;
					if (!copy(source.GetValue(i), e, map, out v)) return false;
					copied.SetValue(v, i);
				}
				result = copied;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type e = type.GetGenericArguments()[0];
				IList copied = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object v;
					if (!copy(item, e, map, out v)) return false;
					copied.Add(v);
				}
				result = copied;
				return true;
			}
			if (!type.IsSerializable || type.IsGenericType) return false;
			// The copy takes the value's runtime type; Unity's serializer, without
			// SerializeReference, builds the field's declared type and drops a subclass's own
			// fields.
			object fresh = Activator.CreateInstance(value.GetType(), true);
			copyFields(value, fresh, map);
			result = fresh;
			return true;
		}
	}
}
