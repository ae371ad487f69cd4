// Not a Unity class: Object.Instantiate's copy, done as Unity's serializer would. Serialized are the
// public instance fields of scripts (all fields of the built-in stand-ins), not static, readonly,
// [NonSerialized], delegates or dictionaries; values: primitives, enums, strings, structs,
// [Serializable] classes (copied deeply), arrays and List<T> of those, and Object references, which
// point at the copies when they point inside the copied tree. Null strings, arrays, lists and
// [Serializable] objects come out empty, as the serializer leaves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is GameObject g ? g : original is Component c ? c.go : null;
			if (source == null)
			{
				// Anything but a GameObject or Component is copied member by member here, sharing
				// its arrays, lists and class fields; Unity copies its serialized data deeply.
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject root = CopyObject(source, null, map, pairs);
			foreach ((Component from, Component to) in pairs) CopyFields(from, to, from.GetType(), map, 0);
			root.name = source.name + "(Clone)";
			Transform.CopyWorldPose(source.transformComponent, root.transformComponent);
			if (position.HasValue) root.transformComponent.position = position.Value;
			if (rotation.HasValue) root.transformComponent.rotation = rotation.Value;
			Engine.ActiveChanged(root, false);
			return (Object)map[original];
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(source.name, true) { tag = source.tag };
			go.activeState = source.activeState;
			map[source] = go;
			map[source.transformComponent] = go.transformComponent;
			Transform.CopyLocalPose(source.transformComponent, go.transformComponent);
			if (parent != null)
			{
				go.transformComponent.parentTransform = parent;
				parent.children.Add(go.transformComponent);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = Engine.Attach(go, c.GetType());
				if (c is Behaviour b) ((Behaviour)copy).enabledState = b.enabledState;
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in source.transformComponent.children) CopyObject(child.go, go.transformComponent, map, pairs);
			return go;
		}

		// The serialized fields of a type, bases included (the engine's own base classes excluded).
		internal static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
			bool native = type.Namespace == "UnityEngine" && !typeof(MonoBehaviour).IsAssignableFrom(type);
			var fields = new List<FieldInfo>();
			// Private fields marked [SerializeField] are left out here, though Unity copies them.
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (native || f.IsPublic) && Serializable(f.FieldType)) fields.Add(f);
			return fieldCache[type] = fields.ToArray();
		}

		internal static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (IsList(t)) return Element(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return !t.IsGenericType;
			if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t == typeof(AnimationCurve) || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
		}

		static bool Element(Type t) => !t.IsArray && !IsList(t) && Serializable(t);

		internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Fields(type)) f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
		}

		static object Copy(object value, Type type, Dictionary<object, object> map, int depth)
		{
			if (value == null) return Blank(type, depth);
			if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
			if (type.IsArray)
			{
				Type e = type.GetElementType();
				Array a = (Array)value, r = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), e, map, depth), i);
				return r;
			}
			if (IsList(type))
			{
				Type e = type.GetGenericArguments()[0];
				IList r = (IList)Activator.CreateInstance(type);
				foreach (object x in (IList)value) r.Add(Copy(x, e, map, depth));
				return r;
			}
			if (type.IsValueType || type == typeof(string)) return value;
			if (depth >= MaxDepth) return null;
			object result = New(type);
			CopyFields(value, result, type, map, depth + 1);
			return result;
		}

		// What the serializer makes of a missing value: "", an empty array or list, a new
		// [Serializable] object with its own blanks filled; null for Object references.
		internal static object Blank(Type type, int depth)
		{
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (IsList(type)) return Activator.CreateInstance(type);
			if (type.IsValueType || typeof(Object).IsAssignableFrom(type) || depth >= MaxDepth) return null;
			object result = New(type);
			FillBlanks(result, type, depth + 1);
			return result;
		}

		internal static void FillBlanks(object target, Type type, int depth)
		{
			foreach (FieldInfo f in Fields(type))
				if (f.GetValue(target) == null && !f.FieldType.IsValueType)
				{
					object blank = Blank(f.FieldType, depth);
					if (blank != null) f.SetValue(target, blank);
				}
		}

		static object New(Type type) => type == typeof(AnimationCurve) ? new AnimationCurve() : Activator.CreateInstance(type, true);
	}
}
