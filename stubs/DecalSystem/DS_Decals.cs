// Stand-in for Edelweiss.DecalSystem.DS_Decals (Edelweiss Decal System): the component that marks a decals object.
namespace Edelweiss.DecalSystem
{
	public class DS_Decals : UnityEngine.MonoBehaviour
	{
	}
}
