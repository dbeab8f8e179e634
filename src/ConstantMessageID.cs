/// <summary>
/// Stands in for the missing message ids of the gem requests (GemRequest*), read through
/// MessageManager. YES, NO and CLOSE are the ids the other windows pass as numbers (1, 2, 10); the
/// ids of the other texts are not known here and are numbered in a block of their own.
/// </summary>
public enum ConstantMessageID
{
	YES = 1,
	NO = 2,
	CLOSE = 10,
	BTS_GEM = 3000,
	BTS_GEM_LIMIT_EXTEND,
	BTS_GEM_LIMIT_MOVE,
	BTS_GEM_MSG_28,
	BTS_GEM_MSG_DUPLICATON,
	BTS_GEM_MSG_EQUIP,
	BTS_GEM_MSG_EXPEDITION,
	BTS_GEM_MSG_EXPEDITIONCOUPON,
	BTS_GEM_MSG_FAIL,
	BTS_GEM_MSG_FARM,
	BTS_GEM_MSG_MOVE,
	BTS_GEM_MSG_MOVEOVER,
	BTS_GEM_MSG_OVER,
	BTS_GEM_MSG_PRICE,
	BTS_GEM_PLUS_EQUIP,
	BTS_GEM_PLUS_FARM,
	BTS_SHOP_ORIGINAL,
	BTS_DATE_1,
	CONFIRM_NEED_COST_GEM,
	CONFIRM_NEED_COST_GEM_SHOP,
	LOGIN_BONUS_RECEIVE_COST,
}
