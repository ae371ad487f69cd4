// Stand-in for UnityEngine.Font (Unity 4): a font asset, held by reference only.
namespace UnityEngine
{
	public sealed class Font : Object { }
}
