/// <summary>
/// メールに付いたプレゼントの種類
/// </summary>
public class MailPresentCategory
{
	public const int FRIENDGIFT = 11;	// フレンドからの贈り物 (ConstDefine.MAIL_CATEGORY_* のどれでもない: 1 はゴールド)
}
