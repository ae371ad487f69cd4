// Stand-in for DepthOfFieldScatter (Unity 4 Pro image effect, camera blur): holds its aperture, renders nothing.
public class DepthOfFieldScatter : UnityEngine.MonoBehaviour
{
	public float aperture;
}
