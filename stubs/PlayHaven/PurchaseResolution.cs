// Stand-in for PlayHaven.PurchaseResolution (PlayHaven ads SDK): how a tracked purchase ended.
namespace PlayHaven
{
	public enum PurchaseResolution { CANCELLED }
}
