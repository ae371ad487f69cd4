// Stand-in for UnityEngine.ParticleSystem (Unity 4): holds whether it plays and emits; no particles exist.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}
}
