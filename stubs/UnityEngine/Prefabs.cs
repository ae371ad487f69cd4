// Not a Unity class: the loader of prefab files (*.prefab), the plain-text form of the objects the
// game instantiates (DESIGN.md "Prefab files"). Two spaces of indentation nest GameObjects:
//   Name: Component Component ...      a GameObject (a prefab asset: not in the scene)
//     Component.field = value           sets a field (or settable property) of that component
// "GameObject.active = false" and "GameObject.tag = ..." set the object's own state; '#' starts a
// comment line. Values: numbers, true/false, null, "text", enum member names, (x, y, z) for vectors,
// colours, rects, keyframes and rotations (three numbers are Euler angles), [a, b] for arrays, lists
// and animation curves (of keyframes), {field = value, ...} for a [Serializable] object, @Prefabs/X
// (Assets/Prefabs/X.prefab), @Resources/Path (a prefab, TextAsset or RenderTexture, or for other art
// a blank asset of the field's type), ./Child/Grandchild for an object of this file from its root (or
// else from the object holding the field), as the GameObject or the field's component type on it.
// Unset reference fields of the game's scripts get a blank placeholder: a child named after the field
// holding the field's type, or a blank asset; two levels deep.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	internal static class Prefabs
	{
		const int PlaceholderDepth = 2;
		static readonly Regex Assignment = new Regex(@"^([\w.]+)\.(\w+)\s*=\s*(.*)$");
		static readonly Dictionary<(string, Type), Object> blankAssets = new Dictionary<(string, Type), Object>();

		internal static GameObject Load(string file, Dictionary<string, Object> cache)
		{
			string[] lines = File.ReadAllLines(file);
			GameObject root = null;
			var open = new List<(int indent, GameObject go)>();
			var sets = new List<(GameObject go, Match m, int line)>();
			for (int i = 0; i < lines.Length; i++)
			{
				string text = lines[i].Trim();
				if (text.Length == 0 || text.StartsWith("#")) continue;
				int indent = lines[i].Length - lines[i].TrimStart(' ').Length;
				while (open.Count > 0 && open[open.Count - 1].indent >= indent) open.RemoveAt(open.Count - 1);
				Match m = Assignment.Match(text);
				if (m.Success)
				{
					if (open.Count == 0) throw Error(file, i, "a value outside any GameObject");
					sets.Add((open[open.Count - 1].go, m, i));
					continue;
				}
				int colon = text.IndexOf(':');
				if (colon < 0) throw Error(file, i, "expected 'Name: Components' or 'Component.field = value'");
				if (open.Count == 0 && root != null) throw Error(file, i, "a second root GameObject");
				var go = new GameObject(text.Substring(0, colon).Trim(), false);
				if (open.Count > 0) go.transformComponent.SetParent(open[open.Count - 1].go.transformComponent, false);
				else root = go;
				foreach (string typeName in text.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
				{
					Type type = Engine.FindComponentType(typeName) ?? throw Error(file, i, "no component class " + typeName);
					if (type != typeof(Transform) && go.GetComponent(type) == null) Engine.Add(go, type);
				}
				open.Add((indent, go));
			}
			if (root == null) throw Error(file, 0, "no GameObject");
			root.name = Path.GetFileNameWithoutExtension(file);
			cache[file] = root;

			var explicitlySet = new HashSet<(Component, string)>();
			foreach ((GameObject go, Match m, int line) in sets)
			{
				try { Set(go, root, m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, explicitlySet); }
				catch (Exception e) { cache.Remove(file); throw Error(file, line, e.Message); }
			}
			foreach (Component c in root.GetComponentsInChildren<Component>(true)) Fill(c, 0, explicitlySet);
			return root;
		}

		static FormatException Error(string file, int line, string message) => new FormatException(file + ":" + (line + 1) + ": " + message);

		static void Set(GameObject go, GameObject root, string componentName, string member, string value, HashSet<(Component, string)> explicitlySet)
		{
			if (componentName == "GameObject")
			{
				if (member == "active") go.activeState = (bool)Parse(value, typeof(bool), go, root);
				else if (member == "tag") go.tag = (string)Parse(value, typeof(string), go, root);
				else throw new FormatException("GameObject has no settable " + member);
				return;
			}
			Component target = null;
			foreach (Component c in go.components)
				for (Type t = c.GetType(); t != null && target == null; t = t.BaseType)
					if (t.Name == componentName || t.FullName == componentName) target = c;
			if (target == null) throw new FormatException(go.name + " has no component " + componentName);
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				PropertyInfo p = f == null ? t.GetProperty(member, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
				if (f != null) f.SetValue(target, Parse(value, f.FieldType, go, root));
				else if (p != null && p.CanWrite) p.SetValue(target, Parse(value, p.PropertyType, go, root));
				else continue;
				explicitlySet.Add((target, member));
				return;
			}
			throw new FormatException(componentName + " has no field " + member);
		}

		// ---- values ----

		static object Parse(string text, Type type, GameObject holder, GameObject root)
		{
			int pos = 0;
			object value = Value(text, ref pos, type, holder, root);
			Skip(text, ref pos);
			if (pos < text.Length) throw new FormatException("unexpected '" + text.Substring(pos) + "'");
			return value;
		}

		static void Skip(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
		}

		static object Value(string s, ref int pos, Type type, GameObject holder, GameObject root)
		{
			Skip(s, ref pos);
			if (pos >= s.Length) throw new FormatException("a value is missing");
			char c = s[pos];
			if (c == '"')
			{
				var sb = new System.Text.StringBuilder();
				for (pos++; pos < s.Length && s[pos] != '"'; pos++)
				{
					if (s[pos] == '\\' && pos + 1 < s.Length) { pos++; sb.Append(s[pos] == 'n' ? '\n' : s[pos]); }
					else sb.Append(s[pos]);
				}
				pos++;
				return sb.ToString();
			}
			if (c == '(' || c == '[')
			{
				char close = c == '(' ? ')' : ']';
				Type element = c == '(' ? typeof(float) : type.IsArray ? type.GetElementType()
					: Cloner.IsList(type) ? type.GetGenericArguments()[0] : type == typeof(AnimationCurve) ? typeof(Keyframe)
					: throw new FormatException("a list for " + type.Name);
				var items = new List<object>();
				for (pos++; ; )
				{
					Skip(s, ref pos);
					if (pos < s.Length && s[pos] == close) { pos++; break; }
					items.Add(Value(s, ref pos, element, holder, root));
					Skip(s, ref pos);
					if (pos < s.Length && s[pos] == ',') pos++;
					else if (pos >= s.Length || s[pos] != close) throw new FormatException("expected '" + close + "'");
				}
				return c == '(' ? Numbers(items, type) : Collection(items, type, element);
			}
			if (c == '{')
			{
				object obj = Activator.CreateInstance(type, true);
				for (pos++; ; )
				{
					Skip(s, ref pos);
					if (pos < s.Length && s[pos] == '}') { pos++; break; }
					int eq = s.IndexOf('=', pos);
					if (eq < 0) throw new FormatException("expected 'field = value' in {}");
					string name = s.Substring(pos, eq - pos).Trim();
					FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? throw new FormatException(type.Name + " has no field " + name);
					pos = eq + 1;
					f.SetValue(obj, Value(s, ref pos, f.FieldType, holder, root));
					Skip(s, ref pos);
					if (pos < s.Length && s[pos] == ',') pos++;
					else if (pos >= s.Length || s[pos] != '}') throw new FormatException("expected '}'");
				}
				Cloner.FillBlanks(obj, type, 1);
				return obj;
			}
			int start = pos;
			while (pos < s.Length && s[pos] != ',' && s[pos] != ')' && s[pos] != ']' && s[pos] != '}') pos++;
			string token = s.Substring(start, pos - start).Trim();
			if (token == "null") return null;
			if (token.StartsWith("@") || token == "." || token.StartsWith("./")) return Reference(token, type, holder, root);
			if (type == typeof(bool)) return bool.Parse(token);
			if (type.IsEnum) return Enum.Parse(type, token);
			if (type == typeof(string)) return token;
			return Convert.ChangeType(double.Parse(token, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
		}

		// (a, b, c): a struct built from its numbers (a rotation from three Euler angles).
		static object Numbers(List<object> items, Type type)
		{
			var args = items.ConvertAll(x => (object)(float)x).ToArray();
			if (type == typeof(Quaternion) && args.Length == 3) return Quaternion.Euler((float)args[0], (float)args[1], (float)args[2]);
			Type[] sig = Array.ConvertAll(args, _ => typeof(float));
			ConstructorInfo ctor = type.GetConstructor(sig) ?? throw new FormatException(type.Name + " is not made of " + args.Length + " numbers");
			return ctor.Invoke(args);
		}

		static object Collection(List<object> items, Type type, Type element)
		{
			if (type == typeof(AnimationCurve)) return new AnimationCurve(items.ConvertAll(x => (Keyframe)x).ToArray());
			if (type.IsArray)
			{
				Array a = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object x in items) list.Add(x);
			return list;
		}

		static object Reference(string token, Type type, GameObject holder, GameObject root)
		{
			if (token.StartsWith("@Prefabs/"))
				return As(Engine.LoadPrefab("Prefabs/" + token.Substring(9)) ?? throw new FormatException("no prefab " + token), type);
			if (token.StartsWith("@Resources/"))
			{
				string path = token.Substring(11);
				bool objectType = typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type);
				if (objectType || typeof(TextAsset).IsAssignableFrom(type))
					return As(Resources.Load(path, objectType ? typeof(GameObject) : typeof(TextAsset)) ?? throw new FormatException("no resource " + token), type);
				return Resources.Load(path, type) ?? BlankAsset(type, path);
			}
			string rel = token.TrimStart('.').Trim('/');
			Transform t = rel.Length == 0 ? root.transformComponent : root.transformComponent.Find(rel) ?? holder.transformComponent.Find(rel);
			return As(t != null ? t.go : throw new FormatException("no object " + token + " in this file"), type);
		}

		// The GameObject itself or the component of the asked type on it.
		static object As(Object asset, Type type)
		{
			if (type.IsInstanceOfType(asset)) return asset;
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type) ?? throw new FormatException(go.name + " has no " + type.Name);
			throw new FormatException(asset.name + " is not a " + type.Name);
		}

		// A blank art asset (clip, material, texture...), one per path and type.
		static Object BlankAsset(Type type, string name)
		{
			if (blankAssets.TryGetValue((name, type), out Object asset)) return asset;
			if (type == typeof(TextAsset)) asset = new TextAsset(new byte[0]);
			else if (type.IsAbstract) return null;
			else
			{
				try { asset = (Object)Activator.CreateInstance(type, true); }
				catch (MissingMethodException) { asset = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
			}
			asset.name = Path.GetFileName(name);
			return blankAssets[(name, type)] = asset;
		}

		// ---- what the file leaves unset ----

		// Scripts get "", empty arrays and lists, new [Serializable] objects; the game's scripts also
		// get placeholders for their reference fields.
		static void Fill(Component c, int depth, HashSet<(Component, string)> explicitlySet)
		{
			if (!(c is MonoBehaviour)) return;
			Type type = c.GetType();
			Cloner.FillBlanks(c, type, 0);
			if (type.Assembly == typeof(Engine).Assembly || depth >= PlaceholderDepth) return;
			foreach (FieldInfo f in Cloner.Fields(type))
			{
				if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.GetValue(c) != null || explicitlySet.Contains((c, f.Name))) continue;
				Object placeholder = Placeholder(f.FieldType, f.Name, c.go, depth + 1, explicitlySet);
				if (placeholder != null) f.SetValue(c, placeholder);
			}
		}

		static Object Placeholder(Type type, string name, GameObject holder, int depth, HashSet<(Component, string)> explicitlySet)
		{
			if (!typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)) return BlankAsset(type, holder.name + "/" + name);
			if (type.IsAbstract) return null;
			var go = new GameObject(name, false);
			go.transformComponent.SetParent(holder.transformComponent, false);
			if (type == typeof(GameObject)) return go;
			if (type == typeof(Transform)) return go.transformComponent;
			Component c = Engine.Add(go, type);
			foreach (Component added in go.components) Fill(added, depth, explicitlySet);
			return c;
		}

		internal static void Forget() => blankAssets.Clear();
	}
}
