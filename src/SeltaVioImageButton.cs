/*
 * Makes a child UISprite clickable. Start finds the sprite and adds a collider, then adds the
 * press tint and offset. OnClick forwards to target's method through SendMessage.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;


public class SeltaVioImageButton : MonoBehaviour 
{
    #region Public Properties

    public MonoBehaviour target;
    public String method;
    public String parameter;

    #endregion Public Properties

    #region Properties

    private UISprite background = null;

    #endregion

    #region events

    /// <summary>
    /// Throws if target is unassigned; unlike SeltaVioButton there is no null guard.
    /// </summary>
    public void OnClick()
    {
        // An empty parameter sends the message without an argument.
        if (parameter != null && parameter != string.Empty)
            target.SendMessage(method, parameter);
        else
            target.SendMessage(method);
    }

    #endregion

    public void Refresh() 
    {
        // Takes the first UISprite in this object or its children. ConfigureButton tweens it, so
        // Refresh must run first.
        background = this.GetComponentInChildren<UISprite>();
        NGUITools.AddWidgetCollider(this.gameObject);
    }

    private void ConfigureButton()
    {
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
            Refresh();
            ConfigureButton();
        }

        void Update() 
        {
        }

    #endregion
}
