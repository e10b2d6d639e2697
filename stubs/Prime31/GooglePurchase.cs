// Stands in for Prime31's GooglePurchase: one item the Google Play account owns.
namespace Prime31
{
	public class GooglePurchase
	{
		public enum GooglePurchaseState
		{
			Purchased
		}

		public string productId;
		public GooglePurchaseState purchaseState;

		public GooglePurchase(string productId, GooglePurchaseState purchaseState)
		{
			this.productId = productId;
			this.purchaseState = purchaseState;
		}

		public override string ToString()
		{
			return "<GooglePurchase> productId: " + productId + ", purchaseState: " + purchaseState;
		}
	}
}
