/// <summary>
/// The shop category an OpenShop button opens on: the candies (SHOP_CAT_5) or the batteries
/// (SHOP_CAT_6).
/// </summary>
public enum Category
{
	Candies,
	Batteries
}
