// Stand-in for the UnityEngine attributes the scripts carry (Unity 4): AddComponentMenu and
// ExecuteInEditMode (editor only, no effect here), HideInInspector (the field stays serialized),
// RequireComponent (AddComponent adds the required component first).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type requiredType;

		public RequireComponent(Type t) { requiredType = t; }
	}
}
