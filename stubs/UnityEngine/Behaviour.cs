// Stand-in for UnityEngine.Behaviour (Unity 4): a component that can be enabled or disabled;
// toggling it on a live object delivers OnEnable / OnDisable.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledState = true;

		public bool enabled
		{
			get { return enabledState; }
			set
			{
				if (enabledState == value) return;
				enabledState = value;
				Engine.EnabledChanged(this);
			}
		}
	}
}
