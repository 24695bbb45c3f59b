// Stand-in for the billing plug-in (Google Play in-app billing and its IAP wrapper): no store is
// reached. init raises billingSupportedEvent; requestProductData answers the requested SKUs that
// the catalogue holds (the host fills it, as a store's console would); a purchase answers unpaid
// unless a test has set paid.
using System;
using System.Collections.Generic;

public class IAPProduct
{
	public string productId;
	public string price;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}
}

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		Console.WriteLine("billing: connected");
		GoogleIABManager.RaiseBillingSupported();
	}
}

public static class IAP
{
	public static Dictionary<string, string> catalogue = new Dictionary<string, string>();
	// Only a test's own call may set this.
	public static bool paid;

	public static void requestProductData(string[] iosSkus, string[] androidSkus, Action<List<IAPProduct>> completion)
	{
		List<IAPProduct> products = new List<IAPProduct>();
		foreach (string sku in androidSkus)
			if (catalogue.ContainsKey(sku))
				products.Add(new IAPProduct { productId = sku, price = catalogue[sku] });
		completion(products);
	}

	public static void purchaseConsumableProduct(string productId, Action<bool, string> completion)
	{
		Console.WriteLine("billing: purchase " + productId + (paid ? " paid" : " not paid"));
		completion(paid, paid ? null : "the purchase was not paid");
	}
}
