/// <summary>
/// Stands in for the missing text ids of the account windows (AccountChangeMailAddress,
/// AccountChangePassword), read through MessageManager. The ids that AccountRegistration and
/// AccountLoginAuthentication write as numbers for the same texts are taken from there; the ids of
/// the other texts are not known here and are numbered after the account block.
/// </summary>
public static class TextManager
{
	public static class TextId
	{
		public const int PUBLIC_CANCEL = 5;
		public const int ACCOUNT_REGISTRATION_REGISTRATION = 2687;
		public const int ACCOUNT_CHANGE_MAIL_MAIL_ADDRESS = 2700;
		public const int ACCOUNT_CHANGE_MAIL_PASSWORD = 2702;
		public const int ACCOUNT_CHANGE_PASSWORD_NEW_PASSWORD_CONFIRM = 2703;
		public const int ACCOUNT_AUTHENTICATION_INPUT_NEW_MAIL_ADDRESS = 2707;
		public const int ACCOUNT_AUTHENTICATION_INPUT_PASSWORD = 2709;
		public const int ACCOUNT_AUTH_MAIL_ADDR_RULE_MISMATCH = 2717;
		public const int ACCOUNT_NEW_MAIL_ADDRESS_DUPLICATED = 2718;
		public const int ERROR_NOT_FILLED_ALL_FIELD = 2720;
		public const int ACCOUNT_PASSWORD_NOT_MATCH = 2721;
		public const int ACCOUNT_CHANGE_MAIL_TITLE = 2730;
		public const int ACCOUNT_CHANGE_MAIL_COMPLETION = 2731;
		public const int ACCOUNT_CHANGE_PASSWORD_TITLE = 2732;
		public const int ACCOUNT_CHANGE_PASSWORD_CURRENT_PASSWORD = 2733;
		public const int ACCOUNT_CHANGE_PASSWORD_NEW_PASSWORD = 2734;
		public const int ACCOUNT_CHANGE_PASSWORD_COMPLETION = 2735;
		public const int ACCOUNT_AUTHENTICATION_INPUT_CURRENT_PASSWORD = 2736;
		public const int ACCOUNT_AUTHENTICATION_INPUT_NEW_PASSWORD = 2737;
		public const int ACCOUNT_PASSWORD_IS_INVALID = 2738;
		public const int ACCOUNT_PASSWORD_FORGOT = 2739;
		public const int ACCOUNT_FORGOT_COMPLETION = 2740;
		public const int ACCOUNT_FORGOT_ERROR = 2741;
	}
}
