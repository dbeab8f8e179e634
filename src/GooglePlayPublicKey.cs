/// <summary>
/// ストアの公開鍵。設定 "googlePlayPublicKey" から読む(無ければ空)。
/// </summary>
public class GooglePlayPublicKey
{
	public const string KEY_CONFIG = "googlePlayPublicKey";

	public static string key
	{
		get
		{
			// Looked up on each access; nothing is cached here.
			object v = Preference.getInstance().getConfigValue( KEY_CONFIG );
			// Non-null values become text through ToString.
			return ( v != null ) ? v.ToString() : string.Empty;
		}
	}
}
