using UnityEngine;

/// <summary>
/// Show and Hide both rely on Start having already filled widgets, panels and mainCamBlur.
/// </summary>
public class DebriefScreen_old : MonoBehaviour
{
	private UIWidget [] widgets;
	
	private GameObject [] panels;
	private int panelCount = 9;

	private GameObject loseLabel;
	
	public bool restartGame = false;
	
	private float waitDuration = 3; //3 for animations to finish
	private float scoreStep1Duration = 2; //characters score
	private float scoreStep2Duration = 2; //objects score
	private float scoreStep3Duration = 2; //total score
	
	private UILabel totalScoreLabel;
	private UILabel charactersScoreLabel;
	private UILabel objectsScoreLabel;

	private float currentTime;
	private float totalTime;
	
	private DepthOfFieldScatter mainCamBlur;

    // Use this for initialization
	void Start ()
	{
		widgets = gameObject.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget widget in widgets)
		{
			widget.alpha = 0;
		}
		
		// Takes the first UILabel found under this object as the lose label.
		loseLabel = gameObject.GetComponentInChildren<UILabel>().gameObject;
		
		// panelCount must match the nine names below. GameObject.Find only sees active objects.
		panels = new GameObject[panelCount];
		panels[0] = GameObject.Find("DebriefBagPanel");
		panels[1] = GameObject.Find("DebriefCandiesPanel");
		panels[2] = GameObject.Find("DebriefCenterPanel");
		panels[3] = GameObject.Find("DebriefGameCenterPanel");
		panels[4] = GameObject.Find("DebriefLeftPanel");
		panels[5] = GameObject.Find("DebriefRestartPanel");
		panels[6] = GameObject.Find("DebriefRightPanel");
		panels[7] = GameObject.Find("DebriefRoomPanel");
		panels[8] = GameObject.Find("DebriefSocialPanel");
		
		//init scale of panels at zero, to enable further tween
		foreach(GameObject tmpPanel in panels)
		{
			tmpPanel.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
		}
		
		totalScoreLabel = GameObject.Find("TotalScoreLabel").GetComponent<UILabel>();
		charactersScoreLabel = GameObject.Find("CharactersScoreLabel").GetComponent<UILabel>();
		objectsScoreLabel = GameObject.Find("ObjectsScoreLabel").GetComponent<UILabel>();

		// 3 + 2 + 2 + 2 = 9 seconds.
		totalTime = waitDuration + scoreStep1Duration + scoreStep2Duration + scoreStep3Duration;
		
		if(!mainCamBlur)
		{
			mainCamBlur = GameObject.Find("Main Camera").GetComponent<DepthOfFieldScatter>();
		}
	}

	// Update is called once per frame
	void Update ()
	{	
		currentTime += Time.deltaTime;

		// Before 3 s the blur aperture ramps from 0 to 12. Lerp clamps its factor, so after 9 s
		// the aperture stays at 12. Between 3 and 9 s the total is recomputed every frame.
		if(currentTime < waitDuration || currentTime >= totalTime)
		{
			if(mainCamBlur.enabled)
			{
				mainCamBlur.aperture = Mathf.Lerp(0,12,currentTime/waitDuration);
			}
			return;
		}

		// Both labels must hold integer text. Show writes 0 into them.
		SetTotalScore(System.Int32.Parse(charactersScoreLabel.text)+System.Int32.Parse(objectsScoreLabel.text));
	}

	void StartLabelAnim()
	{
		loseLabel.transform.localPosition = Vector3.zero;
		TweenPosition tween = (TweenPosition)loseLabel.AddComponent( "TweenPosition" );
		tween.enabled = true;
		tween.method = UITweener.Method.EaseInOut;
		tween.duration = 2;
		tween.delay = 1;
		tween.from = Vector3.zero;
		tween.to = new Vector3(0, 130, 0);
	}

	void StartPanelsAnim()
	{	
		for(int i=0;i<panelCount;i++)
		{
			// Scale is reset before from reads it. Each panel therefore grows from 0.01 to 1 over
			// 0.5 s after a 2.5 s delay, finishing at 3 s together with waitDuration.
			panels[i].transform.localScale = new Vector3(0.01f,0.01f,0.01f);
			TweenScale scale = (TweenScale)panels[i].AddComponent( "TweenScale" );
			scale.enabled = true;
			scale.method = UITweener.Method.BounceIn;
			scale.duration = 0.5f;
			scale.delay = 2.5f;
			scale.from = panels[i].transform.localScale;
			scale.to = new Vector3(1,1,1); 
		}
	}
	
	public void Show()
	{
		currentTime = 0;
		
		SetObjectScore(0);
		SetCharactersScore(0);
		SetTotalScore(0);

		StartLabelAnim();
		StartPanelsAnim();

		mainCamBlur.enabled = true;
		mainCamBlur.aperture = 0;

		foreach(UIWidget widget in widgets)
		{
			// The background fades to a quarter opacity and every other widget to full opacity,
			// over waitDuration.
			float alphaVal = widget.gameObject.name.Equals("DebriefBackground") ? 0.25f : 1;
			TweenAlpha.Begin(widget.gameObject, waitDuration, alphaVal);  
		}
		
		restartGame = false;
	}
	
	void SetObjectScore(int sVal)
	{
		objectsScoreLabel.text = ""+sVal;
	}
	
	void SetCharactersScore(int sVal)
	{
		charactersScoreLabel.text = ""+sVal;
	}

	void SetTotalScore(int sVal)
	{
		totalScoreLabel.text = ""+sVal;
	}

	public void Hide()
	{	
		// The blur switches off at once, while the widgets fade out over one second.
		mainCamBlur.enabled = false;
		foreach(UIWidget widget in widgets)
		{
			TweenAlpha.Begin(widget.gameObject, 1, 0);
		}
	}
}
