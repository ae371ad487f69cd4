// Stand-in for PlayHaven.Purchase (PlayHaven ads SDK): the product and quantity of a tracked purchase.
namespace PlayHaven
{
	public class Purchase
	{
		public string productIdentifier;
		public int quantity;
	}
}
