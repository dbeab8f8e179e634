// Stand-in for the Google Play billing plug-in (Prime31). There is no store here: billing answers
// as supported, and every purchase ends unpaid (response 1, the user did not pay). Only a test's
// own call to testSetPaid(true) makes purchases succeed; nothing in the game or the start calls it.
using System.Collections.Generic;

public class GoogleIAB
{
	// store response code for a purchase that was not paid
	public const int RESPONSE_UNPAID = 1;

	private static bool _bPaid = false;
	// purchases made and not consumed yet (only when a test set paid)
	private static List<GooglePurchase> _owned = new List<GooglePurchase>();

	// For tests only.
	public static void testSetPaid( bool bPaid )
	{
		_bPaid = bPaid;
		_owned.Clear();
	}

	public static void init( string publicKey )
	{
		GoogleIABManager.raiseBillingSupported();
	}

	public static void unbindService()
	{
	}

	// Store entries are the asked ids with no store title or price.
	public static void queryInventory( string[] skus )
	{
		List<GoogleSkuInfo> aSku = new List<GoogleSkuInfo>();
		foreach( string sku in skus )
		{
			aSku.Add( new GoogleSkuInfo( sku ) );
		}
		GoogleIABManager.raiseQueryInventorySucceeded( new List<GooglePurchase>( _owned ), aSku );
	}

	public static void purchaseProduct( string sku, string developerPayload )
	{
		if( !_bPaid )
		{
			GoogleIABManager.raisePurchaseFailed( "unpaid", RESPONSE_UNPAID );
			return;
		}
		GooglePurchase purchase = new GooglePurchase( sku, developerPayload );
		_owned.Add( purchase );
		GoogleIABManager.raisePurchaseSucceeded( purchase );
	}

	public static void consumeProduct( string sku )
	{
		GooglePurchase purchase = _owned.Find( p => p.productId == sku );
		if( purchase == null )
		{
			GoogleIABManager.raiseConsumeFailed( "not owned" );
			return;
		}
		_owned.Remove( purchase );
		GoogleIABManager.raiseConsumeSucceeded( purchase );
	}
}
