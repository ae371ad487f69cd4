// Stand-in for NGUI 2.x UICamera: delivers the taps, drags and submits that the start and the tests feed it.
using UnityEngine;

/// <summary>Sends OnPress(bool), OnClick, OnDrag(Vector2) and OnSubmit to the object that is hit,
/// or to fallThrough when nothing is hit (a null object). An inactive object, one whose collider
/// is off or whose UIButton is disabled cannot be hit, and the event is lost, as on a device.</summary>
public class UICamera : MonoBehaviour
{
	/// <summary>Gets the events that hit no object.</summary>
	public static GameObject fallThrough;

	/// <summary>A tap: press, release, click.</summary>
	public static void Click(GameObject go)
	{
		if (!CanHit(go)) return;
		Send(go, "OnPress", true);
		Send(go, "OnPress", false);
		Send(go, "OnClick", null);
	}

	public static void Press(GameObject go, bool isPressed)
	{
		if (CanHit(go)) Send(go, "OnPress", isPressed);
	}

	public static void Drag(GameObject go, Vector2 delta)
	{
		if (CanHit(go)) Send(go, "OnDrag", delta);
	}

	/// <summary>Enter on the object: an input field sends its text with OnSubmit.</summary>
	public static void Submit(GameObject go)
	{
		if (!CanHit(go)) return;
		UIInput input = go != null ? go.GetComponent<UIInput>() : null;
		Send(go, "OnSubmit", input != null ? input.text : null);
	}

	/// <summary>The UI object the start puts the finger down on (nothing is hit-tested here); null: none.</summary>
	public static GameObject touched;

	Vector3 lastTouch;
	GameObject pressed;

	// The finger on the screen: press, drag and release go to the object it came down on, or to
	// fallThrough, during this frame's updates, as NGUI reads the touches each frame.
	void Update()
	{
		if (Input.touchCount == 0) return;
		Touch touch = Input.GetTouch(0);
		Vector3 position = touch.position;
		if (touch.phase == TouchPhase.Began) Press(pressed = touched, true);
		else if (touch.phase == TouchPhase.Moved) Drag(pressed, position - lastTouch);
		else if (touch.phase == TouchPhase.Ended) Press(pressed, false);
		lastTouch = position;
	}

	static bool CanHit(GameObject go)
	{
		if (go == null) return true;
		if (!go.activeInHierarchy) return false;
		Collider c = go.collider;
		if (c != null && !c.enabled) return false;
		UIButton button = go.GetComponent<UIButton>();
		return button == null || button.isEnabled;
	}

	static void Send(GameObject go, string message, object arg)
	{
		GameObject target = go != null ? go : fallThrough;
		if (target == null) return;
		if (arg == null) target.SendMessage(message);
		else target.SendMessage(message, arg);
	}
}
