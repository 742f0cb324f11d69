// Stand-in for the app store's in-app purchases, as Purchaser uses them. The store answers
// unpaid: a purchase or restore fails and prints `store PRODUCT refused`, unless a test's own
// call (MarkPaid) has marked that product paid. No key, setting, start option or command passes it.
using System.Collections.Generic;
using UnityEngine;

public static class Store
{
	static readonly HashSet<string> paid = new HashSet<string>();

	/// <summary>Buys the product; true when the store takes the payment.</summary>
	public static bool Purchase(string productId)
	{
		return Answer(productId);
	}

	/// <summary>Restores an earlier purchase of the product; true when the store has one.</summary>
	public static bool Restore(string productId)
	{
		return Answer(productId);
	}

	/// <summary>Tests only: from now on the store takes payment for (and restores) the product.</summary>
	public static void MarkPaid(string productId)
	{
		paid.Add(productId);
	}

	/// <summary>Tests: forgets every product marked paid.</summary>
	public static void Reset()
	{
		paid.Clear();
	}

	static bool Answer(string productId)
	{
		if (paid.Contains(productId))
			return true;
		Engine.Print("store " + productId + " refused");
		return false;
	}
}
