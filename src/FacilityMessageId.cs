/// <summary>
/// Holds integer ids for the text shown by each camp facility screen: bar, carriage, church, inn,
/// item shop, lottery and port. The constants are grouped by a shared name prefix, and each group
/// numbers its entries from 0 upward on its own. So the same value appears in many groups, and an
/// id only has meaning together with the facility and the kind of text it is used for. For example,
/// BAR_MSG_WELLCOME, CHURCH_MSG_WELLCOME and INN_MSG_WELLCOME are all 0. The class holds only
/// constants and has no behaviour.
/// </summary>
public class FacilityMessageId
{
	/// <summary>
	/// Bar keyword ids run 0 to 5. They share values with the BAR_MSG ids below, so the two sets
	/// must not be mixed.
	/// </summary>
	public const int BAR_KEYWORD_LOOK_QUEST = 0;
	public const int BAR_KEYWORD_QUIT = 1;
	public const int BAR_KEYWORD_INSTRUCTION = 2;
	public const int BAR_KEYWORD_QUESTLIST_TITLE = 3;
	public const int BAR_KEYWORD_QUESTLIST_TITLE2 = 4;
	public const int BAR_KEYWORD_TITLE = 5;

	/// <summary>
	/// Bar message ids start again at 0 and run to 7 with no gaps.
	/// </summary>
	public const int BAR_MSG_WELLCOME = 0;
	public const int BAR_MSG_GOODBYE = 1;
	public const int BAR_MSG_DO_NOT_RECEIVE_REWARD = 2;
	public const int BAR_MSG_RECEIVE_REWARD = 3;
	public const int BAR_MSG_NOT_QUEST = 4;
	public const int BAR_MSG_END_QUEST_LIST = 5;
	public const int BAR_MSG_INSTRUCTION = 6;
	public const int BAR_MSG_NOT_HAVE_ENOUGH_MONEY = 7;

	/// <summary>
	/// The carriage group has a single entry, so its welcome id is 0.
	/// </summary>
	public const int CAMP_CARRIAGE_WELCOME = 0;

	/// <summary>
	/// Church labels and menu entries run 0 to 4, separate from the church message ids that follow.
	/// </summary>
	public const int CHURCH_TITLE = 0;
	public const int CHURCH_MENU_WISH = 1;
	public const int CHURCH_MENU_ALL_REVIVE = 2;
	public const int CHURCH_MENU_GAME_EXIT = 3;
	public const int CHURCH_LABEL_MONSTER_REVIVE = 4;

	/// <summary>
	/// Church message ids run 0 to 14 in one unbroken sequence. Adding an entry here means taking
	/// the next free value, 15.
	/// </summary>
	public const int CHURCH_MSG_WELLCOME = 0;
	public const int CHURCH_MSG_MENU = 1;
	public const int CHURCH_MSG_RETURN = 2;
	public const int CHURCH_MSG_RESTART = 3;
	public const int CHURCH_MSG_WISH_START = 4;
	public const int CHURCH_MSG_WISH_END = 5;
	public const int CHURCH_MSG_WISH_END2 = 6;
	public const int CHURCH_MSG_WISH_YES = 7;
	public const int CHURCH_MSG_WISH_NO = 8;
	public const int CHURCH_MSG_INSTRUCTION = 9;
	public const int CHURCH_MSG_REVIVE = 10;
	public const int CHURCH_MSG_NO_DEAD = 11;
	public const int CHURCH_MSG_HOPE = 12;
	public const int CHURCH_MSG_HOPE_YES = 13;
	public const int CHURCH_MSG_HOPE_NO = 14;

	/// <summary>
	/// The inn title id is 0 and sits apart from the inn message ids.
	/// </summary>
	public const int INN_TITLE = 0;

	/// <summary>
	/// Inn message ids run 0 to 7. InnMenu passes the plain numbers 0, 1, 2, 4 and 5 when it builds
	/// messages, and these equal INN_MSG_WELLCOME, INN_MSG_END, INN_MSG_STAY_YN, INN_MSG_CHECKIN
	/// and INN_MSG_CHECKOUT. Renumbering this block would therefore not change what InnMenu shows.
	/// </summary>
	public const int INN_MSG_WELLCOME = 0;
	public const int INN_MSG_END = 1;
	public const int INN_MSG_STAY_YN = 2;
	public const int INN_MSG_NONE_RECOVER_STAY_YN = 3;
	public const int INN_MSG_CHECKIN = 4;
	public const int INN_MSG_CHECKOUT = 5;
	public const int INN_MSG_NONE_PARTY = 6;
	public const int INN_MSG_SHORTAGE_GOLD = 7;

