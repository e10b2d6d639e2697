// Stands in for Prime31's IAPProduct: a product the store lists, with its localized price.
namespace Prime31
{
	public class IAPProduct
	{
		public string productId;
		public string title;
		public string price;

		public IAPProduct(string productId, string title, string price)
		{
			this.productId = productId;
			this.title = title;
			this.price = price;
		}

		public override string ToString()
		{
			return "<IAPProduct> productId: " + productId + ", title: " + title + ", price: " + price;
		}
	}
}
