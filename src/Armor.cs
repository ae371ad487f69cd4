/*
 * Armor pieces take projectile damage either alone or through a shared ArmorGroup pool. OnHit
 * subtracts damage from the group's summed life if the piece belongs to a group, otherwise from
 * its own life. It breaks the piece once that value reaches zero or below. Breaking a grouped
 * piece breaks every piece in its group. DestroyLater turns a piece into a loose physics body
 * attached to the level before marking it with ToDestroy, while DestroyNow removes it at once.
 */
using System.Collections.Generic;
using UnityEngine;

public struct ArmorSetTypes
{
    public static int armorSetCount = 7;
}

public class ArmorGroup
{
    /// <summary>
    /// Sum of each added piece's lifePoints at the moment AddArmor ran; group damage lowers only
    /// this total, never the pieces' own values.
    /// </summary>
    public float lifePoints = 0; // track the cumulated life of armors in group
    public List<Armor> armors = new List<Armor>(); // track every armor in the group

    public void AddArmor(Armor armor)
    {
        // OnHit and Break read this back-reference to send damage and destruction to the group
        // instead of the piece.
        armor.armorGroup = this;
        armors.Add(armor);
        lifePoints += armor.lifePoints;
    }

    // destroy everything in the group
    public void Break(bool now = false)
    {
        // The break sound plays once for the whole group, and only on the delayed path.
        if (!now)
        {
            Managers.Sound.PlaySound(Managers.Sound.onArmorBreak);
        }
        
        if (now)
        {
            foreach (Armor armor in armors)
            {
                armor.DestroyNow();
            }
        }
        else
        {
            foreach (Armor armor in armors)
            {
                armor.DestroyLater();
            }
        }       
    }
}

// base class for every armor
public class Armor : InteractiveObject {
	public float lifePoints;
	public ArmorType type;
	public ArmorGroup armorGroup;
	protected float initialLifePoints;
	
	void Start()
	{
		// Captured before any damage, so anti-armor damage scales with the piece's full starting
		// life rather than what remains.
		initialLifePoints = lifePoints;
		if (Managers.Game.skinManager)
		{
			Managers.Game.skinManager.ChangeArmor(this.gameObject);
		}
	}
	
	// returns true if armor will be destroyed
	public bool OnHit(float damage)
	{
		ApplyGlow();

		// if belongs to a group, it's the group that takes the damage
		if (armorGroup != null)
		{
            // E.g. a group of two 30-point pieces has 60; a 25-damage hit leaves 35 and returns
            // false, and a further 40 breaks the whole group.
            armorGroup.lifePoints -= damage;
			if (armorGroup.lifePoints <= 0)
			{
				Break();
				return true;
			}
		}
		else
		{
			// if not, just substract from armor life
			lifePoints -= damage;
			
			if (lifePoints <= 0)
			{
				Break();
				return true;
			}	
		}
		
		return false;
	}

	public void OnHitByAntiArmor()
	{
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.ARMOR_ELEMENT_DISOLVED, 1);
		// The upgrade level indexes the per-type damage factor arrays below; with a factor of 0.5
		// and initialLifePoints 40, the hit deals 20.
		int level = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_ANTIARMOR_UPGRADE_LEVEL, true);		
		// An ArmorType outside these three cases only increments the dissolve count and deals no
		// damage.
		switch (type)
		{
			case ArmorType.WEAK:
				OnHit(Managers.Game.antiArmorWeakDamage[level] * initialLifePoints);
				break;
			case ArmorType.MEDIUM:
				OnHit(Managers.Game.antiArmorMediumDamage[level] * initialLifePoints);
				break;
			case ArmorType.STRONG:
				OnHit(Managers.Game.antiArmorStrongDamage[level] * initialLifePoints);
				break;
		}
	}

    public void DestroyNow()
    {
        Destroy(this.gameObject);
    }

    public void DestroyLater()
    {
        // Returns early once toDestroy is set, so a piece reached twice does not get a second
        // collider and rigidbody.
        if (toDestroy) return;

        gameObject.AddComponent<BoxCollider>();
        gameObject.AddComponent<Rigidbody>();
        Managers.Game.currentLevelComponent.AttachToLevel(gameObject);

        ToDestroy();
    }

    // called on death
    public void Break(bool now = false)
    {
        // Counted on every Break call, including the one that sets off a whole group.
        Managers.GameWatches.incrementWatch(GameWatches.GameWatch.ARMOR_ELEMENT_DESTROYED, 1);

        if (armorGroup != null)
        {
            armorGroup.Break(now);
        }
        else
        {
            if (now)
            {
                Destroy(this.gameObject);
            }
            else
            {
                // sound
                Managers.Sound.PlaySound(Managers.Sound.onArmorBreak);
                DestroyLater();

            }
        }
    }

}
