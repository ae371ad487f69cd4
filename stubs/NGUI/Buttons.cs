// Stand-in for NGUI 2.x buttons, checkbox and input field: state and the press effects.
using UnityEngine;

/// <summary>Tints the target widget with `pressed` while pressed.</summary>
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = Color.white;
	public Color pressed = Color.white;
	public float duration = 0.2f;

	Color mDefaultColor;
	bool mStarted;

	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; }
	}

	UIWidget targetWidget
	{
		get { return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>(); }
	}

	void Init()
	{
		if (mStarted) return;
		mStarted = true;
		UIWidget w = targetWidget;
		mDefaultColor = w != null ? w.color : Color.white;
	}

	protected void SetColor(Color c)
	{
		Init();
		UIWidget w = targetWidget;
		if (w != null) w.color = c;
	}

	public virtual void OnPress(bool isPressed)
	{
		if (enabled) SetColor(isPressed ? pressed : defaultColor);
	}
}

/// <summary>A button that can be turned off: its collider goes off with it, and it shows disabledColor.</summary>
public class UIButton : UIButtonColor
{
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	bool mEnabled = true;

	public bool isEnabled
	{
		get
		{
			Collider c = collider;
			return c != null ? c.enabled : mEnabled;
		}
		set
		{
			mEnabled = value;
			Collider c = collider;
			if (c != null) c.enabled = value;
			SetColor(value ? defaultColor : disabledColor);
		}
	}

	public override void OnPress(bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}
}

/// <summary>Moves the button by `pressed` while it is pressed.</summary>
public class UIButtonOffset : MonoBehaviour
{
	public Vector3 pressed;
	public float duration = 0.2f;

	bool mDown;

	void OnPress(bool isPressed)
	{
		if (!enabled || isPressed == mDown) return;
		mDown = isPressed;
		transform.localPosition = isPressed ? transform.localPosition + pressed : transform.localPosition - pressed;
	}
}

/// <summary>Would play a click sound; there is no sound here.</summary>
public class UIButtonSound : MonoBehaviour { }

public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;
}

/// <summary>A text field: `text` is its value, shown by `label`.</summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;

	string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (label != null) label.text = mText;
		}
	}
}
