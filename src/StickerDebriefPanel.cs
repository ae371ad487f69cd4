using UnityEngine;


/// <summary>
/// Same open and close sticker animation as StickerPanel, but it opens to a height of 111 and has
/// no button sounds.
/// </summary>
public class StickerDebriefPanel : MonoBehaviour {
	
	// members
	UIPanel		buttonsPanel;
	UISprite	stickerSprite;
	
	bool		opening;
	
	// Use this for initialization
	private void Start () {
		opening = false;
		buttonsPanel = GameObject.Find(gameObject.name + "/StickerButtons").GetComponent<UIPanel>();
		buttonsPanel.enabled = false;
		stickerSprite = GameObject.Find(gameObject.name + "/StickerSprite").GetComponent<UISprite>();
		stickerSprite.enabled = false;
		// Collapsed size; ClosePanel tweens back to this same 48x46 scale.
		stickerSprite.gameObject.transform.localScale = new Vector3(48f, 46f, 1f);
	}
	
	// Update is called once per frame
	private void Update () {
				
	}
	
	// callback function when scale tween animation for sticker is finished
	void StickerOpened()
	{
		// Buttons only become clickable once the open tween has finished, never while it is still
		// running.
		buttonsPanel.enabled = true;
	}
	
	// Open sticker tween animation
	public void OpenPanel()
	{
		opening = true;
		stickerSprite.enabled = true;
		
		TweenScale t = stickerSprite.gameObject.GetComponent<TweenScale>();
		if (t != null)
		{
			// Removing any running tween first stops an old finish callback from firing after the
			// panel has changed direction.
			Destroy(t);
		}
		
		t = stickerSprite.gameObject.AddComponent<TweenScale>();
		t.duration = 0.5f;
		t.style = UITweener.Style.Once;
		t.method = UITweener.Method.EaseOut;
		// The tween starts from the current scale, so a reversal halfway through carries on
		// smoothly.
		t.from = stickerSprite.gameObject.transform.localScale;
		t.to = new Vector3(48f, 111f, 1f);
		t.enabled = true;
		t.callWhenFinished = "StickerOpened";
		t.eventReceiver = this.gameObject;
	}
	
	// callback function when scale tween animation for sticker is finished
	void StickerClosed()
	{
		stickerSprite.enabled = false;
	}
	
	// Close sticker tween animation
	public void ClosePanel()
	{
		opening = false;
		// Buttons are disabled straight away, before the shrink starts, so no click lands during
		// the close.
		buttonsPanel.enabled = false;
		
		TweenScale t = stickerSprite.gameObject.GetComponent<TweenScale>();
		if (t != null)
		{
			Destroy(t);
		}
		
		t = stickerSprite.gameObject.AddComponent<TweenScale>();
		t.duration = 0.5f;
		t.style = UITweener.Style.Once;
		t.method = UITweener.Method.EaseOut;
		t.from = stickerSprite.gameObject.transform.localScale;
		t.to = new Vector3(48f, 46f, 1f);
		t.enabled = true;
		t.callWhenFinished = "StickerClosed";
		t.eventReceiver = this.gameObject;
	}
	
	public bool IsOpening()
	{
		return opening;
	}
}
