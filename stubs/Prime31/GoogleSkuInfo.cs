// Stand-in for the Google Play billing plug-in (Prime31): a store entry. There is no store here,
// so the title is the product id and there is no price.
public class GoogleSkuInfo
{
	public string productId { get; private set; }
	public string title { get; private set; }
	public string price { get; private set; }
	public string priceCurrencyCode { get; private set; }

	public GoogleSkuInfo( string sku )
	{
		productId = sku;
		title = sku;
		price = string.Empty;
		priceCurrencyCode = string.Empty;
	}
}
