// Stand-in for UnityEngine.Application's level loading and network reachability, AsyncOperation and NetworkReachability (Unity 4): scenes are not written, so every level index loads the blank placeholder room Assets/Prefabs/Room.prefab.
namespace UnityEngine
{
	public static partial class Application
	{
		public static NetworkReachability internetReachability =>
			System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
				? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		// The room comes into the scene under its own name (the game finds it by that name), loaded at once.
		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			Object room = LoadRoomPrefab();
			Object.Instantiate(room).name = room.name;
			return new AsyncOperation();
		}

		static Object LoadRoomPrefab() => Engine.LoadPrefab("Prefabs/Room");
	}

	public sealed class AsyncOperation : YieldInstruction, IYieldWait
	{
		public bool isDone => true;
		bool IYieldWait.IsDone => isDone;
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }
}
