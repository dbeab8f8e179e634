/*
 * Keeps the unsettled purchases in a static list, loaded lazily from PersistentFile as a JSON
 * array of four-field objects. Every change rewrites and saves the whole array, and
 * GetIncompleteReceipt hands out a copy of the list.
 */
using System.Collections;
using System.Collections.Generic;
using MarronJson;

/// <summary>
/// 決済が完了していない購入情報を端末(PersistentFile)に残す。
/// 読み込み直した購入情報には新しいローカルIDが振られる。
/// </summary>
public class PrefLastReceipt
{
	private const string _KEY = "LastReceipt";
	/// <summary>
	/// Null until the first _getList call; shared by every caller for the whole run.
	/// </summary>
	private static List<InAppPaymentPurchaseInfo> _list = null;

	private static List<InAppPaymentPurchaseInfo> _getList()
	{
		if( _list == null )
		{
			_list = new List<InAppPaymentPurchaseInfo>();
			if( PersistentFile.hasKey( _KEY ) )
			{
				foreach( Hashtable h in (ArrayList)Json.decode( PersistentFile.getString( _KEY ) ) )
				{
					// Each (string) cast requires the field to be a string or null.
					_list.Add( new InAppPaymentPurchaseInfo( (string)h["productId"], (string)h["bridgeTransId"], (string)h["receiptData"], (string)h["signature"] ) );
				}
			}
		}
		return _list;
	}

	private static void _save()
	{
		ArrayList a = new ArrayList();
		foreach( InAppPaymentPurchaseInfo info in _getList() )
		{
			Hashtable h = new Hashtable();
			h["productId"] = info.productId;
			h["bridgeTransId"] = info.bridgeTransId;
			h["receiptData"] = info.receiptData;
			h["signature"] = info.signature;
			a.Add( h );
		}
		PersistentFile.setString( _KEY, Json.encode( a ) );
		// Saved after every change, so a crash right after Add or Remove keeps the stored array in
		// step with the list.
		PersistentFile.save();
	}

	public static bool Has()
	{
		return _getList().Count > 0;
	}

	public static void Add( InAppPaymentPurchaseInfo info )
	{
		_getList().Add( info );
		_save();
	}

	// 同じIDの情報を書き換える(無ければ追加)
	public static void Update( InAppPaymentPurchaseInfo info )
	{
		List<InAppPaymentPurchaseInfo> list = _getList();
		// Matches on id. If several entries share one id, only the first is replaced.
		int idx = list.FindIndex( i => i.id == info.id );
		if( idx >= 0 ) list[idx] = info;
		else list.Add( info );
		_save();
	}

	public static void Remove( string id )
	{
		// Removes every entry with that id. With no match the unchanged list is still saved.
		_getList().RemoveAll( i => i.id == id );
		_save();
	}

	public static IncompleteReceipt GetIncompleteReceipt()
	{
		// A new list is built, so later Add or Remove calls do not change the receipt's list; the
		// info objects themselves are shared.
		return new IncompleteReceipt( new List<InAppPaymentPurchaseInfo>( _getList() ) );
	}
}
