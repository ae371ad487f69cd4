// Stand-in for UnityEngine.Coroutine, YieldInstruction and WaitForSeconds (Unity 4), and the waits a
// coroutine can yield: null (next frame), WaitForSeconds, a nested IEnumerator (run to its end first),
// a Coroutine (until it ends), or an IYieldWait such as WWW and AsyncOperation (until IsDone).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	internal interface IYieldWait
	{
		bool IsDone { get; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		internal double resumeTime;
		internal int yieldFrame;

		internal Coroutine(MonoBehaviour owner) { this.owner = owner; }
	}
}
