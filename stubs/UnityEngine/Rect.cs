// Stand-in for UnityEngine.Rect (Unity 4): a screen rectangle value.
namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float left, float top, float width, float height) { x = left; y = top; this.width = width; this.height = height; }
	}
}
