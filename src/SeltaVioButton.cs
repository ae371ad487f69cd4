/*
 * Builds an NGUI menu button from a prefab and keeps its sprite, localized label, scale and
 * collider in step with color, txt and size. Setting txt runs Refresh at once. Start sets txt from
 * initialText, refreshes again and adds the press tint and offset components. A click arrives as
 * OnClick, goes through ClickButton and is forwarded by SendMessage to target's method, with
 * parameter when that is not empty.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;


public class SeltaVioButton : MonoBehaviour 
{
    #region Public Properties

    /// <summary>
    /// Read by RefreshBackground and RefreshLabel; a change shows only after the next Refresh.
    /// </summary>
    public SGButtonColor color = SGButtonColor.Green;
    public String initialText;
    public Vector2 size;
    public UISprite icon;
    public UISlicedSprite background;
    public UILabel label;
    public MonoBehaviour target;
    public String method;
    public String parameter;
    /// <summary>
    /// When true, RefreshSize adds no widget collider.
    /// </summary>
    public bool doNotAddColider = false;

    #endregion Public Properties

    #region Properties

    private String text = string.Empty;

    private Color labelColorGreen = Color.white;
    /// <summary>
    /// Given as 0–255 channel values and divided by 255 for Unity's 0–1 colour range.
    /// </summary>
    private Color labelColorYellow = new Color(70.0f / 255.0f, 88.0f / 255.0f, 192.0f / 255.0f);
    private Color labelColorOrange = Color.white;

    #endregion Properties

    public string txt
    {
        get {
            return text;
        }
        // Refresh needs background and label assigned, so setting txt before they are set throws.
        set {
            text = value;
            Refresh();
        }
    }

    #region events

    private void OnClick()
    {
        this.ClickButton(false);
    }

    public void ClickButton(bool isPadUsed)
    {
        // Calls from OnClick pass false, and the click is dropped while any of the listed joystick
        // buttons is held; callers passing true skip this check.
        if (!isPadUsed)
        {
            if (Input.GetKey("joystick button 5") ||
                Input.GetKey("joystick button 3") ||
                Input.GetKey("joystick button 7") ||
                Input.GetKey("joystick button 4") ||
                Input.GetKey("joystick button 6") ||
                Input.GetKey("joystick button 14") ||
                Input.GetKey("joystick button 13"))
            {
                return;
            }
        }
        // Without a target or a method name the click does nothing.
        if ((target == null) || (method == null))
            return;

        // fix fast back to game when using Pad
        if (method == "Resume" && Managers.IsSaveMeMenuShown())
        {
            Managers.SaveMeMenu().SetCanSwitchPad(false);
        }

        // An empty parameter counts as none, so the method is then called with no argument.
        if (parameter != null && parameter != string.Empty)
            target.SendMessage(method, parameter);
        else
            target.SendMessage(method);
    }

    #endregion


    /// <summary>
    /// Loads and instantiates the prefab at unit scale and sets color and size. Nothing is
    /// refreshed here, so Start applies them, and placing the object is left to the caller.
    /// </summary>
    public static GameObject Button(SGButtonColor col, Vector2 size) 
    {
        GameObject button = (GameObject) GameObject.Instantiate(Resources.Load("UIPrefabs/SeltaVioButton",typeof(GameObject)));
        button.transform.localScale 				= new Vector3(1f, 1f, 1f);
        button.GetComponent<SeltaVioButton>().color = col;
        button.GetComponent<SeltaVioButton>().size = size;
        return button;
    }

    public void Refresh() 
    {
        RefreshBackground();
        RefreshLabel();
        RefreshSize();
    }

    private void RefreshBackground()
    {
        // A color value without a case keeps the current sprite.
        switch(color)
        {
            case SGButtonColor.Green:
                {
                    background.spriteName = "menu_bt_green";
                    break;
                }
            case SGButtonColor.Yellow:
                {
                    background.spriteName = "menu_bt_gold";
                    break;
                }
            case SGButtonColor.Orange:
                {
                    background.spriteName = "menu_bt_orange";
                    break;
                }
        }
    }

    protected virtual void RefreshLabel()
    {
        // The localizer runs only for a non-empty txt, which becomes its key. Localize is called
        // at once so the label text changes now. With an empty txt the label keeps whatever text
        // it had.
        this.label.GetComponent<UILocalize>().enabled = txt.Length > 0;
        if (this.label.GetComponent<UILocalize>().enabled)
        {
            this.label.GetComponent<UILocalize>().key = txt;
            this.label.GetComponent<UILocalize>().Localize();
        }

        switch (color)
        {
            case SGButtonColor.Green:
                {
                    this.label.color = labelColorGreen;
                    break;
                }
            case SGButtonColor.Yellow:
                {
                    this.label.color = labelColorYellow;
                    break;
                }
            case SGButtonColor.Orange:
                {
                    this.label.color = labelColorOrange;
                    break;
                }
        }
    }

    private void RefreshSize()
    {
        // Size becomes the background's x and y scale; the collider is added after that, from the
        // scaled widget.
        this.background.transform.localScale = new Vector3(size.x, size.y, 1);
        if (!doNotAddColider)
            NGUITools.AddWidgetCollider(this.gameObject);
    }

    private void ConfigureButton()
    {
        // Adds new components on each call, so it runs once, from Start. When pressed, the
        // background tints to 75% grey and the object drops 1 unit, each over 0.15 s.
        UIButton button = this.gameObject.AddComponent<UIButton>();
        button.tweenTarget = this.background.gameObject;
        button.hover = Color.white;
        button.defaultColor = Color.white;
        button.pressed = new Color(0.75f, 0.75f, 0.75f, 1.0f);
        button.duration = 0.15f;
        button.disabledColor = Color.white;
        button.enabled = true;

        UIButtonOffset buttonOffset = this.gameObject.AddComponent<UIButtonOffset>();
        buttonOffset.pressed = new Vector3(0, -1, 0);
        buttonOffset.duration = 0.15f;
    }

    #region events

        void Start() 
        {
            // The txt setter already runs Refresh, so this second call repeats the same work
            // before the press components are added.
            txt = initialText;
            Refresh();
            ConfigureButton();
        }

        void Update() 
        {
        }

    #endregion
}