	/// <summary>
	/// Item shop screen labels run 0 to 6, separate from the shop message ids below.
	/// </summary>
	public const int ITEMSHOP_TITLE = 0;
	public const int ITEMSHOP_BUY = 1;
	public const int ITEMSHOP_ITEM_SELL = 2;
	public const int ITEMSHOP_EQUIP_SELL = 3;
	public const int ITEMSHOP_EQUIP_FITTING = 4;
	public const int ITEMSHOP_EQUIP_SET = 5;
	public const int ITEMSHOP_SET_EQUIP_RESULT = 6;

	/// <summary>
	/// Item shop message ids run 0 to 20 in one unbroken sequence.
	/// </summary>
	public const int ITEMSHOP_MSG_WELLCOME = 0;
	public const int ITEMSHOP_MSG_MENU = 1;
	public const int ITEMSHOP_MSG_WHAT_BUY = 2;
	public const int ITEMSHOP_MSG_WHAT_BUY_OTHER = 3;
	public const int ITEMSHOP_MSG_BUY_SELL = 4;
	public const int ITEMSHOP_MSG_SELL_EQUIP = 5;
	public const int ITEMSHOP_MSG_SHOTAGE_GOLD = 6;
	public const int ITEMSHOP_MSG_ITEM_FULL = 7;
	public const int ITEMSHOP_MSG_BUY_YN = 8;
	public const int ITEMSHOP_MSG_BUY_AFTER = 9;
	public const int ITEMSHOP_MSG_EQUIP_BUY_AFTER = 10;
	public const int ITEMSHOP_MSG_EQUIP_BUY_END = 11;
	public const int ITEMSHOP_MSG_NO_BUY = 12;
	public const int ITEMSHOP_MSG_END = 13;
	public const int ITEMSHOP_MSG_MAX_GOLD = 14;
	public const int ITEMSHOP_MSG_WHAT_SELL = 15;
	public const int ITEMSHOP_MSG_WHAT_SELL_OTHER = 16;
	public const int ITEMSHOP_MSG_SELL_YN = 17;
	public const int ITEMSHOP_MSG_SELL_AFTER = 18;
	public const int ITEMSHOP_MSG_NO_SELL = 19;
	public const int ITEMSHOP_MSG_HAS_NOT_SELL_ITEM = 20;
	
	/// <summary>
	/// The lottery title id is 0 and sits apart from the lottery message sequence.
	/// </summary>
	public const int LOTTERY_TITLE = 0;
	
	/// <summary>
	/// Lottery texts do not restart at 0 for each sub-block. One sequence runs from
	/// LOTTERY_MSG_WELLCOME at 0 through to LOTTERY_KEYWORD_TEAM_LOTTERY at 55, across all the
	/// blank-line-separated blocks below.
	/// </summary>
	public const int LOTTERY_MSG_WELLCOME = 0;
	public const int LOTTERY_MSG_GOODBYE = 1;
	public const int LOTTERY_MSG_MAINMENU = 2;
	public const int LOTTERY_MSG_NOT_HAVE_LOTTERY_TICKET = 3;
	public const int LOTTERY_MSG_SELECT_PLAY_LOTTERY = 4;
	public const int LOTTERY_MSG_SELECT_LOOK_PRIZE = 5;
	public const int LOTTERY_MSG_NOT_HAVE_TRADE_TICKET = 6;
	public const int LOTTERY_MSG_SELECT_TRADE_TIKET = 7;
	public const int LOTTERY_MSG_LISTEN_HELP = 8;
	public const int LOTTERY_MSG_DO_YOU_PLAY_LOTTERY = 9;
	public const int LOTTERY_MSG_DO_YOU_PLAY_GOLD_LOTTERY = 10;
	
	/// <summary>
	/// The sequence carries on from 10, so the silver lottery prompt is 11.
	/// </summary>
	public const int LOTTERY_MSG_DO_YOU_PLAY_SILVER_LOTTERY = 11;
	public const int LOTTERY_MSG_DO_YOU_PLAY_BRONZE_LOTTERY = 12;
	public const int LOTTERY_MSG_DO_YOU_PLAY_LIMITED_LOTTERY = 13;
	public const int LOTTERY_MSG_DO_YOU_PLAY_EGG_LOTTERY = 14;
	public const int LOTTERY_MSG_DO_YOU_PLAY_TEAM_LOTTERY = 15;
	public const int LOTTERY_MSG_PLAY_LOTTERY = 16;
	
