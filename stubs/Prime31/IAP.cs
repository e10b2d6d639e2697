// Stands in for Prime31's IAP (the cross-platform in-app purchase calls) over a Google Play store that answers unpaid:
// it lists no products, owns nothing and fails every purchase, unless a test's own call (the hooks are internal, visible to the tests alone) adds a product, an owned item or a payment.
using System;
using System.Collections.Generic;
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace Prime31
{
	public static class IAP
	{
		public static readonly List<GooglePurchase> androidPurchasedItems = new List<GooglePurchase>();

		static readonly List<IAPProduct> s_Products = new List<IAPProduct>();
		static readonly List<string> s_Owned = new List<string>();
		static readonly List<string> s_Paid = new List<string>();

		public static void requestProductData(string[] iosProductIdentifiers, string[] androidProductIdentifiers, Action<List<IAPProduct>> completionHandler)
		{
			List<IAPProduct> found = new List<IAPProduct>();
			int asked = 0;
			if (androidProductIdentifiers != null)
			{
				asked = androidProductIdentifiers.Length;
				foreach (IAPProduct product in s_Products)
				{
					if (Array.IndexOf(androidProductIdentifiers, product.productId) >= 0)
						found.Add(product);
				}
			}

			androidPurchasedItems.Clear();
			foreach (string productId in s_Owned)
				androidPurchasedItems.Add(new GooglePurchase(productId, GooglePurchase.GooglePurchaseState.Purchased));

			Engine.Print("[billing] query " + asked + " skus: " + found.Count + " products, " + androidPurchasedItems.Count + " owned");
			if (completionHandler != null)
				completionHandler(found);
		}

		public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			Purchase(productId, false, completionHandler);
		}

		public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			Purchase(productId, true, completionHandler);
		}

		public static void restoreCompletedTransactions(Action<string> completionHandler)
		{
			List<string> owned = new List<string>(s_Owned);
			Engine.Print("[billing] restore: " + owned.Count + " found");
			if (completionHandler == null)
				return;
			foreach (string productId in owned)
				completionHandler(productId);
		}

		static void Purchase(string productId, bool nonconsumable, Action<bool, string> completionHandler)
		{
			if (!s_Paid.Remove(productId))
			{
				Engine.Print("[billing] purchase " + productId + ": failed, unpaid");
				if (completionHandler != null)
					completionHandler(false, "The purchase of " + productId + " was not paid");
				return;
			}

			Engine.Print("[billing] purchase " + productId + ": paid");
			if (nonconsumable && !s_Owned.Contains(productId))
			{
				s_Owned.Add(productId);
				androidPurchasedItems.Add(new GooglePurchase(productId, GooglePurchase.GooglePurchaseState.Purchased));
			}
			if (completionHandler != null)
				completionHandler(true, string.Empty);
		}

		// Test-only: the store lists this product from now on.
		internal static void TestAddProduct(string productId, string title, string price)
		{
			s_Products.RemoveAll(p => p.productId == productId);
			s_Products.Add(new IAPProduct(productId, title, price));
		}

		// Test-only: the account owns this product, as found by the next query and by a restore.
		internal static void TestAddOwnedPurchase(string productId)
		{
			if (!s_Owned.Contains(productId))
				s_Owned.Add(productId);
		}

		// Test-only: the next purchase of this product is paid and succeeds.
		internal static void TestPayNextPurchase(string productId)
		{
			s_Paid.Add(productId);
		}

		// Test-only: back to the unpaid store with no products and nothing owned.
		internal static void TestReset()
		{
			s_Products.Clear();
			s_Owned.Clear();
			s_Paid.Clear();
			androidPurchasedItems.Clear();
		}
	}
}
