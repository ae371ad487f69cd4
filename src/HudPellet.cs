/*
 * Shows one button per bonus projectile the player holds, stacked in a column. While visible,
 * Update assigns projectile types to the buttons once the bonus inventory exists. It then reads
 * each type's count from a game watch every frame, slides the non-empty slots into place 48 units
 * apart, and pops a slot in with a scale tween, material and light colour when its count rises
 * from zero. A slot is hidden when its count drops to zero. The bonusObjects, bonusLights and
 * bonusButtons arrays are indexed in parallel with the inventory's projectile list.
 */
using UnityEngine;

public class HudPellet : MonoBehaviour {
	public Material nitrogenTexture;
	public Material pigeonTexture;
	public Material bombaTexture;
	public Material acidTexture;
	public Color nitrogenColor;
	public Color pigeonColor;
	public Color bombaColor;
	public Color acidColor;
	public GameObject[] bonusObjects;
	public GameObject[] bonusLights;
	public BonusProjectileButton[] bonusButtons;

	/// <summary>
	/// Last count seen for each slot, so Update can spot the moment a count rises from or falls to
	/// zero, and Show can restore only the slots that were non-empty.
	/// </summary>
	private int[] currentBonus;
	private bool initialized = false;
	private bool visible = false;
	
	public bool isVisible() {
		return visible;
	}
	
	void Awake() {
		currentBonus = new int[bonusObjects.Length];
		for(int i = 0; i < currentBonus.Length; i++) {
			currentBonus[i] = 0;
		}
	}
	
	void Start() {
		for(int i = 0; i < bonusObjects.Length; i++) {
			bonusButtons[i].parentPanel.gameObject.SetActive(false);
			bonusLights[i].SetActive(false);
		}
	}
	
	void LightEffectFinished() {
	}
	
	void Update() {
		if(!visible) {
			return;
		}
		// Types are bound once, on the first visible frame after the bonus inventory exists; until
		// then nothing else in Update runs.
		if (!initialized) {
			if (Managers.Game.bonusInventory == null) {
				return;
			}
			for(int i = 0; i < bonusObjects.Length; i++) {
				bonusButtons[i].GetComponent<BonusProjectileButton>().type = Managers.Game.bonusInventory.AvaibleProjectile[i];
			}
			initialized = true;
		}
				
		float nb = 0;
		for(int i = 0; i < Managers.Game.bonusInventory.AvaibleProjectile.Length; i++) {
			// Only non-empty slots advance nb, so empty ones leave no gap. Counts of 2, 0 and 5
			// target y = 0 and y = 48.
			float pos = nb * 48;
			ProjectileType type = Managers.Game.bonusInventory.AvaibleProjectile[i];
			int cpt = (int)Managers.GameWatches.getWatch(Managers.Game.bonusInventory.GetWatchForType(type), true);
			
			if(cpt != 0) {
				nb++;
				float ypos = bonusButtons[i].parentPanel.transform.localPosition.y;
				// SmoothStep with t = 0.3 moves 21.6% of the remaining distance each frame, so a
				// panel at 0 heading for 48 reaches about 10.4 after one frame. The light follows
				// the panel's own y.
				bonusButtons[i].parentPanel.transform.localPosition = new UnityEngine.Vector3(bonusButtons[i].parentPanel.transform.localPosition.x, Mathf.SmoothStep(ypos, pos, 0.3f), bonusButtons[i].parentPanel.transform.localPosition.z);
				bonusLights[i].transform.localPosition = new UnityEngine.Vector3(bonusLights[i].transform.localPosition.x, Mathf.SmoothStep(ypos, pos, 0.3f), bonusLights[i].transform.localPosition.z);
			} else {
				// An empty slot is parked at (-25, 0, 0).
				bonusButtons[i].parentPanel.transform.localPosition = new UnityEngine.Vector3(-25, 0, 0);
			}

			if(currentBonus[i] != cpt) {
				int lastCount = currentBonus[i];
				currentBonus[i] = cpt;
				if(cpt != 0) {
					if(lastCount == 0) {
						bonusButtons[i].parentPanel.gameObject.SetActive(true);
						// A slot that just appeared snaps straight to its target instead of
						// sliding, and its scale tween grows it from almost zero.
						bonusButtons[i].parentPanel.transform.localPosition = new UnityEngine.Vector3(bonusButtons[i].transform.localPosition.x, pos, bonusButtons[i].transform.localPosition.z);

						TweenScale tween = bonusButtons[i].GetComponent<BonusProjectileButton>().tweenScale;
						tween.from = new UnityEngine.Vector3(0.00001f, 0.00001f, 0.00001f);
						tween.Reset();
						tween.Play(true);
								
						bonusLights[i].SetActive(true);
						bonusLights[i].transform.localPosition = new UnityEngine.Vector3(bonusLights[i].transform.localPosition.x, pos, bonusLights[i].transform.localPosition.z);
						
						switch(type) {
						case ProjectileType.acide:
							bonusObjects[i].renderer.material = acidTexture;
							bonusLights[i].light.color = acidColor;
							break;
						case ProjectileType.bomba:
							bonusObjects[i].renderer.material = bombaTexture;
							bonusLights[i].light.color = bombaColor;
							break;
						case ProjectileType.azote:
							bonusObjects[i].renderer.material = nitrogenTexture;
							bonusLights[i].light.color = nitrogenColor;
							break;
						case ProjectileType.pigeon:
							bonusObjects[i].renderer.material = pigeonTexture;
							bonusLights[i].light.color = pigeonColor;
							break;
						default:
							break;
						}
					}
				} else {
					bonusButtons[i].parentPanel.gameObject.SetActive(false);
					bonusLights[i].SetActive(false);
				}
			}			
		}
	}
	
	public void Show() {
		visible = true;
		for(int i = 0; i < bonusObjects.Length; i++) {
			if(currentBonus[i] != 0) {
				bonusButtons[i].parentPanel.gameObject.SetActive(true);
				bonusLights[i].SetActive(true);
			}
		}
	}
	
	public void Hide() {
		visible = false;
		for(int i = 0; i < bonusObjects.Length; i++) {
			bonusButtons[i].parentPanel.gameObject.SetActive(false);
			bonusLights[i].SetActive(false);
		}
	}
}
