// Stand-in for UnityEngine.ThreadPriority (Unity 4): the background loading priority's values.
namespace UnityEngine
{
	public enum ThreadPriority { Low = 0 }
}
