/*
 * Static helpers that load prefabs by path from Unity's Resources folders and instantiate them,
 * returning null when nothing loads. An armor piece is found by turning a body location and a
 * strength into a resource name. InstantiateArmorSet parses a comma-separated code into up to
 * seven armor pieces and groups the paired ones. Other helpers pick a random environment object or
 * build paths for characters, projectiles, weapons, slingshots, controls and shop previews.
 */
using UnityEngine;

public class ResourcesLoader {

	/// <summary>
	/// Resources.Load gives null for a missing path or for an asset that is not a GameObject, and
	/// then no instance is created.
	/// </summary>
	protected static GameObject LoadGameObject(string objectPath) {
		Object objectResource = Resources.Load(objectPath, typeof(GameObject));
		if(objectResource != null) {
			return Object.Instantiate(objectResource) as GameObject;
		}
		
		return null;
	}
	
	/// <summary>
	/// Same as above, but the instance is placed at the given position and rotation.
	/// </summary>
	protected static GameObject LoadGameObject(string objectPath, Vector3 position, Quaternion rotation) {
		Object objectResource = Resources.Load(objectPath, typeof(GameObject));
		if(objectResource != null) {
			return Object.Instantiate(objectResource, position, rotation) as GameObject;
		}
		
		return null;
	}
	
	public static GameObject GetCharacter(string characterName)
	{
        GameObject playerCharacter = LoadGameObject ("Characters/GameCharacters/" + characterName);
		// The character is returned inactive, so the caller has to call SetActive(true) before it
		// appears.
		playerCharacter.SetActive(false);
		
		return playerCharacter;
	}
	
	public static string GetRallyCharacterName()
	{
		return "Swat";
	}
	
    public static GameObject GetCoon()
	{
		return LoadGameObject("Coon/Coon");
	}
	
	public static GameObject GetProjectile(ProjectileType projectileType) {
		// The enum member's name becomes the resource name, so a member named X loads
		// Projectiles/X.
		return LoadGameObject("Projectiles/"+projectileType, Vector3.zero, Quaternion.identity);
	}
	
	public static GameObject InstantiateWeapon()
	{
		return LoadGameObject("Weapons/Weapon");
	}
	
	public static GameObject InstantiateTalkieWalkie()
	{
		return LoadGameObject("Weapons/TalkieWalkie");
	}
	
	public static GameObject InstantiateVuvuzela()
	{
		return LoadGameObject("Weapons/Vuvuzela");
	}
	
	public static GameObject InstantiateWeaponProjectile()
	{
		return LoadGameObject("Projectiles/Ventouse", Vector3.zero, Quaternion.identity);
	}
	
    /// <summary>
    /// Any value other than the three named types falls back to "Weak".
    /// </summary>
    public static string ArmorTypeName(ArmorType armorType) {
        switch (armorType) {
            case ArmorType.WEAK: return "Weak";
            case ArmorType.MEDIUM: return "Medium";
            case ArmorType.STRONG: return "Strong";
			default : return "Weak";
        }
    }
	
	public static Armor InstantiateArmor(ArmorLocation armorLocation, ArmorType armorType, bool flip)
	{
		string armorLocationName = string.Empty;
		switch (armorLocation) {
            case ArmorLocation.HEAD: armorLocationName = "Head"; break;
            case ArmorLocation.CHEST: armorLocationName = "Chest"; break;
            case ArmorLocation.PUBIS: armorLocationName = "Pubis"; break;
            // Left and right limbs share one base name; the flip flag added to the resource name
            // tells them apart.
            case ArmorLocation.LEFT_ARM:
            case ArmorLocation.RIGHT_ARM:
				armorLocationName = "Arm";
				break;
            case ArmorLocation.LEFT_LEG:
            case ArmorLocation.RIGHT_LEG:	
				armorLocationName = "Leg";
				break;
        }
		
		// Example: LEFT_LEG with STRONG and flip true gives Armors/LegStrongFlip. A location
		// outside the switch leaves the location part empty.
		string armorRessourceName = "Armors/" + armorLocationName + ArmorTypeName (armorType) + (flip?"Flip":string.Empty);
		return LoadGameObject(armorRessourceName).GetComponent<Armor>();
	}
	
