/*
 * Defines an application-level event that travels through the pumpkin CEvent system. It carries
 * string type identifiers for window opening and closing, dragging, messages, option and shop
 * windows, item use, monster list and strategy changes, and gold and capacity updates, plus an
 * optional untyped payload. A sender builds an AppEvent from one identifier and a payload.
 * Listeners match the string and cast param to whatever type the sender supplied.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class AppEvent : CEvent
{
	public const string WND_START_OPEN			= "APPEVENT_WND_START_OPEN";
	public const string WND_END_OPEN			= "APPEVENT_WND_END_OPEN";
	public const string WND_START_CLOSE			= "APPEVENT_WND_START_CLOSE";
	public const string WND_END_CLOSE			= "APPEVENT_WND_END_CLOSE";
	public const string END_ANIM				= "APPEVENT_END_ANIM";
	public const string DRAG_START				= "APPEVENT_DRAG_START";
	public const string DRAG_END				= "APPEVENT_DRAG_END";
	public const string DRAG_MOVE				= "APPEVENT_DRAG_MOVE";

	public const string MESSAGE					= "APPEVENT_MESSAGE";
	public const string OPTION_WND_START_OPEN	= "APPEVENT_OPTION_WND_START_OPEN";
	public const string OPTION_WND_END_CLOSE	= "APPEVENT_OPTION_WND_END_CLOSE";
	public const string BATTLE_OPTION_WND_START_OPEN = "APPEVENT_BATTLE_OPTION_WND_START_OPEN";
	public const string BATTLE_OPTION_WND_END_CLOSE  = "APPEVENT_BATTLE_OPTION_WND_END_CLOSE";
	public const string DQTWITTER_WND_START_OPEN = "APPEVENT_DQTWITTER_WND_START_OPEN";
	public const string DQTWITTER_WND_END_CLOSE  = "APPEVENT_DQTWITTER_WND_END_CLOSE";
	public const string DECIDE_USE_ITEM          = "APPEVENT_DECIDE_USE_ITEM";
	public const string CHANGE_NUM_USE_ITEM      = "APPEVENT_CHANGE_NUM_USE_ITEM";
	public const string CHANGE_SELECT_PROF_MONS  = "APPEVENT_CHANGE_SELECT_PROF_MONS";
	public const string CHANGE_MONS_STRATEGY     = "APPEVENT_CHANGE_MONS_STRATEGY";
	public const string CHANGE_MONS_SKILL_PERMIT = "APPEVENT_CHANGE_MONS_SKILL_PERMIT";
	public const string DECIDE_SKILL_GORUP       = "APPEVENT_DECIDE_SKILL_GORUP";
	public const string DECIDE_RANKUP            = "APPEVENT_DECIDE_RANKUP";
	public const string MONS_LIST_OPEN_MENU      = "APPEVENT_MONS_LIST_OPEN_MENU";
	public const string MONS_LIST_CLOSE_MENU     = "APPEVENT_MONS_LIST_CLOSE_MENU";
	public const string MONS_LIST_CHANGE_SORT    = "APPEVENT_MONS_LIST_CHANGE_SORT";
	public const string CHANGE_GOLD              = "APPEVENT_CHANGE_GOLD";

	/// <summary>
	/// Listeners match on the string value, and for these two constants that value lacks the
	/// AREAMAP part of the constant's name; every value in this class is distinct, so no two
	/// constants collide.
	/// </summary>
	public const string AREAMAP_OPEN_GOLD = "APPEVENT_OPEN_GOLD";
	public const string AREAMAP_CLOSE_GOLD = "APPEVENT_CLOSE_GOLD";

	public const string SHOP_OPEN		= "APPEVENT_SHOP_OPEN";
	public const string SHOP_CLOSE		= "APPEVENT_SHOP_CLOSE";

	public const string EXTEND_EQUIP_MAX	= "APPEVENT_EXTEND_EQUIP_MAX";
	public const string EXTEND_FARM_MAX		= "APPEVENT_EXTEND_FARM_MAX";
	public const string RECOVER_STAMINA		= "APPEVENT_RECOVER_STAMINA";
	public const string EXPEDITION_COUPON	= "APPEVENT_EXPEDITION_COUPON";

	public const string GEMSHOP_CLOSE = "APPEVENT_GEMSHOP_CLOSE";

	/// <summary>
	/// Payload set only by the constructor; its runtime type depends on the event and is not
	/// checked here.
	/// </summary>
	private object _param;

	/// <summary>
	/// The type goes to CEvent; param defaults to null, so events that carry no data can leave it
	/// out.
	/// </summary>
	public AppEvent(string type, object param = null ) : base(type)
	{
		_param = param;
	}

	public object param
	{
		get { return _param; }
	}
}
