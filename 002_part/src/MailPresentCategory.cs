/// <summary>
/// メールに付いたプレゼントの種類
/// </summary>
public class MailPresentCategory
{
	public const int FRIENDGIFT = 1;	// フレンドからの贈り物
}
