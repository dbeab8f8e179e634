/// <summary>
/// Pairs a product id with store-side data: name and price stay empty strings and the currency code
/// null until setStoreInfo stores them, copies the currency into any attached detail and marks the
/// info ready. A detail attached later through setDetailInfo does not receive the stored currency
/// code.
/// </summary>
public class InAppPaymentItemInfo {
	private string						_productId;
	private string						_nameInStore;
	private string						_price;
	private string						_currencyCode;
	private bool							_bReadyStoreInfo;
	private InAppPaymentItemBase	_detail;
	
	public InAppPaymentItemInfo(string id, InAppPaymentItemBase detailInfo = null) {
		_productId		= id;
		_nameInStore	= string.Empty;
		_price			= string.Empty;
		_bReadyStoreInfo= false;
		_detail			= detailInfo;
	}
	
	public string productId {
		get { return _productId; }
	}
	
	public string nameInStore {
		get { return _nameInStore; }
	}
	
	public string price {
		get { return _price; }
	}
	
	public string currencyCode {
		get {return _currencyCode;}
	}
	
	public bool isReadyStoreInfo() {
		return _bReadyStoreInfo;
	}
	
	public InAppPaymentItemBase detail {
		get {return _detail;}
	}
	
	public void setStoreInfo(string name, string pr, string currencyCode) {
		_nameInStore	= name;
		_price			= pr;
		_currencyCode	= currencyCode;
		if(_detail != null) {
			_detail.currencyCode = _currencyCode;
		}
		_bReadyStoreInfo = true;
	}
	
	public void setDetailInfo(InAppPaymentItemBase detailInfo) {
		_detail = detailInfo;
	}
}
