// Stand-in for Edelweiss.DecalSystem.DecalProjector (Edelweiss Decal System): a decal projector, held in lists only.
namespace Edelweiss.DecalSystem
{
	public class DecalProjector
	{
	}
}