	/// <summary>
	/// The result messages take 17 to 22, continuing straight on from the play prompts.
	/// </summary>
	public const int LOTTERY_MSG_LOTTERY_RESULT_DELUX = 17;
	public const int LOTTERY_MSG_LOTTERY_RESULT_12 = 18;
	public const int LOTTERY_MSG_LOTTERY_RESULT_345 = 19;
	public const int LOTTERY_MSG_LOTTERY_RESULT_6 = 20;
	public const int LOTTERY_MSG_LOTTERY_RESULT_ALL = 21;
	public const int LOTTERY_MSG_LOTTERY_RESULT_SELL = 22;
	
	/// <summary>
	/// The time-over, replay, prize-view and ticket-trade messages take 23 to 34.
	/// </summary>
	public const int LOTTERY_MSG_LOTTERY_TIMEOVER = 23;
	public const int LOTTERY_MSG_DO_YOU_REPLAY_LOTTERY = 24;
	public const int LOTTERY_MSG_LOOK_PRIZE = 25;
	public const int LOTTERY_MSG_LOOK_GOLD_PRIZE = 26;
	public const int LOTTERY_MSG_LOOK_SILVER_PRIZE = 27;
	public const int LOTTERY_MSG_LOOK_BRONZE_PRIZE = 28;
	public const int LOTTERY_MSG_LOOK_LIMITED_PRIZE = 29;
	public const int LOTTERY_MSG_LOOK_EGG_PRIZE = 30;
	public const int LOTTERY_MSG_FAIL_TRADE_TICKET = 31;
	public const int LOTTERY_MSG_ASK_TRADE_TICKET = 32;
	public const int LOTTERY_MSG_TRADE_TICKET = 33;
	public const int LOTTERY_MSG_TRADE_FULL_TICKET = 34;
	
	/// <summary>
	/// The prize-view labels take 35 and 36 in the same sequence.
	/// </summary>
	public const int LOTTERY_LOOK_PRIZE_TITLE = 35;
	public const int LOTTERY_LOOK_PRIZE_TICKET_NUM = 36;

	/// <summary>
	/// The warning and number-selection texts take 37 to 42.
	/// </summary>
	public const int LOTTERY_WARNING = 37;
	public const int LOTTERY_SELECT_NUM_MESSAGE = 38;
	public const int LOTTERY_SELECT_NUM = 39;
	public const int LOTTERY_SELECT_TEXT = 40;
	public const int LOTTERY_SELECT_COUNT_TAG = 41;
	public const int LOTTERY_SELECT_NUM_TAG = 42;
	
	/// <summary>
	/// The plural play prompt takes 43, after the selection texts rather than next to the singular
	/// prompt at 9.
	/// </summary>
	public const int LOTTERY_MSG_DO_YOU_PLAY_LOTTERYS = 43;
	
	/// <summary>
	/// The result-screen sell and close texts take 44 to 52.
	/// </summary>
	public const int LOTTERY_RESULT_SELL_FAIL = 44;
	public const int LOTTERY_RESULT_SELL_YN = 45;
	public const int LOTTERY_RESULT_SELL_END = 46;
	public const int LOTTERY_RESULT_SELL_BUTTON = 47;
	public const int LOTTERY_RESULT_CLOSE_BUTTON = 48;
	public const int LOTTERY_RESULT_WARNING = 49;
	public const int LOTTERY_RESULT_TITLE = 50;
	public const int LOTTERY_SELL_PRICE = 51;
	public const int LOTTERY_SELL_ALL_PRICE = 52;
	
	/// <summary>
	/// The lottery keywords close the sequence at 53 to 55, so the next free id is 56.
	/// </summary>
	public const int LOTTERY_KEYWORD_GOLD_LOTTERY = 53;
	public const int LOTTERY_KEYWORD_EGG_LOTTERY = 54;
	public const int LOTTERY_KEYWORD_TEAM_LOTTERY = 55;
	
	/// <summary>
	/// The port title id is 0 and sits apart from the CAMP_PORT ids below.
	/// </summary>
	public const int PORT_TITLE = 0;

	/// <summary>
	/// Port message ids run 0 to 7 here and continue to 8 after the blank line.
	/// </summary>
	public const int CAMP_PORT_WELCOME = 0;
	public const int CAMP_PORT_SELECT = 1;
	public const int CAMP_PORT_YN = 2;
	public const int CAMP_PORT_OK_EXIT = 3;
	public const int CAMP_PORT_CANCEL_EXIT = 4;
	public const int CAMP_PORT_MENU = 5;
	public const int CAMP_PORT_TO = 6;
	public const int CAMP_PORT_TIME_OVER = 7;
	
	/// <summary>
	/// This entry continues the port sequence after CAMP_PORT_TIME_OVER, at 7.
	/// </summary>
	public const int CAMP_PORT_WAIT_FOR_DEPARTURE = 8;
}
