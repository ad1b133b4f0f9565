// Stand-in for the app-store billing service: nothing is ever bought here. Purchases and restores
// answer unpaid; only a test's own call to SetPurchasedForTest marks a product as bought.
using System.Collections.Generic;
using UnityEngine;

public class StoreManager
{
	readonly HashSet<string> purchased = new HashSet<string>();

	public bool IsPurchased(string productId)
	{
		return productId != null && purchased.Contains(productId);
	}

	public void Purchase(string productId)
	{
		Debug.Log("Store: purchase of " + productId + " was not completed");
	}

	public void Restore()
	{
		Debug.Log("Store: nothing to restore");
	}

	/// <summary>For tests only.</summary>
	public void SetPurchasedForTest(string productId)
	{
		purchased.Add(productId);
	}
}
