// Stand-in for UnityEngine.AnimatorStateInfo (Unity 4): the state an Animator layer is in.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int nameHash { get; }

		internal AnimatorStateInfo(int nameHash) { this.nameHash = nameHash; }
	}
}
