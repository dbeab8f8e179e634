/// <summary>
/// Holds a product id and an integer price fixed at construction; the currency code may start null
/// and can be set later, as InAppPaymentItemInfo.setStoreInfo does.
/// </summary>
public class InAppPaymentItemBase {
	protected string			_productId;
	private int				_price;
	private string			_currencyCode;
	
	public InAppPaymentItemBase(string pId, int pr, string cCode = null) {
		_productId = pId;
		_price = pr;
		
		_currencyCode = cCode;
	}
	
	public string productId {
		get { return _productId; }
	}
	
	public int price {
		get { return _price; }
	}
	
	public string currencyCode {
		get {return _currencyCode;}
		set {_currencyCode = value;}
	}
}
