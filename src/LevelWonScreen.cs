/*
 * Fades every UI widget under this object: Start sets them invisible, then Show and Hide tween
 * each widget's alpha to 1 or 0 over one second.
 */
using UnityEngine;

public class LevelWonScreen : MonoBehaviour
{
	private UIWidget[] widgets;
		
	private void Start()
	{
		widgets = gameObject.GetComponentsInChildren <UIWidget> ();
		foreach (UIWidget widget in this.widgets)
		{
			widget.alpha = 0;
		}
	}
		
	private void Update()
	{
	}
	
	public void Show()
	{
		foreach (UIWidget widget in this.widgets)
		{
			TweenAlpha.Begin(widget.gameObject, 1f, 1f);
		}
	}
	
	public void Hide()
	{
		foreach (UIWidget widget in this.widgets)
		{
			TweenAlpha.Begin(widget.gameObject, 1f, 0f);
		}
	}
}
