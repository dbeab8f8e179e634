/*
 * Wraps a purchase info list as given, without copying it.
 */
using System.Collections.Generic;

/// <summary>
/// 未完了の購入情報の一覧(PrefLastReceipt.GetIncompleteReceipt が写しを返す)
/// </summary>
public class IncompleteReceipt
{
	/// <summary>
	/// Only this class can replace the list.
	/// </summary>
	public List<InAppPaymentPurchaseInfo> infos { get; private set; }

	public IncompleteReceipt( List<InAppPaymentPurchaseInfo> list )
	{
		infos = list;
	}
}
