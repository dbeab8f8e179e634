/*
 * Records one purchase for checking: a locally made id, the product id, a bridge transaction id,
 * receipt data and signature. Receipt and signature can be replaced later; the ids cannot.
 */
using System;

[Serializable]
public class InAppPaymentPurchaseInfo {
	//! ローカルで発行した共通ID.
	private string	_id;
	
	//! 購入アイテムのProductID.
	private	string	_productId;
	//! ブリッジイベント用共通ID.
	private	string	_bridgeTransId;
	//! レシートデータ.
	private string	_receiptData;
	//! 署名(検証用).
	private string	_signature;
	
	public InAppPaymentPurchaseInfo(string pId, string btId, string data, string sub) {
		// A new GUID per construction, so two records for the same product and receipt still get
		// distinct ids.
		Guid g = Guid.NewGuid();
		_id			= g.ToString();
		_productId	= pId;
		_bridgeTransId	= btId;
		_receiptData	= data;
		_signature		= sub;
	}
	
	public string id {
		get { return _id; }
	}
	
	public string productId {
		get { return _productId; }
	}
	
	public string bridgeTransId {
		get { return _bridgeTransId; }
	}
	
	public string receiptData {
		get {return _receiptData;}
		set {_receiptData = value;}
	}
	
	public string signature {
		get {return _signature;}
		set {_signature = value;}
	}
}
