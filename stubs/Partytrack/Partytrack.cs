// Stand-in for the Partytrack install-tracking plug-in: a tracking service, it records nothing.
public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
	}

	public static void sendPayment(string itemName, int itemNum, string currency, double price)
	{
	}
}
