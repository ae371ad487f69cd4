using UnityEngine;

public class RallyAction : TriggerAction
{
	/// <summary>
	/// Static and shared by all rallies, and never reset here. It makes the exit input names
	/// unique: "rally_1", "rally_2" and so on, apart from the graph's "input_" ones.
	/// </summary>
	private static int rallyCount;
	
	public RallyAction(Behavior _behavior, float _triggerDuration) : base(_behavior, _triggerDuration)
	{
		behavior.animator.SetInteger("actionType", ((int)ActionType.RALLY));
		behavior.facial.ChangeExpression(FacialExpression.ANGRY);
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.ENNEMY_ACTION, 1.0f);
	}
	
	public override void LaunchAction()
	{		
		// Add another enemy to rally (if possible)
		Behavior rallyBehavior = Managers.Game.Rally(behavior.spawnPoint, behavior.spawnPath);
		// Rally may give nothing; then only the sound plays.
		if (rallyBehavior)
		{
			SequencerGraph currentSequencerGraph = Managers.Game.currentLevel.GetComponent<SequencerGraph>();

			GameObject rallySequencer = new GameObject("Rally");
			SequencerCharacter rallySequencerCharacter = rallySequencer.AddComponent<SequencerCharacter>();
			currentSequencerGraph.AttachNodeObject(rallySequencer);

			// Link new sequencer node to spawner
			rallyBehavior.sequencerNode = rallySequencerCharacter;
			// When the new enemy dies, its "dead" output refires this spawner's spawn input and
			// also feeds the level's exit node.
			SequencerConnector deadConnector = rallySequencerCharacter.AddOutputConnector("dead");
			SequencerConnector spawnConnector = behavior.sequencerNode.inputs["spawn"] as SequencerConnector;
			spawnConnector.activated = false;
			deadConnector.connectTo(spawnConnector);

			// Find sequencer parent
			SequencerNode parent = currentSequencerGraph.GetNode("exit");

			// Link new sequencer node with parent
			deadConnector.connectTo(parent.AddInputConnector("rally_" + ++rallyCount));
		}

		// play audio 
		if(behavior.isFemale)
		{
			PlaySoundIfAvailable(Managers.Sound.onRallyFemale);					
		}
		else 
		{
			PlaySoundIfAvailable(Managers.Sound.onRallyMale);
		}
	}

	public override bool HasAlert ()
	{
		return true;
	}
	
	public override GameObject GetAlert ()
	{
		// The texture is set on the shared FX object itself; TriggerAction then instantiates a
		// copy that carries it.
		GameObject alert = Managers.FXManager.chargingAlert;
		alert.GetComponent<ChargingAlert>().SetTextureAlert(ChargingAlert.AlertType.RALLY);
		return alert;
	}
}
