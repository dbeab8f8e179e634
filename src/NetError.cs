/// <summary>
/// Stands in for the missing result codes of the account requests (AccountChangeMailAddress,
/// AccountChangePassword): 0 is success, and the server's 1 and 2 are the ones AccountRegistration
/// shows as the mail address rule and duplicate address messages.
/// </summary>
public enum NetError
{
	SUCCESS = 0,
	ACCOUNT_AUTH_MAIL_ADDR_RULE_MISMATCH = 1,
	ACCOUNT_NEW_MAIL_ADDRESS_DUPLICATED = 2,
	ACCOUNT_PASSWORD_IS_INVALID = 3,
}
