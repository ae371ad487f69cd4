/*
 * Level transition that slides the incoming level in from the right while the current level slides
 * out to the left, framed by camera tweens. Setup places the next level one gap away and adds
 * tweens to both levels and to the "Main Camera": a short zoom and tilt at the start, and a
 * matching return near the end. The game state object receives TransitionFinished when the
 * incoming level's tween ends.
 */
using UnityEngine;

public class LevelTransitionTranslation : LevelTransition
{
	/// <summary>
	/// Distance between the centres of the two levels: half of each width, plus one unit once setup
	/// runs.
	/// </summary>
	protected float levelDistance = 0f;

	public LevelTransitionTranslation(GameObject _currentLevel, GameObject _nextLevel, float _transitionDuration) : base(_currentLevel, _nextLevel, _transitionDuration)
	{
		// With no current level, only half the next level's width is used.
		levelDistance = nextLevel.GetComponent<Level>().width / 2;
		if (currentLevel != null)
			levelDistance += currentLevel.GetComponent<Level>().width / 2;
	}

	override protected void SwitchLevel(float switchPercentage)
	{
	}

	protected override void SetupLevelSwitch()
	{
		this.levelDistance = nextLevel.GetComponent<Level>().width / 2;
		if (currentLevel != null)
			this.levelDistance += currentLevel.GetComponent<Level>().width / 2;
		
		// The extra unit leaves a gap; widths 10 and 20 give 5 + 10 + 1 = 16, so the next level
		// starts at x 16.
		this.levelDistance ++;
		nextLevel.transform.position = new Vector3(this.levelDistance, nextLevel.transform.position.y, nextLevel.transform.position.z);
		Debug.Log ("Setting up level " + nextLevel);
		
		// Length of each camera phase; a transitionDuration of 5 gives 0.5 s.
		var characterTransitionRatio = 0.2f * transitionDuration / 2;
		// Time left between the two camera phases; for 5 s this is 4 s, and the level tweens run 4
		// + 0.5 = 4.5 s.
		var levelTransitionTime = (transitionDuration - 2 * characterTransitionRatio);
		
		var cam = GameObject.Find("Main Camera");
		// The camera tweens of the last transition, long finished, make way for the new ones.
		foreach (UITweener tween in cam.GetComponents<UITweener>())
			Object.Destroy(tween);
		
		// Zoom de la camera pour preparer la transition
		var pos = (TweenPosition) cam.AddComponent("TweenPosition");
		pos.enabled = true;
		pos.duration = characterTransitionRatio;
		pos.from = cam.transform.localPosition;
		pos.to = new Vector3(cam.transform.localPosition.x, cam.transform.localPosition.y, cam.transform.localPosition.z - 1);
		
		// Translation du niveau actuel afin de le cacher
		var pos2 = (TweenPosition) currentLevel.AddComponent("TweenPosition");
		pos2.enabled = true;
		// The current level moves to -levelDistance, -16 in the example, off the left side.
		pos2.duration = levelTransitionTime + characterTransitionRatio;
		pos2.method = UITweener.Method.EaseOut;
		pos2.from = new Vector3(currentLevel.transform.position.x, currentLevel.transform.position.y, currentLevel.transform.position.z);
		pos2.to = new Vector3(-this.levelDistance, currentLevel.transform.position.y, currentLevel.transform.position.z);
		
		// Translation du niveau arrivee jusque le centre de la piste
		var pos3 = (TweenPosition) nextLevel.AddComponent("TweenPosition");
		pos3.enabled = true;
		pos3.duration = levelTransitionTime + characterTransitionRatio;
		// NGUI's tween sends this message to the receiver when it finishes, which ends the
		// transition.
		pos3.callWhenFinished = "TransitionFinished";
		pos3.eventReceiver = Managers.Game.State.gameObject;
		pos3.method = UITweener.Method.EaseOut;
		// Starts levelDistance to the right of the current level's x, which matches the placement
		// above when the current level sits at x 0.
		pos3.from = new Vector3(currentLevel.transform.position.x + levelDistance, nextLevel.transform.position.y, nextLevel.transform.position.z);
		pos3.to = new Vector3(0, nextLevel.transform.position.y, nextLevel.transform.position.z);
		
		// Redezoom de la camera a sa position actuelle
		var pos4 = (TweenPosition) cam.AddComponent("TweenPosition");
		pos4.enabled = true;
		pos4.duration = characterTransitionRatio;
		// The zoom back starts at 3.5 s and ends at 4 s in the example, before the level tweens
		// finish at 4.5 s.
		pos4.delay = levelTransitionTime - characterTransitionRatio;
		pos4.to = cam.transform.localPosition;
		pos4.from = new Vector3(cam.transform.localPosition.x, cam.transform.localPosition.y, cam.transform.localPosition.z - 1);	
		
		var parentLocalAngles = cam.transform.localRotation.eulerAngles;
		
		// Effet de traveling pour la camera
		var ScreenShakeFocus_rotation = (TweenRotation)cam.AddComponent("TweenRotation");
		ScreenShakeFocus_rotation.enabled = true;
		ScreenShakeFocus_rotation.duration = characterTransitionRatio;
		ScreenShakeFocus_rotation.method = UITweener.Method.EaseOut;
		ScreenShakeFocus_rotation.from = new Vector3 (parentLocalAngles.x, parentLocalAngles.y, parentLocalAngles.z );
		// Tilts the camera 15 degrees about Z during the opening phase.
		ScreenShakeFocus_rotation.to = new Vector3 (parentLocalAngles.x, parentLocalAngles.y, parentLocalAngles.z - 15.0f);

		var ScreenShakeFocus_rotation2 = (TweenRotation)cam.AddComponent("TweenRotation");
		ScreenShakeFocus_rotation2.enabled = true;
		ScreenShakeFocus_rotation2.duration = characterTransitionRatio;
		ScreenShakeFocus_rotation2.delay = levelTransitionTime - characterTransitionRatio;
		ScreenShakeFocus_rotation2.method = UITweener.Method.EaseIn;
		ScreenShakeFocus_rotation2.from = new Vector3 (parentLocalAngles.x, parentLocalAngles.y, parentLocalAngles.z - 15.0f);
		// Brings the tilt back on the same schedule as the zoom back.
		ScreenShakeFocus_rotation2.to = new Vector3 (parentLocalAngles.x, parentLocalAngles.y, parentLocalAngles.z );
	}
}
