/*
 * Animates the main menu sticker between a collapsed height of 46 and an open height of 222 over
 * half a second. Opening enables the sprite and button sounds right away. The buttons panel is
 * enabled only when the tween finishes, and at that point the sound button is synced to the stored
 * volume. Closing disables the buttons at once and hides the sprite after the tween. OpenPanel and
 * ClosePanel rely on Start having found the children.
 */
using UnityEngine;


public class StickerPanel : MonoBehaviour {
	
	// members
	UIPanel		buttonsPanel;
    UISprite	stickerSprite;
    UIButton    resetButton;
	
	bool		opening;
	UIButtonSound[] buttonsSounds;
	
	// Use this for initialization
	private void Start () {
		opening = false;
		buttonsPanel = GameObject.Find(gameObject.name + "/StickerButtons").GetComponent<UIPanel>();
		buttonsPanel.enabled = false;
		stickerSprite = GameObject.Find(gameObject.name + "/StickerSprite").GetComponent<UISprite>();
		stickerSprite.enabled = false;
		
		buttonsSounds = GetComponentsInChildren<UIButtonSound>();
		
		foreach (UIButtonSound s in buttonsSounds){
			
			s.enabled = false;
			
		}
		
		stickerSprite.gameObject.transform.localScale = new Vector3(48f, 46f, 1f);
	}
	
	// Update is called once per frame
	private void Update () {
				
	}
	
	// callback function when scale tween animation for sticker is finished
	void StickerOpened()
	{
		buttonsPanel.enabled = true;

		SoundButton soundButton = Managers.MainMenuHUD().soundButton.GetComponent<SoundButton>();
		soundButton.SetButton(Managers.GameWatches.getWatch(GameWatches.GameWatch.SOUND_VOLUME, true));
	}
	
	// Open sticker tween animation
	public void OpenPanel()
	{
		opening = true;
		stickerSprite.enabled = true;
		foreach (UIButtonSound s in buttonsSounds){
			
			s.enabled = true;
			
		}
		// Any running tween is replaced, and the new one starts from the current scale, so
		// reversing mid-animation continues from where the sticker is.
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
		t.to = new Vector3(48f, 222f, 1f);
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
		buttonsPanel.enabled = false;
		
		foreach (UIButtonSound s in buttonsSounds){
			
			s.enabled = false;
			
		}
		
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
		// Reflects the last open or close request, not whether the tween has finished.
		return opening;
	}
}
