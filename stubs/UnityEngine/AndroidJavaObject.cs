// Stand-in for UnityEngine.AndroidJavaObject (Unity 4): the type of a field src never uses.
namespace UnityEngine
{
	public class AndroidJavaObject { }
}
