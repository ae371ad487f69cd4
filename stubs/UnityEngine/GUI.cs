// Stand-in for UnityEngine.GUI (Unity 4) immediate-mode controls: nothing is drawn; a button answers true on the frame the start or a test clicks its text.
namespace UnityEngine
{
	public static class GUI
	{
		static string clicked;

		// Feeding: a click on the button showing this text, answered in this frame's OnGUI.
		public static void Click(string text) { clicked = text; }

		public static bool Button(Rect position, string text)
		{
			if (clicked == null || clicked != text)
				return false;
			clicked = null;
			return true;
		}

		public static void Label(Rect position, string text) { }

		public static void DrawTexture(Rect position, Texture image) { }

		internal static void EndFrame() { clicked = null; }
	}
}
