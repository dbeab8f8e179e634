// Stand-in for the Google Play billing plug-in (Prime31): the events the store raises. GoogleIAB
// raises them at once, from the call that asks for them.
using System;
using System.Collections.Generic;

public class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	/// <summary>
	/// No raise method exists for this event, queryInventoryFailedEvent or
	/// purchaseCompleteAwaitingVerificationEvent, so they never fire here, unlike the Prime31
	/// plug-in, where store callbacks raise them.
	/// </summary>
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void raiseBillingSupported() { if( billingSupportedEvent != null ) billingSupportedEvent(); }
	internal static void raiseQueryInventorySucceeded( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus ) { if( queryInventorySucceededEvent != null ) queryInventorySucceededEvent( purchases, skus ); }
	internal static void raisePurchaseSucceeded( GooglePurchase p ) { if( purchaseSucceededEvent != null ) purchaseSucceededEvent( p ); }
	internal static void raisePurchaseFailed( string error, int response ) { if( purchaseFailedEvent != null ) purchaseFailedEvent( error, response ); }
	internal static void raiseConsumeSucceeded( GooglePurchase p ) { if( consumePurchaseSucceededEvent != null ) consumePurchaseSucceededEvent( p ); }
	internal static void raiseConsumeFailed( string error ) { if( consumePurchaseFailedEvent != null ) consumePurchaseFailedEvent( error ); }
}
