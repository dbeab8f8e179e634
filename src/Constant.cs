/// <summary>
/// Stands in for the missing reward categories of the VIP rank gifts (VipRankGift): the present
/// categories of ConstDefine.MAIL_CATEGORY_*, in which the gifts are given.
/// </summary>
public static class Constant
{
	public enum Category
	{
		ITEM = ConstDefine.MAIL_CATEGORY_ITEM,
		GOLD = ConstDefine.MAIL_CATEGORY_GOLD,
		MONSTER = ConstDefine.MAIL_CATEGORY_MONSTER,
		EQUIP = ConstDefine.MAIL_CATEGORY_EQUIP,
	}
}
