/**
 * アプリ内課金エラーコード.
 */
public static class InAppPaymentErrorCode {
	//! 完了.
	public const int SUCCEEDED									= 0;
	//! 課金アイテム情報の取得に失敗.
	public const int ERROR_CODE_GET_ITEM_INFOS_ERROR			= 101;
	//! 年齢が制限外.
	public const int ERROR_CODE_PURCHASE_AGE_OVER				= 201;
	//! ストアシステム停止中.
	public const int ERROR_CODE_PURCHASE_BRIDGE_STOP			= 202;
	//! 購入上限超過.
	public const int ERROR_CODE_PURCHASE_LIMIT_OVER				= 203;
	//! 課金情報の再要求へ(金額変更).
	public const int ERROR_CODE_PURCHASE_PRICE_DIFFER			= 204;
	//! 商品ID無効によるエラー.
	public const int ERROR_CODE_PURCHASE_INVALID_PRODUCT_ID		= 205;
	//! 購入データ検証エラー.
	public const int ERROR_CODE_PURCHASE_INVALID_RECEIPT_DATA	= 206;
	//! 商品IDの不整合.
	public const int ERROR_CODE_PURCHASE_INCOMPLETE_PRODUCT_ID	= 207;
	
	//! 承認エラー.
	public const int ERROR_CODE_PURCHASE_APPLY_SERVER_ERROR		= 301;
	//! ストアエラー.
	public const int ERROR_CODE_PURCHASE_STORE_ERROR			= 302;
	//! ユーザキャンセル.
	public const int ERROR_CODE_PURCHASE_USER_CANCEL			= 303;
	//! トランザクションデファードによるエラー.
	public const int ERROR_CODE_PURCHASE_TRANSACTION_DEFFERED	= 304;
	
	//! 購入処理中.
	public const int ERROR_CODE_PURCHASE_ALREADY_PURCHASING		= 401;
	//! アイテムのストアでの消化失敗.
	public const int ERROR_CODE_CONSUME_STORE_ERROR				= 501;
	
	//! 画面側の呼び名.
	public const int Success			= SUCCEEDED;
	/// <summary>
	/// The aliases reuse the values above, so Cancel equals 303 and StoreCancel equals 302;
	/// comparing with either name is the same test.
	/// </summary>
	public const int Cancel				= ERROR_CODE_PURCHASE_USER_CANCEL;
	public const int StoreCancel		= ERROR_CODE_PURCHASE_STORE_ERROR;
	public const int OverLimit			= ERROR_CODE_PURCHASE_LIMIT_OVER;			// 限度額を超えている
	public const int Unspurchase		= ERROR_CODE_PURCHASE_TRANSACTION_DEFFERED;	// 未購入
	public const int AlreadyBought		= ERROR_CODE_PURCHASE_ALREADY_PURCHASING;	// 処理中の決済
	public const int NoLimit			= ERROR_CODE_PURCHASE_AGE_OVER;				// この端末では決済不可
	public const int PurchaseError		= ERROR_CODE_GET_ITEM_INFOS_ERROR;			// 購入不能(初期化からやり直す)
	
	//! 通信エラーと被ることはないのでオフセット.
	public const int ERROR_CODE_INFLATE							= 1000000;
	
	//! サーバにプロトコルを投げるときのダミー.
	public const int DUMMY_PROTCOL_ID							= 80000;
	
	//! ネット通信エラーを作る.
	public static int makeNetErrorCode(int errorCode) {
		// Shifts a network error above the offset, e.g. 303 becomes 1000303, keeping it apart from
		// the codes above.
		return ERROR_CODE_INFLATE + errorCode;
	}
	
	//! アプリ内課金のエラー.
	public static bool isInAppPaymentErrorCode(int netErrorCode) {
		// True for any value of 1000000 or more, e.g. 1000303 gives true and 303 gives false; a
		// negative input to makeNetErrorCode yields a value that tests false.
		return (ERROR_CODE_INFLATE <= netErrorCode);
	}
}
