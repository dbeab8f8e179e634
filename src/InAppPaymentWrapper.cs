/*
 * Runs Google Play in-app billing for gem purchases and restores. Callers register a
 * ResultCallback tagged with an event id, and onEvent fires and removes every callback waiting on
 * that id when store-plugin events or game-server responses come back. A purchase runs in this
 * order: a server start request, the store purchase, a consume, then a server end request. The
 * receipt is kept in PrefLastReceipt between those steps, so an interrupted purchase can be
 * replayed later. RestorePurchase works through stored receipts first and then unconsumed store
 * purchases, one entry per pass of restorePurchaseAndroid. The shared flags _bPurchasing and
 * _bRestore decide which completion path the shared callbacks take and keep a purchase and a
 * restore from overlapping.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pairs an event id with the callback waiting for it; onEvent matches entries by eventId, so
/// several callbacks can wait on the same id.
/// </summary>
public class InAppPaymentWrapperEvent
{
	// 完了イベントの種類
	public const int EVENT_ID_INIT = 0;
	public const int EVENT_ID_GET_PAYMENT_ITEM_INFOS = 1;
	public const int EVENT_ID_PURCHASE = 2;
	public const int EVENT_ID_RESTORE_PURCHASE = 3;

	// 現在登録されているイベント管理情報を設定
	public InAppPaymentWrapperEvent(int eventId, InAppPaymentWrapper.ResultCallback callback)
	{
		_eventId = eventId;
		_eventCallback = callback;
	}

	// 各プロパティ
	public int eventId
	{
		get { return _eventId; }
	}
	public InAppPaymentWrapper.ResultCallback eventCallback
	{
		get { return _eventCallback; }
	}

	// 内部変数
	private int _eventId;
	private InAppPaymentWrapper.ResultCallback _eventCallback;
}


/// <summary>
/// アプリ内課金ラップクラス.
/// </summary>
public class InAppPaymentWrapper
{
	public const float IOS_RESTORE_PURCHASE_TRANSACTION_EVENT_WAIT = 3000f;
	
	/// <summary>
	/// Receives one InAppPaymentResult holding a numeric code, 0 on success, and a Hashtable of
	/// data such as "itemInfos" or "gem".
	/// </summary>
	public delegate void ResultCallback(InAppPaymentResult result);
	private delegate void EventCallback(ResultCallback result);
	
	// 内部状態
	private bool _bInitialized;
	/// <summary>
	/// Set from the store's supported or not-supported reply in onInitEvent; both replies still
	/// count as a finished Init.
	/// </summary>
	private bool _bBillingSupported;
	/// <summary>
	/// True from Purchase until onFinishTransaction; while it or _bRestore is set, new Purchase and
	/// RestorePurchase calls are rejected with code 401.
	/// </summary>
	private bool _bPurchasing;
	/// <summary>
	/// Set when the store purchase is requested; suspend only records a suspension while this is
	/// true.
	/// </summary>
	private bool _bStoreWaiting;
	/// <summary>
	/// Routes the shared handlers (cbPurchaseGemStart, onPurchaseFailedEvent,
	/// onConsumeSucceededEvent, cbPurchaseGemEnd, onConsumeFailedEvent) to the restore path and
	/// makes onFinishTransaction continue with pending entries.
	/// </summary>
	private bool _bRestore;
	/// <summary>
	/// Marks an Init started by RestorePurchase; IsInitialized counts it, and onFinishTransaction
	/// calls Uninit when it is set.
	/// </summary>
	private bool _bRestoreInitialize;
	/// <summary>
	/// Set once the server accepts the start request for the current unconsumed store item, so the
	/// next restore pass consumes that item instead of asking the server again.
	/// </summary>
	private bool _bRestoreItemChecked;
	/// <summary>
	/// Set when the server rejects that start request; the next restore pass drops the head entry
	/// of the list being restored.
	/// </summary>
	private bool _bRestoreItemCheckError;
	/// <summary>
	/// True while the entry being restored is a complete stored receipt; onConsumeSucceededEvent
	/// then does not save it again, and a 206 result removes it.
	/// </summary>
	private bool _bRestorePref;
	/// <summary>
	/// Receipt of the purchase or restore in progress; created in cbPurchaseGemStart, filled in on
	/// store success and sent with the server end request.
	/// </summary>
	private InAppPaymentPurchaseInfo _purchaseInfo;
	private string _productId;
	/// <summary>
	/// Table returned in the server end response; it is copied into every completion result.
	/// </summary>
	private Hashtable _bridgeStop;
	/// <summary>
	/// Stored receipts read at the start of a restore; entries are removed from its head as they
	/// are handled.
	/// </summary>
	private IncompleteReceipt _incompleteReceipt;
	private bool _bSuspend;
	/// <summary>
	/// Result built by the completion handlers and delivered by onFinishTransaction.
	/// </summary>
	private InAppPaymentResult _result;
	/// <summary>
	/// Owned purchases reported by the last inventory query; only a non-empty report replaces it.
	/// </summary>
	private List<GooglePurchase> _unconsumedItems;
	/// <summary>
	/// Receipts replayed during the current restore; onConsumeSucceededEvent skips a store purchase
	/// whose receipt data matches one, and onRestorePurchaseCompletedEvent clears the list.
	/// </summary>
	private List<InAppPaymentPurchaseInfo> _processedIncompletePurchaseInfos;
	/// <summary>
	/// Id from the server start response; it is copied into receipts built for new purchases and
	/// for restored store items.
	/// </summary>
	private string _bridgeTransId;
	
	// 現在登録されているコールバック関係をリストにして管理する
	List<InAppPaymentWrapperEvent> _callbacks = new List<InAppPaymentWrapperEvent>();
	
	// ストアから取得したアイテム情報
	List<InAppPaymentItemInfo> _itemInfos = new List<InAppPaymentItemInfo> ();

	// インスタンスをクリア
	public InAppPaymentWrapper() 
	{
		_callbacks.Clear();
		_purchaseInfo = null;
		
		_bInitialized = false;
		_bRestoreInitialize = false;
		_bBillingSupported = false;
		_bPurchasing = false;
		_bStoreWaiting = false;
		_bRestore = false;
		_bRestorePref = false;
		_bRestoreItemChecked = false;
		_bRestoreItemCheckError = false;
		
		_productId = null;
		_bridgeStop = null;
		
		_result = null;
		
		_itemInfos.Clear();
		
		_incompleteReceipt = null;
		_unconsumedItems = null;
	}
		
	/// <summary>
	/// インスタンスを取得します
	/// </summary>
	/// <returns>The instance.</returns>
	private static InAppPaymentWrapper _inscance = null;
	/// <summary>
	/// Creates the shared instance on the first call and returns that same one afterwards; there is
	/// no locking.
	/// </summary>
	public static InAppPaymentWrapper getInstance()
	{	
		if (_inscance == null)
		{
			_inscance = new InAppPaymentWrapper();	
		}

		return _inscance;
	}

	/// <summary>
	/// デベロッパーペイロード.
	/// </summary>
	/// <value>The developer payload.</value>
	public string developerPayload { get; private set; }
	/// <summary>
	/// 初期化済み化.
	/// </summary>
	/// <returns>true 初期化済み / false 未初期化.</returns>
	public bool IsInitialized()
	{
		// Either flag counts, so an Init started by RestorePurchase is treated as done.
		return _bInitialized || _bRestoreInitialize;
	}
	/// <summary>
	/// アプリ内課金使用状態取得.
	/// </summary>
	/// <returns>true 使用状態 / false 未使用状態.</returns>
	public bool IsBillingSupported()
	{
		return _bBillingSupported;
	}
	/// <summary>
	/// トランザクション更新完了確認.
	/// </summary>
	/// <returns>true 更新完了 / false 更新中.</returns>
	public bool IsCalledTransactionUpdateEvent()
	{
		return false;
	}
	
	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="callback">コールバック.executeT.</param>
	public void Init(ResultCallback callback)
	{
		// Returns without invoking the new callback when initialization is already recorded.
		if (_bInitialized || _bRestoreInitialize)
		{
			return;
		}

		// This callback fires from onInitEvent with code 0 whether or not billing is supported;
		// callers read IsBillingSupported for the outcome.
		_callbacks.Add(new InAppPaymentWrapperEvent(InAppPaymentWrapperEvent.EVENT_ID_INIT, callback));

		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

		// The store answers through billingSupportedEvent or billingNotSupportedEvent.
		GoogleIAB.init(GooglePlayPublicKey.key);
		_processedIncompletePurchaseInfos = new List<InAppPaymentPurchaseInfo>();
	}
	/// <summary>
	/// 終了.
	/// </summary>
	public void Uninit()
	{
		if (!_bInitialized && !_bRestoreInitialize)
		{
			return;
		}

		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		GoogleIAB.unbindService();

		_processedIncompletePurchaseInfos = null;

		// Pending callbacks are discarded without being called; _itemInfos, _unconsumedItems and
		// _bSuspend keep their values.
		_callbacks.Clear();
		_purchaseInfo = null;
		
		_bInitialized = false;
		_bRestoreInitialize = false;
		_bBillingSupported = false;
		_bPurchasing = false;
		_bStoreWaiting = false;
		_bRestore = false;
		_bRestorePref = false;
		_bRestoreItemChecked = false;
		_bRestoreItemCheckError = false;
		
		_productId = null;
		_bridgeStop = null;

		_result = null;

		_incompleteReceipt = null;
	}
	
	/// <summary>
	/// アイテム情報を取得.非同期.
	/// </summary>
	/// <param name="bReset">設定を再取得するかどうか trueの場合は再取得する.</param>
	/// <param name="callback">コールバック.</param>
	public void GetPaymentItemInfos(bool bReset, ResultCallback callback)
	{
		// イベントを登録
		_callbacks.Add(new InAppPaymentWrapperEvent(InAppPaymentWrapperEvent.EVENT_ID_GET_PAYMENT_ITEM_INFOS, callback));

		// リセットフラグがたっていない and 取得済みの場合は取得しない
		if (!bReset && isReadyStoreInfo())
		{
			// 遅延コールで
			MainDriver main = ASutil.GetMainDriver();
			// When every registered item already has store info, the cached list is reported
			// through MainDriver's delayed execution instead of from inside this call.
			main.AddDelayExec(
				delegate()
				{
					onGetPaymentItemInfosSucceededEvent(_itemInfos);
					
					return true;
				});

			return;
		}

		// With bReset false, only ids lacking store info are queried; for example, with three
		// items of which one is fetched, two ids are sent. The reply still reports all of
		// _itemInfos.
		GoogleIAB.queryInventory(getProductIds(!bReset));
	}
	/// <summary>
	/// 購入を開始.
	/// </summary>
	/// <param name="productId">プロダクトID.</param>
	/// <param name="callback">コールバック.</param>
	public void Purchase(string productId, ResultCallback callback)
	{
		// The 401 result goes through the delayed queue straight to this callback and is never
		// added to _callbacks.
		if (_bPurchasing || _bRestore)
		{
			// 遅延コールで
			MainDriver main = ASutil.GetMainDriver();
			main.AddDelayExec(
				delegate()
				{
					Hashtable data = new Hashtable();
					InAppPaymentResult result = new InAppPaymentResult(401, data);
					callback(result);
					
					return true;
				}
			);
			return;
		}

		_bPurchasing = true;
		_productId = productId;
		// イベントを登録
		_callbacks.Add(new InAppPaymentWrapperEvent(InAppPaymentWrapperEvent.EVENT_ID_PURCHASE, callback));
		
		// The product must be registered through SetProductId with an InAppPaymentItemGem detail.
		// Otherwise the purchase fails with 205 through the normal completion path, which also
		// clears _bPurchasing.
		InAppPaymentItemInfo itemInfo = getItemInfo(productId);
		InAppPaymentItemGem gemInfo = itemInfo != null ? itemInfo.detail as InAppPaymentItemGem : null;
		if (gemInfo == null)
		{
			// 遅延コールで
			MainDriver main = ASutil.GetMainDriver();
			main.AddDelayExec(
				delegate()
				{
					onPurchaseFailedEvent(205);

					return true;
				});
			return;
		}

		// 購入開始.
		createDeveloperPayload();
		// A fresh payload is made for each purchase and later passed to the store in
		// purchaseAndroid; the server reply continues in cbPurchaseGemStart.
		NetMediator.getInstance().request(new NetTaskPurchaseGemStart(cbPurchaseGemStart, productId, itemInfo.currencyCode, gemInfo.price, gemInfo.gemCount, gemInfo.gemFreeCount, developerPayload));
	}

	/// <summary>
	/// 未完了トランザクションが存在するか確認する.
	/// trueの場合にシステムメッセージでサーバと通信し、未完了トランザクションの復元処理を行うべき.
	/// </summary>
	/// <returns>true 存在する false 存在しない.</returns>
	public bool HasIncompletePurchase()
	{
		// Unconsumed store purchases from the last inventory query count even when no receipt is
		// stored locally.
		if (_unconsumedItems != null && _unconsumedItems.Count > 0)
		{
			return true;
		}

		return PrefLastReceipt.Has();
	}

	/// <summary>
	/// 指定したプロダクトIDの情報が未完了トランザクションの中に存在するか確認する.
	/// trueの場合にシステムメッセージでサーバと通信し、未完了トランザクションの復元処理を行うべき.
	/// </summary>
	/// <returns>true 存在する false 存在しない.</returns>
	public bool HasIncompletePurchaseProductId(string productId)
	{
		// With no stored receipt the answer is false, even when the unconsumed store list holds
		// the product.
		if (!PrefLastReceipt.Has())
		{
			return false;
		}
		
		if (_unconsumedItems != null)
		{
			int i;
			for (i = 0; i < _unconsumedItems.Count; i++)
			{
				GooglePurchase googlePurchase = _unconsumedItems[i];
				if(googlePurchase != null && googlePurchase.productId == productId)
				{
					return true;
				}
			}
		}

		// 未完了トランザクションIDをすべて取得
		IncompleteReceipt incompleteReceipt = PrefLastReceipt.GetIncompleteReceipt();
		int j;
		// A stored receipt counts only once a non-empty signature is saved. A receipt written by
		// cbPurchaseGemStart has an empty signature, so it does not match until
		// onPurchaseSucceededEvent fills it in.
		for (j = 0; j < incompleteReceipt.infos.Count; j++)
		{
			InAppPaymentPurchaseInfo purchaseInfo = incompleteReceipt.infos[j];
			if(purchaseInfo != null && purchaseInfo.productId == productId && purchaseInfo.signature != null && purchaseInfo.signature != string.Empty)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 未完了トランザクション復元.
	/// </summary>
	/// <param name="callback">コールバック.</param>
	public void RestorePurchase(ResultCallback callback)
	{
		// Rejected with 401 in the same way as Purchase while another operation is running.
		if (_bPurchasing || _bRestore)
		{
			// 遅延コールで
			MainDriver main = ASutil.GetMainDriver();
			main.AddDelayExec(
				delegate()
				{
					Hashtable data = new Hashtable();
					InAppPaymentResult result = new InAppPaymentResult(401, data);
					callback(result);
					
					return true;
				}
			);
			return;
		}

		_bRestore = true;
		// イベントを登録
		_callbacks.Add(new InAppPaymentWrapperEvent(InAppPaymentWrapperEvent.EVENT_ID_RESTORE_PURCHASE, callback));

		// The stored receipts are read once here, and restorePurchaseAndroid works through this
		// snapshot.
		_incompleteReceipt = PrefLastReceipt.GetIncompleteReceipt();
		if (!IsInitialized())
		{
			_bRestoreInitialize = true;
			Init(
				delegate(InAppPaymentResult result)
				{
					restorePurchase();
				}
			);
		}
		else
		{
			restorePurchase();
		}
	}

	/// <summary>
	/// プロダクトID/プロスト商品詳細をセットする
	/// </summary>
	/// <param name="productId">プロダクトID.</param>
	/// <param name="detailInfo">ユーザー独自情報.</param>
	public void SetProductId(string productId, InAppPaymentItemBase detailInfo = null)
	{
		// Registering an existing id updates that entry through setDetailInfo instead of adding a
		// second one, so each id appears at most once.
		bool bAlreadyAdd = false;
		for (int i = 0; i < _itemInfos.Count; i++)
		{
			if (_itemInfos[i].productId == productId)
			{
				_itemInfos[i].setDetailInfo(detailInfo);
				bAlreadyAdd = true;
				break;
			}
		}
		if (bAlreadyAdd)
		{
			return;
		}

		InAppPaymentItemInfo wrapperInfo = new InAppPaymentItemInfo(productId, detailInfo);
		_itemInfos.Add (wrapperInfo);
		return;
	}
	/// <summary>
	/// プロダクトID/プロダクト情報をクリアする.
	/// </summary>
	public void ClearProductId()
	{
		// With the list empty, isReadyStoreInfo returns true, so GetPaymentItemInfos without reset
		// reports an empty list without querying the store.
		_itemInfos.Clear();
	}

	/// <summary>
	/// ネイティブプラグインとの通信を止める.SE再生の停止前に呼び出しておくと次回起動時に同じフローでプラグインとの通信が再開される.
	/// </summary>
	public void suspend()
	{
		// Records a suspension only while the store purchase is outstanding; onEvent clears the
		// flag when the next event is delivered.
		if (_bStoreWaiting)
		{
			_bSuspend = true;
		}
	}

	/// <summary>
	/// ネイティブプラグインとの通信を再開する
	/// 今のバージョンでは何もしない
	/// </summary>
	public void resume()
	{
	}

	/// <summary>
	/// ネイティブプラグインとの通信を停止中かどうか
	/// </summary>
	/// <returns>The suspend.</returns>
	public bool IsSuspend()
	{
		return _bSuspend;
	}

	/// <summary>
	/// コールバック:決済開始.
	/// </summary>
	/// <param name="res">Res.</param>
	private void cbPurchaseGemStart(NetResult res)
	{
		Hashtable data = res.data;

		// Server codes map to wrapper codes: 2→201, 4→202, 5→203, 8→204, 6→205, and any other
		// non-zero code→301.
		int result = AScomp.toInt(data["result"]);
		if (result != 0)
		{
			int errorCode;
			
			// エラー
			// エラーコードをごにょごにょ
			switch (result)
			{
				case 2:	// CERROR_GET_PURCHASE_GEM_START_NOT_MAINTENANCE
					errorCode = 201;
					break;
				case 4:	// CERROR_GET_PURCHASE_GEM_START_MASTER_GEM
					errorCode = 202;
					break;
				case 5:	// CERROR_GET_PURCHASE_GEM_START_CURRENCY_CODE
					errorCode = 203;
					break;
				case 8:	// CERROR_GET_PURCHASE_GEM_START_RESERVATION
					errorCode = 204;
					break;
				case 6:
					errorCode = 205;
					break;
				default:
					errorCode = 301;
					break;
			}
			
			// During a restore, a rejected start drops only the current unconsumed item through
			// _bRestoreItemCheckError and moves on.
			if(!_bRestore)
			{
				// 決済エラー
				onPurchaseFailedEvent(errorCode);
			}
			else
			{
				_bRestoreItemCheckError = true;
				restorePurchase();
			}
			return;
		}
		
		// ブリッジトランザクションID
		_bridgeTransId = AScomp.toString(data["bridgeTransId"]);

		if(!_bRestore)
		{
			// 購入情報をセットして
			_purchaseInfo = new InAppPaymentPurchaseInfo(_productId, _bridgeTransId, string.Empty, string.Empty);
			// The receipt is saved with empty receipt data and signature before the store opens,
			// so an interrupted purchase leaves a record that PrefLastReceipt.Has reports.
			PrefLastReceipt.Add(_purchaseInfo);
			purchase();
		}
		else
		{
			// The next restore pass sees this flag and consumes the item.
			_bRestoreItemChecked = true;
			restorePurchase();
		}
	}

	/// <summary>
	/// 未完了トランザクションが存在するか確認する.
	/// trueの場合にシステムメッセージでサーバと通信し、未完了トランザクションの復元処理を行うべき.
	/// </summary>
	/// <returns>true 存在する false 存在しない.</returns>
	private bool hasIncompletePurchaseInternal()
	{
		// Unlike HasIncompletePurchase, this reads the restore snapshot, so it reflects only
		// entries not yet removed; onFinishTransaction uses it to decide whether to continue.
		if (_unconsumedItems != null && _unconsumedItems.Count > 0)
		{
			return true;
		}

		// 未完了トランザクションIDをすべて取得
		if (_incompleteReceipt != null && _incompleteReceipt.infos.Count > 0)
		{
			return true;
		}

		return false;
	}
	/// <summary>
	/// 購入開始
	/// </summary>
	private void purchase()
	{
		purchaseAndroid();
	}
	/// <summary>
	/// プロダクトID取得済み情報の復元.
	/// </summary>
	private void restorePurchase()
	{
		restorePurchaseAndroid();
	}

	#region Utility
	/// <summary>
	/// プロダクトIDリストを作る.
	/// </summary>
	/// <returns>The product identifiers.</returns>
	/// <param name="bNotReadyOnly">If set to <c>true</c> ストア情報が未取得のアイテムのみで作る、 v.v.</param>
	private string[] getProductIds(bool bNotReadyOnly = false)
	{
		List<string> listId = new List<string> ();
		for (int i = 0; i < _itemInfos.Count; i++)
		{
			// Skips items already holding store info only when bNotReadyOnly is true.
			if (bNotReadyOnly && _itemInfos[i].isReadyStoreInfo())
			{
				// ストア情報取得済みはスキップ
				continue;
			}
			listId.Add(_itemInfos [i].productId);
		}
		
		return listId.ToArray();
	}
	/// <summary>
	/// ストア情報がいっこくでもねっとわーくからしゅとくしたか確認する。
	/// </summary>
	/// <returns>true 取得済み false 未取得.</returns>
	private bool isReadyStoreInfo()
	{
		// Is true only when every item has store info; an empty list also gives true.
		for (int i = 0; i < _itemInfos.Count; i++)
		{
			if (!_itemInfos[i].isReadyStoreInfo())
			{
				return false;
			}
		}

		return true;
	}
	/// <summary>
	/// 指定したプロダクトIDのアイテムのジェム情報を取得する
	/// </summary>
	/// <returns>The product identifier.</returns>
	/// <param name="productId">Product identifier.</param>
	private InAppPaymentItemGem getGemInfo(string productId)
	{
		for (int i = 0; i < _itemInfos.Count; i++)
		{
			if (_itemInfos [i].productId == productId)
			{
				// Gives null when the detail is absent or is not an InAppPaymentItemGem.
				return _itemInfos [i].detail as InAppPaymentItemGem;
			}
		}
		
		return null;
	}
	/// <summary>
	/// 指定したプロダクトIDのアイテム情報を取得する
	/// </summary>
	/// <returns>The product identifier.</returns>
	/// <param name="productId">Product identifier.</param>
	private InAppPaymentItemInfo getItemInfo(string productId)
	{
		for (int i = 0; i < _itemInfos.Count; i++)
		{
			if (_itemInfos [i].productId == productId)
			{
				return _itemInfos [i];
			}
		}
		
		return null;
	}
	#endregion

	#region GooglePlayStoreBilling Callback
	/// <summary>
	/// billingSupportedイベント通知.
	/// </summary>
	private void billingSupportedEvent()
	{
		onInitEvent(true);
	}
	/// <summary>
	/// billingNotSupportedイベント通知.
	/// </summary>
	private void billingNotSupportedEvent(string error)
	{
		onInitEvent(false);
	}
	/// <summary>
	/// queryInventorySucceededイベント通知.
	/// </summary>
	private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		// An empty purchase list leaves an earlier unconsumed list in place.
		if(purchases.Count > 0)
		{
			_unconsumedItems = purchases;
		}

		for (int i = 0; i < skus.Count; i++)
		{
			Prime31.Utils.logObject(skus[i]);

			string secondName = skus[i].title;
			// Cuts the last parenthesised suffix from the store title. For example, "A (b) (c)"
			// becomes "A (b) " with its trailing space, while a title not ending in ")" stays
			// whole.
			int pos = secondName.LastIndexOf("(");
			if(pos != -1)
			{
				if (secondName.EndsWith(")"))
				{
					secondName = secondName.Substring(0, pos);
				}
			}

			// SKUs never registered through SetProductId are ignored.
			for (int j = 0; j < _itemInfos.Count; j++)
			{
				if (_itemInfos [j].productId == skus[i].productId)
				{
					_itemInfos[j].setStoreInfo(secondName, skus[i].price, skus[i].priceCurrencyCode);
					break;
				}
			}
		}

		onGetPaymentItemInfosSucceededEvent(_itemInfos);
	}
	/// <summary>
	/// queryInventoryFailedイベント通知.
	/// </summary>
	private void queryInventoryFailedEvent(string error)
	{
		onGetPaymentItemInfosFailedEvent(error);
	}
	/// <summary>
	/// purchaseCompleteAwaitingVerificationイベント通知.
	/// </summary>
	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{

	}
	/// <summary>
	/// purchaseSucceededイベント通知.
	/// </summary>
	/// <param name="purchase">Purchase.</param>
	private void purchaseSucceededEvent (GooglePurchase purchase)
	{
		// Continues through onPurchaseSucceededEvent, which relies on _purchaseInfo having been
		// set by cbPurchaseGemStart.
		onPurchaseSucceededEvent(purchase.productId, purchase.originalJson, purchase.signature);
	}
	/// <summary>
	/// purchaseFailedイベント通知.
	/// </summary>
	private void purchaseFailedEvent (string error, int response)
	{
		// Store responses -1005 and 1 become 303, which removes the stored receipt at completion;
		// any other response becomes 302, which keeps it.
		if(response == -1005 || response == 1)
		{
			onPurchaseFailedEvent(303);
		}
		else
		{
			onPurchaseFailedEvent(302);
		}
	}
	/// <summary>
	/// consumePurchaseSucceededイベント通知.
	/// </summary>
	private void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		// The store's receipt JSON and signature go forward, but the server request sends
		// _purchaseInfo.
		onConsumeSucceededEvent(purchase.productId, purchase.originalJson, purchase.signature);
	}
	/// <summary>
	/// consumePurchaseFailedイベント通知.
	/// </summary>
	private void consumePurchaseFailedEvent(string error)
	{
		// Gives 501, which leaves the stored receipt in place.
		onConsumeFailedEvent();
	}
	#endregion

	#region Android
	/// <summary>
	/// aa:購入開始
	/// </summary>
	private void purchaseAndroid()
	{
		// The store's reply arrives as purchaseSucceededEvent or purchaseFailedEvent.
		_bStoreWaiting = true;
		GoogleIAB.purchaseProduct(_productId, developerPayload);
	}

	/// <summary>
	/// aa:プロダクトID取得済み情報の復元.
	/// </summary>
	private void restorePurchaseAndroid()
	{
		// Each pass handles the head of the stored snapshot first, then the head of the unconsumed
		// store list. Skipped entries are removed and the method calls itself again, so the depth
		// grows with the number of skipped entries in a row.
		_bRestorePref = false;
		InAppPaymentItemInfo itemInfo = null;
		InAppPaymentItemGem gemInfo = null;
		bool bForceConsume = false;
		if (_incompleteReceipt != null && _incompleteReceipt.infos.Count > 0)
		{
			if(_bRestoreItemCheckError)
			{
				// 異常
				_incompleteReceipt.infos.RemoveAt(0);
				_bRestoreItemCheckError = false;
				_purchaseInfo = null;
				restorePurchaseAndroid();
				return;
			}
			
			_purchaseInfo = _incompleteReceipt.infos [0];
			if (_purchaseInfo != null
			  && _purchaseInfo.productId != string.Empty
			  && _purchaseInfo.receiptData != string.Empty
			  && _purchaseInfo.signature != string.Empty)
			{
				// 正常
				_bRestorePref = true;
				
				_bridgeTransId = _purchaseInfo.bridgeTransId;
				gemInfo = getGemInfo(_purchaseInfo.productId);
				// A complete receipt for a known gem product is replayed as an already consumed
				// purchase, skipping the store, so the server end request carries the stored
				// receipt.
				if (gemInfo != null)
				{
					// アイテムコンプリェリスト/処理完了リストに追加
					_incompleteReceipt.infos.RemoveAt(0);
					_processedIncompletePurchaseInfos.Add (_purchaseInfo);

					onConsumeSucceededEvent(_purchaseInfo.productId, _purchaseInfo.receiptData, _purchaseInfo.signature);
					return;
				}
				else
				{
					// A complete receipt for an unregistered product leaves this pass but stays in
					// PrefLastReceipt.
					bForceConsume = true;
				}
			}
			
			if (!bForceConsume && _purchaseInfo != null)
			{
				// Incomplete entries, such as those saved before the store answered, are deleted
				// from PrefLastReceipt for good.
				PrefLastReceipt.Remove(_purchaseInfo.id);
			}
			_incompleteReceipt.infos.RemoveAt(0);
			_purchaseInfo = null;
			restorePurchaseAndroid();
			return;
		}
		else if(_unconsumedItems != null && _unconsumedItems.Count > 0)
		{
			if(_bRestoreItemCheckError)
			{
				// 異常
				_unconsumedItems.RemoveAt (0);
				_bRestoreItemCheckError = false;
				_purchaseInfo = null;
				restorePurchaseAndroid();
				return;
			}
			
			GooglePurchase item = _unconsumedItems [0];
			itemInfo = getItemInfo (item.productId);
			gemInfo = itemInfo != null ? itemInfo.detail as InAppPaymentItemGem : null;
			// On the first pass the server is asked to start a purchase for the item, and
			// cbPurchaseGemStart re-enters this method with _bRestoreItemChecked or
			// _bRestoreItemCheckError set.
			if (gemInfo != null)
			{
				// アイテムを再購入処理する前にアイテム取得処理
				if(!_bRestoreItemChecked)
				{
					// サーバに購入開始リクエストを送る
					NetMediator.getInstance().request(new NetTaskPurchaseGemStart(cbPurchaseGemStart, item.productId, itemInfo.currencyCode, gemInfo.price, gemInfo.gemCount, gemInfo.gemFreeCount, developerPayload));
					
					// リクエスト完了後にやろうね
				}
				else
				{
					// アイテムを再購入処理
					_unconsumedItems.RemoveAt (0);
					// Success leads through consumePurchaseSucceededEvent to the server end
					// request.
					GoogleIAB.consumeProduct(item.productId);
				}
				return;
			}
			else
			{
				// プロダクトIDに対するジェム情報なし =「無視する
				_unconsumedItems.RemoveAt (0);
				// Items without gem info are dropped from the list but stay owned in the store.
				_purchaseInfo = null;
				restorePurchaseAndroid();
			}
		}
		else
		{
			// Reached when both lists are empty; it reports the profile's current gem count.
			onRestorePurchaseCompletedEvent(0, ProfileSystem.m_profileUser.m_gem);
			return;
		}
	}
	#endregion
		
	#region InAppPurchaseWrapperCallback
	/// <summary>
	/// 初期化完了.
	/// </summary>
	/// <param name="bSupported">true 使用状態 / false 未使用状態.</param>
	private void onInitEvent(bool bSupported)
	{
	    // Set only here, after the store answers, not when Init is called.
	    _bInitialized = true;
		_bBillingSupported = bSupported;
		
		Hashtable data = new Hashtable();
		InAppPaymentResult result = new InAppPaymentResult(0, data);
		onEvent(InAppPaymentWrapperEvent.EVENT_ID_INIT, result);
	}
	/// <summary>
	/// ストア情報取得成功イベント.
	/// </summary>
	/// <param name="itemInfos">アイテムリスト.</param>
	private void onGetPaymentItemInfosSucceededEvent(List<InAppPaymentItemInfo> itemInfos)
	{
		Hashtable data = new Hashtable();
		data["itemInfos"] = itemInfos;
		
		InAppPaymentResult result = new InAppPaymentResult(0, data);
		onEvent(InAppPaymentWrapperEvent.EVENT_ID_GET_PAYMENT_ITEM_INFOS, result);
	}
	/// <summary>
	/// ストア情報取得失敗イベント.
	/// </summary>
	/// <param name="error">The error.</param>
	private void onGetPaymentItemInfosFailedEvent(string error)
	{
		Hashtable data = new Hashtable();
		data["itemInfos"] = null;
		
		InAppPaymentResult result = new InAppPaymentResult(101, data);
		onEvent(InAppPaymentWrapperEvent.EVENT_ID_GET_PAYMENT_ITEM_INFOS, result);
	}
	/// <summary>
	/// 購入成功イベント.
	/// </summary>
	/// <param name="productId">プロダクトID.</param>
	/// <param name="receipt">Receipt.</param>
	/// <param name="subData">Sub data.</param>
	private void onPurchaseSucceededEvent(string productId, string receipt, string subData)
	{
		// 購入情報の更新
		_purchaseInfo.signature = subData;
		// The store receipt and signature are saved before consuming, so a failure before the
		// server end response leaves a complete receipt for a later restore.
		_purchaseInfo.receiptData = receipt;
		PrefLastReceipt.Update(_purchaseInfo);
			
		// コンシュームへ
		GoogleIAB.consumeProduct(productId);
	}

	/// <summary>
	/// 購入失敗イベント.
	/// </summary>
	/// <param name="errorNo">エラーコード.</param>
	private void onPurchaseFailedEvent(int errorNo)
	{
		// Goes to the purchase or restore completion, depending on which operation is running.
		if(!_bRestore)
		{
			onPurchaseCompletedEvent(errorNo, ProfileSystem.m_profileUser.m_gem);
		}
		else
		{
			onRestorePurchaseCompletedEvent(errorNo, ProfileSystem.m_profileUser.m_gem);
		}
	}

	/// <summary>
	/// 消費成功イベント.
	/// </summary>
	/// <param name="productId">プロダクトID.</param>
	/// <param name="receipt">Receipt.</param>
	/// <param name="subData">Sub data.</param>
	private void onConsumeSucceededEvent(string productId, string receipt, string subData)
	{
		// For store items found during a restore, a receipt is built from the store data and the
		// last bridge id, then saved; a replayed stored receipt already has one.
		if(_bRestore && !_bRestorePref)
		{
			if(_purchaseInfo == null)
			{
				_purchaseInfo = new InAppPaymentPurchaseInfo(productId, _bridgeTransId, receipt, subData);
			}

			foreach (InAppPaymentPurchaseInfo purchaseInfo in _processedIncompletePurchaseInfos)
			{
				if (_purchaseInfo != null && purchaseInfo != null && _purchaseInfo.receiptData == purchaseInfo.receiptData)
				{
					// 一度復元したトランザクションは処理をスキップする
					onRestorePurchaseCompletedEvent(0, ProfileSystem.m_profileUser.m_gem);
					return;
				}
			}

			PrefLastReceipt.Add(_purchaseInfo);
		}

		// The server reply continues in cbPurchaseGemEnd.
		NetMediator.getInstance().request(new NetTaskPurchaseGemEnd(cbPurchaseGemEnd, _purchaseInfo, _bRestore));
	}

	/// <summary>
	/// コールバック:決済終了.
	/// </summary>
	/// <param name="res">Res.</param>
	private void cbPurchaseGemEnd(NetResult res)
	{
		Hashtable data = res.data;
		
		// ブリッジストップを更新
		_bridgeStop = data["bridgeStop"] as Hashtable;
		
		Hashtable gem = data["gem"] as Hashtable;
		// The response must contain a "gem" table, because its "total" is read without a check.
		int total = AScomp.toInt(gem["total"]);
		int errorCode = 0;
		int result = AScomp.toInt(data["result"]);
		if (result != 0)
		{
			// Any non-zero code gives 301 unless mapped: 6→205, 7→206, 4→202.
			errorCode = 301;
			// エラーコードをごにょごにょ
			switch (result)
			{
			case 6:	// CERROR_RECEIPT_VALIDATION_ERROR
				errorCode = 205;
				break;
			case 7:	// CERROR_GET_PURCHASE_GEM_END_DB_FAIL
				errorCode = 206;
				break;
			case 4:	// CERROR_GET_PURCHASE_GEM_END
				errorCode = 202;
				break;
			}
		}
		
		if(!_bRestore)
		{
			onPurchaseCompletedEvent(errorCode, total, gem);
		}
		else
		{
			onRestorePurchaseCompletedEvent(errorCode, total, gem);
		}
	}

	/// <summary>
	/// 消費失敗イベント.
	/// </summary>
	private void onConsumeFailedEvent()
	{
		if(!_bRestore)
		{
			onPurchaseCompletedEvent(501, ProfileSystem.m_profileUser.m_gem);
		}
		else
		{
			onRestorePurchaseCompletedEvent(501, ProfileSystem.m_profileUser.m_gem);
		}
	}
	/// <summary>
	/// 購入終了(リストア時も含む)
	/// </summary>
	/// <param name="errorNo">エラーコード.</param>
	/// <param name="gemDetail">Gem detail.</param>
	private void onPurchaseCompletedEvent(int errorNo, int gem, Hashtable gemDetail = null)
	{
		bool bFinishTransaction = false;
		if (_purchaseInfo != null)
		{
			// Codes 0, 303 and 206 remove the stored receipt; other codes such as 302, 205, 301
			// and 501 keep it for a later restore.
			if (errorNo == 0 ||
				errorNo == 303 ||
				errorNo == 206 )
			{
				// 成功 or 決済エラー(支払い無し) or 内部エラー(支払い無し) の場合は消費をしてとりひき終了させる
				PrefLastReceipt.Remove(_purchaseInfo.id);
				bFinishTransaction = true;
			}
		}

		if(errorNo == 0)
		{
			// Tracking is sent only on success and needs _purchaseInfo set.
			sendPurchaseEndEvent(_purchaseInfo);
		}

		Hashtable result = new Hashtable();
		result["gem"] = gem;
		result["bridgeStop"] = _bridgeStop;
		if (gemDetail != null)
		{
			result["gemDetail"] = gemDetail;
		}
		
		_result = new InAppPaymentResult(errorNo, result);

		onFinishTransaction();
	}
	/// <summary>
	/// 購入リストア終了(最後に呼ばれうる。呼ばれるのは終了および購入、利用履歴取得失敗)
	/// </summary>
	/// <param name="errorNo">エラーコード.</param>
	/// <param name="gemDetail">Gem detail.</param>
	private void onRestorePurchaseCompletedEvent(int errorNo, int gem, Hashtable gemDetail = null)
	{
		bool bFinishTransaction = false;
		// The receipt is removed on success, and on 206 only when a stored receipt is being
		// replayed.
		if (_purchaseInfo != null && errorNo == 0)
		{
			PrefLastReceipt.Remove(_purchaseInfo.id);
			bFinishTransaction = true;
		}
		if (_purchaseInfo != null)
		{
			if(_bRestore && _bRestorePref && errorNo == 206 )
			{
				// 成功 or 決済エラー(支払い無し) or 内部エラー(支払い無し) の場合は消費をしてとりひき終了させる
				PrefLastReceipt.Remove(_purchaseInfo.id);
				bFinishTransaction = true;
			}
		}
		
		// Clears the per-item flags so the next unconsumed item starts with a fresh server start
		// request.
		_bRestoreItemChecked = false;
		_bRestoreItemCheckError = false;

		if(errorNo == 0)
		{
			sendPurchaseEndEvent(_purchaseInfo);
		}
		
		Hashtable result = new Hashtable();
		result["gem"] = gem;
		result["bridgeStop"] = _bridgeStop;
		if (gemDetail != null)
		{
			result["gemDetail"] = gemDetail;
		}
		
		_result = new InAppPaymentResult(0, result);
		
		onFinishTransaction();

		// The list is null after Uninit, hence the check.
		if (_processedIncompletePurchaseInfos != null)
		{
			_processedIncompletePurchaseInfos.Clear();
		}
	}
	/// <summary>
	/// 購入終了.
	/// </summary>
	private void onFinishTransaction()
	{
		// 未完了トランザクション復元中かどうか
		if(_bRestore && hasIncompletePurchaseInternal())
		{
			_purchaseInfo = null;
			// Returns without calling back, so the restore callback fires only after all pending
			// entries are handled.
			restorePurchase();
			return;
		}

		// Initで初期化したらUninitする
		onEvent(_bRestore ? InAppPaymentWrapperEvent.EVENT_ID_RESTORE_PURCHASE : InAppPaymentWrapperEvent.EVENT_ID_PURCHASE, _result);
		
		// State is reset after the callbacks run, so a callback that starts a new Purchase still
		// sees _bPurchasing set and gets 401.
		_purchaseInfo = null;
		_bPurchasing = false;
		_bStoreWaiting = false;
		_bRestore = false;
		_bRestorePref = false;
		_productId = null;
		_bridgeStop = null;
		_result = null;

		if (_bRestoreInitialize)
		{
			// Unregisters the store handlers only when the restore had set _bRestoreInitialize.
			Uninit();
		}
	}
	
	/// <summary>
	/// イベント.
	/// </summary>
	/// <param name="eventId">イベントID.</param>
	/// <param name="result">結果.</param>
	private void onEvent(int eventId, InAppPaymentResult result)
	{
		// 处理被打断标记
		_bSuspend = false;

		// Walks backwards so Remove does not shift entries not yet visited. Every callback for the
		// id is removed before it is called, newest first, and callbacks with other ids stay
		// registered.
		for (int i = _callbacks.Count - 1; i >= 0; i--)
        {
			InAppPaymentWrapperEvent eventData = _callbacks[i];
            if ( eventData.eventId != eventId )
                continue;
			
			_callbacks.Remove(eventData);

			eventData.eventCallback(result);
        }
	}

	/// <summary>
	/// トラッキングイベント送信処理
	/// </summary>
	/// <param name="purchaseInfo">購入情報.</param>
	private void sendPurchaseEndEvent(InAppPaymentPurchaseInfo purchaseInfo)
	{
		// 期待値　無茶したらとまるぞ！
		DebugUtil.assert(purchaseInfo != null, "sendPurchaseEndEvent Error -- InAppPaymentPurchaseInfo is Null");

		// Reports the price and currency from the registered gem detail, not from the store.
		InAppPaymentItemGem itemGem = getGemInfo(purchaseInfo.productId);
		// 期待値　無茶したらとまるぞ！
		DebugUtil.assert(itemGem != null, "sendPurchaseEndEvent Error -- InAppPaymentItemGem is Null");
		
		// 通常計測
		DebugUtil.printf("Partytrack InAppPurchase Tracking Send params" + itemGem.productId + ":" + itemGem.currencyCode + ":" + itemGem.price);
		// Sends one unit at the gem detail's price.
		Partytrack.sendPayment(itemGem.productId, 1, itemGem.currencyCode,  (double)itemGem.price);

		// ここからFacebook SDK 処理
		if (Facebook.Unity.FB.IsInitialized)
		{
			DebugUtil.printf("FB.LogPurchase()");
			Dictionary<string, object> purchasePram = new Dictionary<string, object>();
			purchasePram["productId"] = itemGem.productId;
			Facebook.Unity.FB.LogPurchase(itemGem.price, itemGem.currencyCode, purchasePram);
		}
	}

	#endregion
	
	/// <summary>
	/// デベロッパー文字列を生成
	/// </summary>
	void createDeveloperPayload()
	{
		const string DEVELOPER_PAYLOAD_CHECK_WORD = "dqmp";

		// This gives 17 digits of local time, down to milliseconds.
		string date = string.Format("{0:yyyyMMddhhmmssfff}", DateTime.Now);
		
		// ランダム値取得
		const int DEVELOPER_PAYLOAD_RANDOM_MIN = 100;
		const int DEVELOPER_PAYLOAD_RANDOM_MAX = 12345;
		// The integer Range excludes its maximum, so the value lies from 100 to 12344. The payload
		// is the time digits, then the check word, then this number.
		int randomValue = UnityEngine.Random.Range (DEVELOPER_PAYLOAD_RANDOM_MIN, DEVELOPER_PAYLOAD_RANDOM_MAX);
		
		// デベロッパー文字列
		developerPayload = date + DEVELOPER_PAYLOAD_CHECK_WORD + randomValue;
	}
}
