// Stand-in for the app store's in-app billing: every purchase ends unpaid. Only a test may set
// AnswersPaid, to see what a paid purchase gives.
using System;

public static class Billing
{
	public static bool AnswersPaid { get; set; }

	// Asks the store to sell the product; done is told whether it was paid for.
	public static void Purchase(string productId, Action<bool> done)
	{
		done(AnswersPaid);
	}
}
