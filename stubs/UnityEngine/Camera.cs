// Stand-in for UnityEngine.Camera (Unity 4): a perspective camera (60 degree field of view) over the whole screen that maps screen points to world points and rays; it renders nothing.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		const float FieldOfView = 60f, NearClip = 0.3f;

		public RenderTexture targetTexture { get; set; }

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Object o in FindSceneObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		public static Camera mainCamera => main;

		public float GetScreenWidth() => Screen.width;
		public float GetScreenHeight() => Screen.height;

		public void Render() { }

		// position.z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position) =>
			transform.position + transform.rotation * (ViewDirection(position) * position.z);

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 d = transform.rotation * ViewDirection(position);
			return new Ray(transform.position + d * NearClip, d);
		}

		// The direction through a screen point in the camera's own frame, scaled so that its z is 1.
		static Vector3 ViewDirection(Vector3 screen)
		{
			float h = (float)System.Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3((2f * screen.x / Screen.width - 1f) * h * aspect, (2f * screen.y / Screen.height - 1f) * h, 1f);
		}
	}
}
