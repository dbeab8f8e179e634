using UnityEngine;

/// <summary>
/// AdWordsのコンバージョン測定の設定に関する情報
/// </summary>
public class AdWordsConversionTrackingSettings {
	/// <summary>
	/// google adwordsのコンバージョン測定を有効化するかどうか.
	/// </summary>
	public const bool	enableTracking			= true;
	/// <summary>
	/// google adwordsのcode属性値(Android用).
	/// </summary>
	public const string	androidTrackingID		= "YOUR_ADWORDS_CONVERSION_ID"; 	//android用adwordsのコンバージョンID
	/// <summary>
	/// google adwordsのcode属性値(iOS用).
	/// </summary>
	public const string	iOSTrackingID			= "YOUR_ADWORDS_CONVERSION_ID"; 	//iOS用adwordsのコンバージョンID
	/// <summary>
	/// iOSインストールコンバージョンのラベル.
	/// </summary>
	public const string	iOSInstallTrackingLabel	= "YOUR_IOS_INSTALL_CONVERSION_LABEL"; //iOS用のインストールコンバージョンラベル
	/// <summary>
	/// iOSインストールコンバージョンの価値.
	/// </summary>
	public const string	iOSInstallTrackingValue	= "150.00";	//iOS用のインストールコンバージョンの金額
}
