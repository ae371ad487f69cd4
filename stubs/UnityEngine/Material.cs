// Stand-in for UnityEngine.Material (Unity 4): colours, textures, texture offsets and scales held by property name; no shader runs.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		internal Renderer owner;

		public Color color
		{
			get { return properties.TryGetValue("_Color", out object c) ? (Color)c : Color.white; }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return properties.TryGetValue("_MainTex", out object t) ? (Texture)t : null; }
			set { properties["_MainTex"] = value; }
		}

		// The standard diffuse shader's _Color and _MainTex, and any property set.
		public bool HasProperty(string propertyName) =>
			propertyName == "_Color" || propertyName == "_MainTex" || properties.ContainsKey(propertyName);

		public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }

		public void SetTextureOffset(string propertyName, Vector2 offset) { properties[propertyName + "_Offset"] = offset; }

		public void SetTextureScale(string propertyName, Vector2 scale) { properties[propertyName + "_Scale"] = scale; }

		internal Material CopyFor(Renderer renderer)
		{
			Material copy = new Material { name = name + " (Instance)", owner = renderer };
			foreach (KeyValuePair<string, object> p in properties)
				copy.properties[p.Key] = p.Value;
			return copy;
		}
	}
}