	// Provides the list of armor that is described by a code passed as a string, with 4 digit that can have each a value from 0 to 3
	public static Armor[] InstantiateArmorSet(string armorDescription)
	{
		// Slots are 0 head, 1 chest, 2 pubis, 3 left arm, 4 right arm, 5 left leg, 6 right leg, so
		// the array needs at least seven entries; slots whose value is 0 stay null.
		Armor[] armors = new Armor[ArmorSetTypes.armorSetCount];
		string[] delimiters = new string[] {","};
    	// Input like "1,0,2,3" splits into four values, head, torso, arms and legs; each is read
    	// as an ArmorType number, with 0 meaning none.
    	string[] armorStringValues = armorDescription.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
		
        // Instantiate armors (if any)
		int armorIndex = int.Parse(armorStringValues[0].Trim());
        // Each value is cast straight to ArmorType. With "2,0,0,0" only the head gets armor, of
        // type 2.
        if(armorIndex>0)
        {
			armors[0] = InstantiateArmor(ArmorLocation.HEAD, (ArmorType)armorIndex,false);
		}
		
		armorIndex = int.Parse(armorStringValues[1].Trim());
        if(armorIndex>0)
        {
			// One value covers both chest and pubis, and both are added to a new ArmorGroup.
			armors[2] = InstantiateArmor(ArmorLocation.PUBIS, (ArmorType)armorIndex,false);
			armors[1] = InstantiateArmor(ArmorLocation.CHEST, (ArmorType)armorIndex,false);
			
			ArmorGroup chestGroup = new ArmorGroup();
	        chestGroup.AddArmor(armors[2]);
	        chestGroup.AddArmor(armors[1]);
		}
		
		armorIndex = int.Parse(armorStringValues[2].Trim());
        if(armorIndex>0)
        {
			armors[3] = InstantiateArmor(ArmorLocation.LEFT_ARM, (ArmorType)armorIndex,false);
			// The right-hand piece loads the Flip variant of the same resource.
			armors[4] = InstantiateArmor(ArmorLocation.RIGHT_ARM, (ArmorType)armorIndex,true);
			ArmorGroup armGroup = new ArmorGroup();
	        armGroup.AddArmor(armors[3]);
	        armGroup.AddArmor(armors[4]);
		}
		
		armorIndex = int.Parse(armorStringValues[3].Trim());
        if(armorIndex>0)
        {
			armors[5] = InstantiateArmor(ArmorLocation.LEFT_LEG, (ArmorType)armorIndex,false);
			armors[6] = InstantiateArmor(ArmorLocation.RIGHT_LEG, (ArmorType)armorIndex,true);
			
			ArmorGroup legGroup = new ArmorGroup();
	        legGroup.AddArmor(armors[5]);
	        legGroup.AddArmor(armors[6]);
		}
		
		return armors;
	}
	
	public static GameObject InstantiateEnvironmentObject(Environment environment)
	{
		if (environment.objects.Count > 0) {
            // With int arguments Random.Range excludes the upper bound, so r is always a valid
            // index from 0 to Count-1.
            int r = Random.Range (0, environment.objects.Count);
            return Object.Instantiate (environment.objects[r], Vector3.zero, Quaternion.identity) as GameObject;
        }
		// An environment with an empty object list yields null.
		return null;
	}
	
	public static GameObject InstantiateBoostFX()
	{
		return LoadGameObject("FX SeltaVio/FX_Boost", Vector3.zero, Quaternion.identity);
	}
	
	public static GameObject LoadSlingshot(string slingShotName, Vector3 position, Quaternion rotation)
	{
		return LoadGameObject("Slingshots/"+slingShotName, position, rotation);
	}

	public static GameObject LoadToyzer(string toyzerName, Vector3 position, Quaternion rotation)
	{
		return LoadGameObject("Controls/Toyzer/"+toyzerName, position, rotation);
	}
	
	public static GameObject GetShopPreview(string productId)
	{
		return LoadGameObject("menu/Shop/Previews/" + productId);
	}
}
