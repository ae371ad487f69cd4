/*
 * Drives one enemy character: it walks from path point to path point, performs actions at action
 * points, reacts to hits by body part, and is replaced by a ragdoll when its life points run out.
 * Update runs a small state machine over two slots, baseMove and baseAction. A move advances only
 * while no action is set, and when it ends the character either picks an action (at an action
 * point) or the next move. BeenHit and BeenHitByAntiArmor send damage to the armor piece on the
 * struck part, or to life points when that part is bare; either way they interrupt the running
 * action and open a short hit window. The freezed flag links Freeze, UpdateFreezeEffect and
 * RemoveFreeze, and while it is set Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (Facial))]
[RequireComponent (typeof (Animator))]
public class Behavior : MonoBehaviour
{
	public enum ActionState { CLEAN = 0, PREPARE = 1, ACTION = 2 }
	public SequencerCharacter sequencerNode = null;

	public List<string> collisionNames = new List<string>();
	public List<int> collisionScores = new List<int>();
	/// <summary>
	/// Copy of lifePoints taken in Start, used as the denominator of the life ratio sent to the
	/// face; 200 at start and 50 damage gives 150/200 = 0.75.
	/// </summary>
	private int maxLifePoints;

	public GameObject ragdoll = null;
	/// <summary>
	/// Set to 1 by each hit and cleared in Update once animator layer 1 reaches HitLayer.HitState;
	/// while it is above zero, IsHit is true and CanBeHit is false.
	/// </summary>
	private int beenHit = 0;
	/// <summary>
	/// Counts down from hitDuration after a hit; when it reaches zero with no action running, the
	/// facial expression is reset.
	/// </summary>
	private float hitTime = 0f;
	private float hitDuration = 1f;

	public int killedPoints = 0;
	public int interuptedPoints = 0;

	/// <summary>
	/// Seconds of invincibility left, set by Boost and ticked down in Update;
	/// IsDoingInvicibleAction reports true while it is above zero.
	/// </summary>
	private float invicibleTimer = 0;

	public PathPoint currentPathPoint = null;
	public SpawnPoint spawnPoint = null;
	public SeltaVio.Path spawnPath = null;
	/// <summary>
	/// Lets Update build the first move exactly once, on the first frame that has a current path
	/// point.
	/// </summary>
	private bool firstMoveDone = false;

	/// <summary>
	/// Speed is computed as baseSpeed + speedBonus + clamp((StartSpeed + DeltaSpeed) *
	/// DeltaSpeedMultiplier, 0, 1) and then clamped by the Speed setter; speedBonus is never
	/// assigned here, so it stays 0.
	/// </summary>
	private float speed = 0f;
	private float startSpeed = 0f;
	private float speedBonus = 0f;
	private float deltaSpeed = 0f;
	public float baseSpeed = 0.5f;

	public int lifePoints = 200;

	public Animator animator;
	public Facial facial;
	
	private Action baseAction = null;
	private Action baseMove = null;


	public float actionDuration = 0.0f;
	public float hideDuration = 0.0f;
	public float checkDuration = 0.0f;

	private CharacterSettings settings;

	private GameObject equippement = null;
	private Weapon equipedWeapon = null;

	public Armor[] armor;
	public ArmorOffsets armorOffsets;
	public GameObject boostFX = null;
	public bool boosted = false;

	private GameObject freezeFX = null;
	private float speedBeforeFreeze;
	private bool freezed = false;

	private SkinnedMeshRenderer[] skinnedMeshRenderers;
	private Color[] initialColors;

	private Light glowEffect;

	public float Speed { 
		get {
			return speed;
		}
		set {
			// Clamps to [0.5, 2]. For example 0.5 + (0.3 + 0.1) * 1.5 = 1.1 is kept as is, while
			// 2.5 becomes 2.
			speed = Mathf.Max(0.5f, Mathf.Min( value, 2.0f ));
		}
	}

	public float StartSpeed { 
		get {
			return startSpeed;
		}
		
		set {
			// Clamped to [0, 0.5].
			startSpeed = Mathf.Max(0f, Mathf.Min( value, 0.5f ));
		}
	}
	
	public float DeltaSpeed {
		get {
			return deltaSpeed;
		}
		
		set {
			// Clamped to [0, 0.25]. ChooseMove adds to it at each action point, so it grows along
			// the path but saturates at 0.25.
			deltaSpeed = Mathf.Max(0f, Mathf.Min( value, 0.25f ));
		}
	}

	private float deltaSpeedMultiplier = 1.0f;
	public float DeltaSpeedMultiplier { 
		get {
			return deltaSpeedMultiplier;
		}
		
		set {
			// Clamped to [1, 2], so it can only scale the speed term up, never down.
			deltaSpeedMultiplier = Mathf.Max(1f, Mathf.Min( value, 2.0f ));
		}
	}

	public float equippementSpeed { 
		get {
			// Reports 0 when no weapon is held.
			return equipedWeapon == null ? 0 : equipedWeapon.ennemyProjectileSpeed;
		}
	}

	/// <summary>
	/// Impulse applied to every ragdoll body at death unless it is zero; TakeTazer zeroes it.
	/// </summary>
	public Vector3 hitDirection;

	/// <summary>
	/// Accumulated in Update only while the character is not frozen; reported to the watches at
	/// death.
	/// </summary>
	private float lifeTime;

	/// <summary>
	/// Alert instance shown above the head bone for InitialAlertDuration seconds after Equip.
	/// </summary>
	private GameObject alert;
	private GameObject head;

	public CatcherType catcherType;
	public CharacterArchetype archetype;
	public bool isRallyCharacter;

	public delegate void EnnemyHasBeenHit();
	/// <summary>
	/// Static hook shared by all characters and invoked at the start of both hit handlers.
	/// </summary>
	public static EnnemyHasBeenHit ennemyHasBeenHit = null;

	public bool isFemale;

	/// <summary>
	/// Damage multipliers per body part: a 40 damage head shot costs 80 life points or 80 armor
	/// damage, while other parts take the damage as is.
	/// </summary>
	private static float percentageHead = 2.0f;
	private static float percentageChest = 1.0f;
	private static float percentagePelvis = 1.0f;
	private static float percentageArm = 1.0f;
	private static float percentageLeg = 1.0f;

	/// <summary>
	/// Turns an action type into a new Action, or returns null when the character cannot do it.
	/// Attack, rally and motivate each need the matching archetype plus a held weapon, and hiding
	/// needs the STEALTH archetype and a point that allows it. Once the level is finished, every
	/// type other than CATCH becomes TAUNT, and CATCH gives a taunt too. While the game waits for
	/// the finish, CATCH gives null. Callers must handle null.
	/// </summary>
	private static Action CreateAction( Behavior _behavior, ActionType actionType, float actionDuration, bool equipped, bool hidden )
	{
		if(Managers.Game.IsLevelFinished() && actionType != ActionType.CATCH) {
			actionType = ActionType.TAUNT;
		}

		switch(actionType) {
		case ActionType.WAIT :
			return new WaitAction( _behavior, actionDuration );
		case ActionType.ATTACK :
			if(_behavior.archetype == CharacterArchetype.RANGED && equipped)
				return new AttackAction( _behavior, actionDuration );
			else 
				return null;
		case ActionType.MENU_ATTACK:
			// Menu attacks use a fixed 0.30 duration and ignore actionDuration.
			return new AttackMenuAction( _behavior, 0.30f );
		case ActionType.RALLY :
			if(_behavior.archetype == CharacterArchetype.RALLY && equipped)
				return new RallyAction( _behavior, actionDuration );
			else 
				return null;
		case ActionType.MOTIVATE :
			if(_behavior.archetype == CharacterArchetype.SUPPORT  && equipped)
				return new MotivateAction( _behavior, actionDuration );
			else 
				return null;
		case ActionType.HIDE_DOWN :
		case ActionType.HIDE_LEFT :
		case ActionType.HIDE_RIGHT :
			if(_behavior.archetype == CharacterArchetype.STEALTH && hidden)
				return new HideAction( _behavior, actionDuration, actionType );
			else 
				return null;
		case ActionType.TAUNT :
			return new TauntAction(_behavior, actionDuration);
		case ActionType.CATCH :
			if(Managers.Game.IsLevelFinished()) return new TauntAction(_behavior,actionDuration);
			else if(Managers.Game.IsWaitingForFinish()) return null;
			else return new JumpCatch(_behavior);
		}
		return null;
	}
	
	/// <summary>
	/// The MoveAction constructor takes the speed before the decelerate flag, the reverse of this
	/// method's parameter order.
	/// </summary>
	private static Action CreateMoveAction( Behavior _behavior, Vector3 desiredPosition, bool _shouldDecelerate, float _speed, bool towardsCatchPoint )
	{
		return new MoveAction( _behavior, desiredPosition, _speed, _shouldDecelerate, towardsCatchPoint );
	}

	public static float InitialAlertDuration = 3.0f;

	/// <summary>
	/// Picks the offset that matches the armor strength; any other type falls back to the weak
	/// offset.
	/// </summary>
	private static Offset ArmorOffset( Armor armor, Offsets offsets ) 
	{
		switch(armor.type) {
		case ArmorType.WEAK:
			return offsets.weak;
		case ArmorType.MEDIUM:
			return offsets.medium;
		case ArmorType.STRONG:
			return offsets.strong;
		default:
			return offsets.weak;
		}
	}

	/// <summary>
	/// Parents the armor piece to the bone and applies the offset's local position, Euler rotation
	/// and scale, so the piece follows that bone's animation.
	/// </summary>
	private static void PutArmor( Armor armor, Transform bone, Offsets offsets ) 
	{
		Offset offset = ArmorOffset(armor,offsets);

		armor.transform.parent = bone;
		armor.transform.localPosition = offset.offsetPosition;
		armor.transform.localRotation = Quaternion.Euler(offset.offsetRotation);
		armor.transform.localScale = offset.offsetScale;
	}

	void Start()
	{
		settings = gameObject.GetComponent<CharacterSettings>();

		// A child Light is required; it is switched off at start.
		glowEffect = GetComponentInChildren<Light>();
		glowEffect.enabled = false;

		animator = GetComponent<Animator>();
		// Layer 1 is the layer Update reads to detect the hit state.
		animator.SetLayerWeight(1,1f);
		animator.SetLayerWeight(2,1f);

		// Whatever lifePoints holds when Start runs becomes the maximum for the life ratio.
		maxLifePoints = lifePoints;

		facial = GetComponent<Facial>();
		
		// Matches bone names to armor slots. Armor is attached only if the array was filled (by
		// Protect or the inspector) before Start runs; pieces added later are not parented to any
		// bone.
		Transform[] skeleton = gameObject.GetComponentsInChildren<Transform>();
		for(int i=0;i<skeleton.Length;i+=1) {	
			Transform t = skeleton[i];		
			if(t.name == "Head") {
				if(armor != null && armor[(int)ArmorLocation.HEAD] != null) 
					Behavior.PutArmor(armor[(int)ArmorLocation.HEAD],t,armorOffsets.headOffset);
			} else if (t.name == "Chest") {
				if(armor != null && armor[(int)ArmorLocation.CHEST] != null) 
					Behavior.PutArmor(armor[(int)ArmorLocation.CHEST],t,armorOffsets.chestOffset);
			} else if (t.name == "Hips") {
				if(armor != null && armor[(int)ArmorLocation.PUBIS] != null) 
					Behavior.PutArmor(armor[(int)ArmorLocation.PUBIS],t,armorOffsets.pubisOffset);
			} else if (t.name == "Lower_Arm_R") {
				if(armor != null && armor[(int)ArmorLocation.RIGHT_ARM] != null) 
					Behavior.PutArmor(armor[(int)ArmorLocation.RIGHT_ARM],t,armorOffsets.rightArmOffset);
			} else if (t.name == "Lower_Arm_L") {
				if(armor != null && armor[(int)ArmorLocation.LEFT_ARM] != null) 
					Behavior.PutArmor(armor[(int)ArmorLocation.LEFT_ARM],t,armorOffsets.leftArmOffset);
			} else if (t.name == "Lower_Leg_R") {
				if(armor != null && armor[(int)ArmorLocation.RIGHT_LEG] != null) 
					Behavior.PutArmor(armor[(int)ArmorLocation.RIGHT_LEG],t,armorOffsets.rightLegOffset);
			} else if (t.name == "Lower_Leg_L") {
				if(armor != null && armor[(int)ArmorLocation.LEFT_LEG] != null) 
					Behavior.PutArmor(armor[(int)ArmorLocation.LEFT_LEG],t,armorOffsets.leftLegOffset);
			} else if (t.name == "Hand_R") {
				// A weapon given through Equip before Start is placed in the right hand with a
				// fixed local pose; a later Equip does not reparent it.
				if(equippement) {
					equippement.transform.parent = t;
					equippement.transform.localPosition = new Vector3(-0.1f,0.03f,-0.016f);
					equippement.transform.localRotation = Quaternion.Euler(new Vector3(-90,0,90));
				}
			}	
		}

		animator.SetLookAtPosition( Managers.Game.ControlsCameraPosition() );
		
		animator.SetLookAtWeight(lookAtWeight);

		// Colours are read after the skin change, so the freeze tint starts from the skinned
		// colour and RemoveFreeze returns to it.
		skinnedMeshRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

		initialColors = new Color[skinnedMeshRenderers.Length];

		for(int i=0;i<skinnedMeshRenderers.Length;i+=1) {
			
			SkinnedMeshRenderer m = skinnedMeshRenderers[i];

			Managers.Game.skinManager.ChangeSkin(m, catcherType);

			initialColors[i] = m.material.color;
		}

		if(catcherType == CatcherType.Swat) {
			StarringPanel.ActiveInstance().IntroduceSwatIfNecessary(this);
		}
	}

	void OnDestroy()
	{
	}

	public void OnActivate()
	{
		enabled = true;
		
		if(animator != null)
			animator.enabled = true;
	}

	public void OnDeactivate()
	{
		enabled = false;
		
		if(animator != null) {
			// Zeroing the movement parameters before disabling the animator keeps it from holding
			// the last walk and strafe values.
			animator.SetFloat("walkSpeed", 0.0f );
			animator.SetFloat("strafeSpeed", 0.0f );
			animator.enabled = false;
		}
	}

	void Update()
	{
		// A frozen character skips everything below, including lifetime, hit and invincibility
		// timers.
		if(freezed) return;

		lifeTime += Time.deltaTime;

		if(alert != null) {
			// Places the alert above the head by the head sphere radius plus half the alert mesh
			// height; this requires a SphereCollider on the head bone.
			SphereCollider sphere = head.GetComponent<SphereCollider>();
			MeshFilter meshFilter = alert.GetComponentInChildren<MeshFilter>();
			alert.transform.position = head.transform.position + new Vector3(0,sphere.radius + meshFilter.mesh.bounds.size.y/2,0);
			alert.transform.LookAt(Managers.Controls.controlledCamera.transform);
			alert.transform.localEulerAngles = new Vector3( alert.transform.localEulerAngles.x+180,alert.transform.localEulerAngles.y,alert.transform.localEulerAngles.z +180);
		}

		// Outside the game the fixed 2.2 goes through the Speed setter and ends up as 2.0.
		if(firstMoveDone == false && currentPathPoint != null) {
			firstMoveDone = true;
			if(Managers.Game.isInGame()) {
				Speed = baseSpeed + speedBonus + Mathf.Clamp( (StartSpeed + DeltaSpeed) * DeltaSpeedMultiplier, 0f, 1f);
			} else {
				Speed = 2.2f;
			}
			baseMove = CreateMoveAction( this, currentPathPoint.transform.position, currentPathPoint.IsActionPoint(), Speed, currentPathPoint.IsCatchPoint() );
		} else if(baseMove != null && baseAction == null) {
			baseMove.Update( Time.deltaTime );

			if(baseMove.IsDone()) {
				baseMove = null;
				// ChooseAction casts the point to ActionPoint, so it is only reached when
				// IsActionPoint is true.
				if(currentPathPoint.IsActionPoint()) 
					ChooseAction();

				if(baseAction == null) 
					ChooseMove();
			}
		} else if (baseAction != null) {
			// An action set through ForceAction during a move also lands here. The move is skipped
			// while the action runs, and ChooseMove replaces it when the action ends.
			baseAction.Update( Time.deltaTime );
			
			if(baseAction.IsDone()) {
				baseAction = null;
				ChooseMove();
			}
		} else if (baseAction == null ) {
			ChooseAction();
		}

		if(beenHit > 0) {

			// During a hit the head stops tracking the camera.
			lookAtWeight = 0;
			animator.SetLookAtWeight(lookAtWeight);

			AnimatorStateInfo hitInfo = animator.GetCurrentAnimatorStateInfo(1);
			// The hit window ends once layer 1 actually enters the hit state, not after a fixed
			// time.
			if(hitInfo.nameHash == Animator.StringToHash("HitLayer.HitState")) {
				beenHit = 0;
			}

		} else {
			if(baseAction == null && lookAtWeight < maxLookAtWeight) {
				// Recovers at 0.2 per second up to 0.8 and only while no action runs; from 0 that
				// takes 4 seconds.
				lookAtWeight = Mathf.Min(lookAtWeight + Time.deltaTime * lookAtWeightSpeedRecovery,maxLookAtWeight);
				animator.SetLookAtWeight(lookAtWeight);
			}

			// Clears the hit parameter that AnimateForHit set, so it stays nonzero only while
			// beenHit is set.
			animator.SetInteger("collisionType", 0);
		}

		if(hitTime > 0) {
			hitTime -= Time.deltaTime;
			if(hitTime <= 0 && baseAction == null) {
				facial.ResetExpression();
			}
		}

		if(invicibleTimer > 0) {
			invicibleTimer -= Time.deltaTime;
		}
	}

	private void AddAlert(GameObject alertPrefab) {
		if(alertPrefab != null) {
			// The alert is destroyed after InitialAlertDuration seconds; Update's null check then
			// fails because Unity treats destroyed objects as null.
			alert = (GameObject)Object.Instantiate(alertPrefab);
			alert.transform.parent = gameObject.transform;
			head = UnityUtil.FindInChildren(gameObject, "Head");
			Destroy(alert,InitialAlertDuration);
		}
	}

	public void Equip(GameObject _equippement, GameObject alertPrefab = null)
	{
		equippement = _equippement;
		if(equippement != null) {
			// The Weapon component is cached for equippementSpeed; the alert is shown only when
			// non-null equipment is given.
			equipedWeapon = equippement.GetComponent<Weapon>();
			AddAlert(alertPrefab);
		}
	}

	public void Disarm()
	{

		if(equippement) {
			// The dropped weapon gets a Rigidbody and is reattached to the level. Once it is
			// cleared, CreateAction refuses the weapon actions and Shoot and Reload do nothing.
			Managers.GameWatches.incrementWatch( GameWatches.GameWatch.DISARM_ENNEMY, 1);

			equippement.AddComponent<Rigidbody>();

			Managers.Game.currentLevelComponent.AttachToLevel(equippement);
			equippement = null;
			equipedWeapon = null;
		}
	}

	public void Protect( string armorDescription )
	{
		// Replaces the whole armor array; to be attached to bones this has to happen before Start.
		armor = ResourcesLoader.InstantiateArmorSet(armorDescription);
	}
	
	public bool IsArmored()
	{
		if(armor != null) {
			// The array is indexed by ArmorLocation; any one filled slot of the seven counts as
			// armored.
			if(armor[(int)ArmorLocation.HEAD] != null 
			   || armor[(int)ArmorLocation.CHEST] != null
			   || armor[(int)ArmorLocation.PUBIS] != null
			   || armor[(int)ArmorLocation.LEFT_ARM] != null
			   || armor[(int)ArmorLocation.RIGHT_ARM] != null
			   || armor[(int)ArmorLocation.LEFT_LEG] != null
			   || armor[(int)ArmorLocation.RIGHT_LEG] != null
			)
				return true;
		}
		return false;
	}

	private void ChooseMove()
	{

		// When the point offers no next point, a one-second wait action is run instead and the
		// choice is tried again when it ends.
		PathPoint where = currentPathPoint.ChoosePath();
		if(where) {

			// The exact-type check means only ActionPoint itself, not a subtype, adds its
			// deltaSpeed.
			if(currentPathPoint.GetType() == typeof(ActionPoint)) {
				DeltaSpeed += ((ActionPoint)currentPathPoint).deltaSpeed;
			}
			Speed = baseSpeed + speedBonus + Mathf.Clamp( (StartSpeed + DeltaSpeed) * DeltaSpeedMultiplier, 0f, 1f);

			// The old point is freed before the reference moves on, because FreePath at death only
			// frees the current one.
			currentPathPoint.Free();
			SetPathPoint(where);

			baseMove = CreateMoveAction( this, currentPathPoint.transform.position, currentPathPoint.IsActionPoint(), Speed, currentPathPoint.IsCatchPoint() );
		} else {
			baseAction = CreateAction( this, ActionType.WAIT, 1f, false, false);
			// Actions receive this object's audio source to play through.
			baseAction.audio = audio;
		}
	}

	/// <summary>
	/// Replaces the running action from outside; passing null clears it, and Update then resumes
	/// the suspended move.
	/// </summary>
	public void ForceAction( Action action ) {
		baseAction = action;
		if(baseAction != null) 
			baseAction.audio = audio;
	}

	public void StopAction() {
		// Only asks the action to stop; baseAction stays set until the action reports done in
		// Update.
		if(baseAction != null)
			baseAction.Stop();
	}

	private void ChooseAction()
	{
		// The current point must be an ActionPoint; equipped means a weapon is still held, and
		// hiding permission comes from the point.
		baseAction = CreateAction( this, ((ActionPoint)currentPathPoint).actionType, actionDuration, equippement != null, ((ActionPoint)currentPathPoint).CanHide()); 
		if(baseAction != null)
			baseAction.audio = audio;
	}

	public void SetPathPoint( PathPoint pathPoint )
	{
		currentPathPoint = pathPoint;
	}

	private float maxLookAtWeight = 0.8f;
	private float lookAtWeightSpeedRecovery = 0.2f;

	private float lookAtWeight = .8f;

	private void AnimateForHit( CharacterLocation location , float PercentPower ) {
		// Frozen characters and hits below full power (currentPercentPower under 1) get no hit
		// animation or expression.
		if(freezed) return;
		if(PercentPower < 1f) return;

		animator.SetInteger("collisionType", (int)location);
		animator.SetFloat("randomHit", 0);

		switch(location) {
		case CharacterLocation.HEAD:
			facial.ChangeExpression(FacialExpression.HEAD_SHOT); 
			break;
		case CharacterLocation.PUBIS:
			facial.ChangeExpression(FacialExpression.PUBIS_HIT); 
			break;
		case CharacterLocation.CHEST:
		case CharacterLocation.LEFT_ARM:
		case CharacterLocation.RIGHT_ARM:
		case CharacterLocation.LEFT_LEG:
		case CharacterLocation.RIGHT_LEG:
			facial.ChangeExpression(FacialExpression.HIT); 
			break;
		}
	}

	public void BreakAllArmors() {
		// One bone name per slot, each mapped by BreakArmor to a different slot, so all seven
		// slots are covered.
		BreakArmor("Head");
		BreakArmor("Chest");
		BreakArmor("Hips");
		BreakArmor("Upper_Arm_L");
		BreakArmor("Upper_Arm_R");
		BreakArmor("Foot_L");
		BreakArmor("Foot_R");
	}

	public bool BreakArmor( string hitLocationName, bool now = false) {
		Armor _armor = null;
		
		if(armor != null) {
			// Several bones map to each limb slot, for example a hand, the lower arm and the upper
			// arm all map to the arm slot. Names not listed break nothing.
			if( hitLocationName == "Head" ) _armor = armor[(int)ArmorLocation.HEAD];
			else if( hitLocationName == "Chest") _armor = armor[(int)ArmorLocation.CHEST];
			else if( hitLocationName == "Hips")  _armor = armor[(int)ArmorLocation.PUBIS];
			else if( hitLocationName == "Upper_Arm_L" || hitLocationName == "Lower_Arm_L" || hitLocationName == "Hand_L" )  _armor = armor[(int)ArmorLocation.LEFT_ARM];
			else if( hitLocationName == "Upper_Arm_R" || hitLocationName == "Lower_Arm_R" || hitLocationName == "Hand_R" )  _armor = armor[(int)ArmorLocation.RIGHT_ARM];
			else if( hitLocationName == "Foot_L"  || hitLocationName == "Upper_Leg_L" || hitLocationName == "Lower_Leg_L")  _armor = armor[(int)ArmorLocation.LEFT_LEG];
			else if( hitLocationName == "Foot_R"  || hitLocationName == "Upper_Leg_R" || hitLocationName == "Lower_Leg_R")  _armor = armor[(int)ArmorLocation.RIGHT_LEG];
		}
		
		if(_armor != null) {
			// Returns true only if that bone's slot held a piece, which is then broken,
			// immediately if now is set.
			_armor.Break(now);
			_armor = null;
			return true;
		}
		
		return false;
	}

	public void BeenHitByAntiArmor( string hitLocationName, float damage, ProjectileType projectileType, bool mainTarget, float currentPercentPower)
	{
		if(ennemyHasBeenHit != null) ennemyHasBeenHit();
		
		Managers.GameWatches.incrementWatch( GameWatches.GameWatch.HIT_ENNEMY, 1);

		// Walks HEAD through RIGHT_LEG by enum value, so this requires a non-null armor array
		// covering those values. Every piece reacts, no life points are lost, and the hit
		// animation always plays as a full-power head hit.
		for(ArmorLocation i= ArmorLocation.HEAD; i <= ArmorLocation.RIGHT_LEG; i += 1) {
			if(armor[(int)i] != null) 
				armor[(int)i].OnHitByAntiArmor();
		}
		
		AnimateForHit(CharacterLocation.HEAD , 1);

		// Any running action is interrupted and the character moves on; only attack, rally and
		// motivate count as interrupted actions in the watches.
		if(baseAction != null) {
			if(baseAction.GetType() == typeof( AttackAction ) 
			   || baseAction.GetType() == typeof( RallyAction )
			   || baseAction.GetType() == typeof( MotivateAction ) ) {

				Managers.GameWatches.incrementWatch( GameWatches.GameWatch.INTERRUPT_ENNEMY_ACTION, 1);
			}

			baseAction.Interrupt();
			baseAction = null;
			ChooseMove();
			
		}
		
		beenHit = 1;
		hitTime = hitDuration;
	}
	
	public void BeenHit( string hitLocationName, float damage, ProjectileType projectileType, bool mainTarget, float currentPercentPower)
	{

		if(ennemyHasBeenHit != null) ennemyHasBeenHit();

		settings.PlayHitSound();
		Managers.GameWatches.incrementWatch( GameWatches.GameWatch.HIT_ENNEMY, 1);

		// Stays 0 when armor absorbs the hit, when the name matches no part, or when a held weapon
		// is knocked out of the right hand.
		int scoreToRemove = 0;

		if(hitLocationName == "Head") {
			// The head-hit watches count only hits on the main target; life and armor damage apply
			// either way.
			if(mainTarget) {
				Managers.GameWatches.incrementWatch( GameWatches.GameWatch.HIT_ENNEMY_HEAD, 1);
				if(catcherType == CatcherType.Sister ) {
					Managers.GameWatches.incrementWatch( GameWatches.GameWatch.SISTER_HIT_IN_THE_HEAD, 1);
				}
			}
			// An armored part sends the damage (doubled for the head) to the piece, and the slot
			// is emptied once OnHit returns true. A bare part animates and loses life points; for
			// example 25 damage to the head costs 50.
			if(armor != null && armor[(int)ArmorLocation.HEAD]) {
				if(armor[(int)ArmorLocation.HEAD].OnHit(percentageHead * damage)) {
					armor[(int)ArmorLocation.HEAD] = null;
				}
			} else {
				AnimateForHit(CharacterLocation.HEAD , currentPercentPower);
				scoreToRemove = (int)(percentageHead * damage);
			}
		}
		else if(hitLocationName == "Chest") {
			Managers.GameWatches.incrementWatch( GameWatches.GameWatch.HIT_ENNEMY_CHEST, 1);
			if(armor != null && armor[(int)ArmorLocation.CHEST]) {
				if(armor[(int)ArmorLocation.CHEST].OnHit(damage)) {
					armor[(int)ArmorLocation.CHEST] = null;
				}
			} else {
				AnimateForHit(CharacterLocation.CHEST, currentPercentPower);
				scoreToRemove = (int)(percentageChest * damage);
			}
		}
		
		else if(hitLocationName == "Hips") {
			Managers.GameWatches.incrementWatch( GameWatches.GameWatch.HIT_ENNEMY_PUBIS, 1);

			if(catcherType == CatcherType.Dad ) {
				Managers.GameWatches.incrementWatch( GameWatches.GameWatch.DAD_HIT_IN_THE_PUBIS, 1);
			}
			
			if(armor != null && armor[(int)ArmorLocation.PUBIS]) {
				if(armor[(int)ArmorLocation.PUBIS].OnHit(damage)) {
					armor[(int)ArmorLocation.PUBIS] = null;
				}
			} else {
				AnimateForHit(CharacterLocation.PUBIS, currentPercentPower);
				scoreToRemove = (int)(percentagePelvis * damage);
			}
		}

		else if(hitLocationName == "Upper_Arm_L" || hitLocationName == "Lower_Arm_L"  || hitLocationName == "Hand_L" ) {
			Managers.GameWatches.incrementWatch( GameWatches.GameWatch.HIT_ENNEMY_LEFT_ARM, 1);
			if(armor != null && armor[(int)ArmorLocation.LEFT_ARM]) {
				if(armor[(int)ArmorLocation.LEFT_ARM].OnHit(damage)) {
					armor[(int)ArmorLocation.LEFT_ARM] = null;
				}
			} else {
				AnimateForHit(CharacterLocation.LEFT_ARM, currentPercentPower);
				scoreToRemove = (int)(percentageArm * damage);
			}
		}
		
		else if(hitLocationName == "Upper_Arm_R" || hitLocationName == "Lower_Arm_R"  || hitLocationName == "Hand_R" ) {
			Managers.GameWatches.incrementWatch( GameWatches.GameWatch.HIT_ENNEMY_RIGHT_ARM, 1);
			if(armor != null && armor[(int)ArmorLocation.RIGHT_ARM]) {
				if(armor[(int)ArmorLocation.RIGHT_ARM].OnHit(damage)) {
					armor[(int)ArmorLocation.RIGHT_ARM] = null;
				}
			} else {
				// A bare right arm holding a weapon is disarmed instead of losing life points.
				if(equippement) {
					Disarm();
				} else {
					scoreToRemove = (int)(percentageArm * damage);
				}
				AnimateForHit(CharacterLocation.RIGHT_ARM, currentPercentPower);
			}
		}
		
		else if(hitLocationName == "Foot_L"  || hitLocationName == "Upper_Leg_L" || hitLocationName == "Lower_Leg_L") {
			Managers.GameWatches.incrementWatch( GameWatches.GameWatch.HIT_ENNEMY_LEFT_LEG, 1);

			if(catcherType == CatcherType.Papy ) {
				Managers.GameWatches.incrementWatch( GameWatches.GameWatch.GRANDPA_HIT_IN_THE_LEGS, 1);
			}
			
			if(armor != null && armor[(int)ArmorLocation.LEFT_LEG]) {
				if(armor[(int)ArmorLocation.LEFT_LEG].OnHit(damage)) {
					armor[(int)ArmorLocation.LEFT_LEG] = null;
				}
			} else {
				AnimateForHit(CharacterLocation.LEFT_LEG, currentPercentPower);
				scoreToRemove = (int)(percentageLeg * damage);
			}
		}
		
		else if(hitLocationName == "Foot_R"  || hitLocationName == "Upper_Leg_R" || hitLocationName == "Lower_Leg_R") {
			Managers.GameWatches.incrementWatch( GameWatches.GameWatch.HIT_ENNEMY_RIGHT_LEG, 1);

			if(catcherType == CatcherType.Papy ) {
				Managers.GameWatches.incrementWatch( GameWatches.GameWatch.GRANDPA_HIT_IN_THE_LEGS, 1);
			}

			if(armor != null && armor[(int)ArmorLocation.RIGHT_LEG]) {
				if(armor[(int)ArmorLocation.RIGHT_LEG].OnHit(damage)) {
					armor[(int)ArmorLocation.RIGHT_LEG] = null;
				}
			} else {
				AnimateForHit(CharacterLocation.RIGHT_LEG, currentPercentPower);
				scoreToRemove = (int)(percentageLeg * damage);
			}
		}

		if(baseAction != null) {
			
			if(baseAction.GetType() == typeof( AttackAction ) 
			   || baseAction.GetType() == typeof( RallyAction )
			   || baseAction.GetType() == typeof( MotivateAction ) ) {
				
				// Counts only the three support-type actions, but every action type is interrupted
				// below.
				Managers.GameWatches.incrementWatch( GameWatches.GameWatch.INTERRUPT_ENNEMY_ACTION, 1);
			}
			
			baseAction.Interrupt();
			baseAction = null;
			ChooseMove();
		}

		// The int cast truncates, so damage of 0.9 on a limb gives 0 and no life points are lost.
		if(scoreToRemove > 0) {
			DecreaseLifePoints(scoreToRemove,hitLocationName,projectileType);
		}
	
		// The hit window opens even when armor absorbed the whole hit.
		beenHit = 1;
		hitTime = hitDuration;
	}
	
	public bool IsHit()
	{
		return beenHit > 0;
	}

	public bool IsDoingInvicibleAction() {
		// Invincibility comes from a Boost timer or from a catch, jump-catch or tazed action
		// running.
		if(invicibleTimer > 0 
		   || baseAction != null && (baseAction.GetType() == typeof( JumpCatch ) 
		                          ||  baseAction.GetType() == typeof( CatchAction )
		                          ||  baseAction.GetType() == typeof( TazedAction ) )
		   ) {
			return true;
		}
		return false;
	}

	public bool CanBeHit() {
		return ! IsHit() && ! freezed && ! IsDoingInvicibleAction();
	}

	public void ProjectileLaunched() {
		// A hiding character is forced into cover as soon as a projectile is launched.
		if(baseAction != null && baseAction.GetType() == typeof( HideAction ) ) {
			((HideAction)baseAction).ForceHide();
		}
	}

	public void TakeTazer() {
		// With hitDirection zeroed, the ragdoll gets only the forward impulse on its head body.
		hitDirection = Vector3.zero;

		Die("Head");
	}

	public void Shoot()
	{
		// Shoot, ShootWithSpeed and Reload forward to the held Weapon and do nothing once
		// disarmed.
		if(equippement) {
			equippement.GetComponent<Weapon>().Shoot();
		}
	}

	public void ShootWithSpeed( float speed  )
	{
		if(equippement) {
			equippement.GetComponent<Weapon>().ShootWithSpeed( speed );
		}
	}

	public void Reload()
	{
		if(equippement) {
			equippement.GetComponent<Weapon>().Reload();
		}
	}

	public void Boost() {
		boosted = true;

		// Each Boost restarts invincibility at the game's duration. The effect object is created
		// only once and stays parented to the character; boosted is not cleared here.
		invicibleTimer = Managers.Game.invicibleDuration;
		
		if(boostFX == null) {
			boostFX = CharacterLoader.LoadBoostFX();
			boostFX.transform.position = gameObject.transform.position;
			boostFX.transform.rotation = Quaternion.LookRotation(Vector3.up);
			boostFX.transform.parent = gameObject.transform;
		}
	}

	public void Freeze(float duration, float radius) {

		// A second freeze while frozen only restarts the timer (not once the block fades out); the
		// duration and radius given are ignored.
		if(freezed) {
			FreezeBlock fb = freezeFX.GetComponent<FreezeBlock>();
			fb.ResetTimer();
		}
		else {
			freezed = true;

			// The animator speed is stored so UpdateFreezeEffect can interpolate from it and ratio
			// 0 restores it.
			speedBeforeFreeze = animator.speed;
			
			// Disabling every child collider keeps physics contacts off the frozen body until
			// RemoveFreeze turns them all back on.
			Collider[] colliders = transform.GetComponentsInChildren<Collider>();
			foreach (Collider collider in colliders) {
				collider.enabled = false;
			}
			
			freezeFX = CharacterLoader.LoadFreezeFX();
			FreezeBlock fx = freezeFX.GetComponentInChildren<FreezeBlock>();
			
			// The duration is handed only to the freeze block.
			fx.AttachToBehavior(this, duration);
		}
	}

	public void UpdateFreezeEffect(float ratio) {

		// Ratio 0 leaves the original look, and ratio 1 stops the animator and adds 0.4 to blue.
		// At 0.5, an animator speed of 1 becomes 0.5 and a blue of 0.2 becomes 0.4.
		animator.speed = Mathf.Lerp(speedBeforeFreeze,0,ratio);

		// Each renderer's blue target comes from its own original colour.
		for(int i = 0; i< skinnedMeshRenderers.Length; i+= 1) {
			float blue = Mathf.Lerp(initialColors[i].b, initialColors[i].b + 0.4f, ratio);
			skinnedMeshRenderers[i].material.color = new Color(initialColors[i].r,initialColors[i].g,blue,initialColors[i].a);
		}
	}

	public void RemoveFreeze() {

		// Calling with 0 first restores the stored animator speed and the initial colours.
		UpdateFreezeEffect(0);

		Destroy(freezeFX);
		freezeFX = null;
		freezed = false;
		
		// Every child collider is re-enabled, whatever its state was before the freeze.
		Collider[] colliders = transform.GetComponentsInChildren<Collider>();
		foreach (Collider collider in colliders) {
			collider.enabled = true;
		}
	}
	
	private void DecreaseLifePoints(int damage, string hitLocationName, ProjectileType projectileType)
	{
		// Life can drop below zero; the ratio sent to the face then goes negative. For example,
		// 200 max and two 30-point hits leave 140, which is a ratio of 0.7.
		lifePoints -= damage;

		facial.NotifyLifePercentage( (float)lifePoints / (float)maxLifePoints );

		if(lifePoints <= 0) {

			// The kill-type watches are counted before Die, which destroys the object.
			if(projectileType == ProjectileType.bomba) {
				Managers.GameWatches.incrementWatch( GameWatches.GameWatch.ENNEMY_KILLED_WITH_BOMBA, 1);
			} else if(projectileType == ProjectileType.tennis) {
				Managers.GameWatches.incrementWatch( GameWatches.GameWatch.ENNEMY_KILLED_WITH_TENNIS_BALL, 1);
			}

			if(baseProjectile.isSpecialProjectile(projectileType)) {
				Managers.GameWatches.incrementWatch( GameWatches.GameWatch.ENNEMY_KILLED_WITH_SPECIAL_PROJECTILE, 1);
			}
			
			Die( hitLocationName );
		}
		else {
			// A hit that does not kill adds the glow effect instead.
			Managers.FXManager.AddGlowInGameFx(gameObject,true);
		}
	}

	private void FreePath() 
	{
		// A character that never got a path point has nothing to free.
		if(currentPathPoint == null) return;

		currentPathPoint.Free();
	}

	public void Die( string lastHitLocation )
	{
		// Destroy waits for the end of the frame: no Update may pick an action for the stopped move.
		enabled = false;
		if(baseMove != null) 
			baseMove.Stop();

		// The sequencer node, if any, is told about the death before the ragdoll is spawned.
		if(sequencerNode != null)
			sequencerNode.CharacterIsDead();

		float distance = Vector3.Distance(gameObject.transform.position, Managers.Controls.transform.position);
		// A kill closer than closeKillDistance to the controls counts as a close kill.
		if(distance <  Managers.Game.closeKillDistance) {
			Managers.GameWatches.incrementWatch( GameWatches.GameWatch.CLOSE_ENNEMY_KILL, 1);
		}

		Managers.GameWatches.setWatchValue( GameWatches.GameWatch.LAST_ENNEMY_LIFETIME, lifeTime);
		Managers.GameWatches.incrementWatch( GameWatches.GameWatch.ENNEMY_KILLED, 1);

		// The ragdoll spawns at the character's position and rotation and is given the same skin.
		GameObject ragdollInstance = ( GameObject )Object.Instantiate(ragdoll, gameObject.transform.position, gameObject.transform.rotation);
		
		skinnedMeshRenderers = ragdollInstance.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		for(int i=0;i<skinnedMeshRenderers.Length;i+=1) {
			
			SkinnedMeshRenderer m = skinnedMeshRenderers[i];

			Managers.Game.skinManager.ChangeSkin(m, catcherType);
		}
		
		Managers.Game.RegisterRagdoll(ragdollInstance);
		
		Rigidbody[] bodies = ragdollInstance.GetComponentsInChildren<Rigidbody>();
		Transform[] skeleton = gameObject.GetComponentsInChildren<Transform>();
		
		foreach(Rigidbody body in bodies) {
			if( body.name.Equals("Head") ) {
				fxSleep sleep = ragdollInstance.AddComponent<fxSleep>();
				sleep.body = body;
			}
			// Each ragdoll body copies the local pose of the same-named bone, which lines it up
			// only if both hierarchies share their parent structure.
			foreach(Transform t in skeleton) {
				if(t.name == body.name) {
					body.transform.localPosition = t.localPosition;
					body.transform.localRotation = t.localRotation;
					break;
				}
			}
			if(body.name == lastHitLocation) {
				// The extra impulse on the last-hit body points along world forward, not the
				// character's facing.
				body.AddForce(Vector3.forward*30, ForceMode.Impulse);
			}

			if(!hitDirection.Equals(Vector3.zero)) {
				body.AddForce(hitDirection, ForceMode.Impulse);
			}

		}

		FreePath();
		// Armor still on the body is broken before the object is destroyed.
		BreakAllArmors();

		if(isFemale) 
			AudioSource.PlayClipAtPoint(Managers.Sound.femaleDeath, transform.position);
		else 
			AudioSource.PlayClipAtPoint(Managers.Sound.maleDeath, transform.position);


		// The character is unregistered before Destroy, which takes effect at the end of the
		// frame.
		Managers.Game.UnregisterCharacter(gameObject);
		
		Destroy(gameObject);
	}
	
	public void FacePlayer() 
	{
		Vector3  direction = Managers.Game.ControlsCameraPosition() - gameObject.transform.position;
		// Flattening the y component keeps the rotation to a turn about the vertical axis.
		direction.y =0;
		FaceDirection(direction);
	}

	public void FaceFront() {
		FaceDirection(Vector3.back);
	}
	
	public void FaceDirection( Vector3 direction )
	{
		gameObject.transform.rotation = Quaternion.LookRotation(direction);
		gameObject.transform.eulerAngles = new Vector3( gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, gameObject.transform.eulerAngles.z );
	}
}
