// Stand-in for the Google Play billing plug-in (Prime31): one purchase. Made only when a test set
// GoogleIAB paid; it carries no store signature.
using System;

public class GooglePurchase
{
	public string productId { get; private set; }
	public string orderId { get; private set; }
	public string developerPayload { get; private set; }
	public string originalJson { get; private set; }
	public string signature { get; private set; }

	public GooglePurchase( string sku, string payload )
	{
		productId = sku;
		orderId = Guid.NewGuid().ToString();
		developerPayload = payload;
		originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\"}";
		signature = string.Empty;
	}
}
