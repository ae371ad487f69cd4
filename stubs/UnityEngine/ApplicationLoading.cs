// Stand-in for UnityEngine.Application's level loading and network reachability, AsyncOperation and NetworkReachability (Unity 4): scenes are not written, so every level index loads the blank placeholder room Assets/Prefabs/Room.prefab.
namespace UnityEngine
{
	public static partial class Application
	{
		public static NetworkReachability internetReachability =>
			System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
				? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		// Loaded at once; the room's root is named "level", as the root of every level scene is.
		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			GameObject room = Engine.LoadPrefab("Prefabs/Room");
			if (room == null)
				Debug.LogError("Level " + index + " couldn't be loaded: no Prefabs/Room.prefab");
			else
				Object.Instantiate(room).name = "level";
			return new AsyncOperation();
		}
	}

	public sealed class AsyncOperation : YieldInstruction, IYieldWait
	{
		internal AsyncOperation() { }

		public bool isDone => true;
		bool IYieldWait.IsDone => isDone;
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }
}
