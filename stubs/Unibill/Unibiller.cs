// Stand-in for the Unibill billing plugin: clearing its transactions forgets what the store knows as bought, and is counted.
public static class Unibiller
{
	public static int TransactionsCleared { get; private set; }

	public static void clearTransactions()
	{
		TransactionsCleared++;
		UnityEngine.Purchasing.Store.Reset();
	}
}
