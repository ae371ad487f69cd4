/*
 * Button that calls UseBonus for its projectile type when clicked and spawns the pellet effect if
 * that type's watch then reads zero. Each frame it writes that watch's count into nbBomb.
 */
using UnityEngine;

public class BonusProjectileButton : MonoBehaviour {
	
	public ProjectileType type;
	public TweenScale tweenScale;
	public UIPanel parentPanel;
	public UILabel nbBomb;
	
	

	void OnClick()
	{
		Managers.Game.bonusInventory.UseBonus(this.type);
		if(Managers.GameWatches.getWatch(Managers.Game.bonusInventory.GetWatchForType(this.type)) == 0){
			Instantiate(Managers.FXManager.pelletFX, this.transform.position, this.transform.rotation);
		}
	}



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(nbBomb)
			nbBomb.text = ((int)Managers.GameWatches.getWatch(Managers.Game.bonusInventory.GetWatchForType(this.type))).ToString();
	}
}
