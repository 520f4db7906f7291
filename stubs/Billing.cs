// Stand-in for the app store's billing service: it is supported, and it answers that a product
// was not paid for. Only a test's own call (MarkPaid) may mark a product paid.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

namespace Billing
{
	public static class BillingService
	{
		private static HashSet<string> paid = new HashSet<string>();

		public static bool IsSupported() { return true; }

		/// <summary>Asks to buy a product; the answer says whether it is paid.</summary>
		public static void Purchase(string productId, Action<bool> answer)
		{
			Answer("purchase", productId, answer);
		}

		/// <summary>Asks whether a product was bought before.</summary>
		public static void Restore(string productId, Action<bool> answer)
		{
			Answer("restore", productId, answer);
		}

		private static void Answer(string request, string productId, Action<bool> answer)
		{
			bool isPaid = paid.Contains(productId);
			Engine.Print("billing: " + request + " " + productId + ": " + (isPaid ? "paid" : "not paid"));
			answer(isPaid);
		}

		internal static void MarkPaid(string productId) { paid.Add(productId); }

		internal static void Reset() { paid.Clear(); }
	}
}
