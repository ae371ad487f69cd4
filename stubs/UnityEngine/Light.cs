// Stand-in for UnityEngine.Light (Unity 4): holds its colour and intensity; lights nothing.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}
}
