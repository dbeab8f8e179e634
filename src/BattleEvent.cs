/*
 * Defines the events raised during battle through the pumpkin CEvent system, each with up to two
 * untyped payloads. Its type identifiers cover direction pauses, fades, effect start and end,
 * monster death, damage, revival and summons, skill hits, and background colour. A sender picks
 * one identifier and fills param, adding paramSub where a second value is needed. Listeners match
 * the string and cast the payloads themselves.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;

public class BattleEvent : CEvent
{
	public const string BATEVENT_DIRECT_PAUSE				= "BATEVENT_DIRECT_PAUSE";			// 演出一時停止
	public const string BATEVENT_DIRECT_END					= "BATEVENT_DIRECT_END";			// 演出終了
	public const string BATEVENT_DIRECT_COLOR_TRANS			= "BATEVENT_DIRECT_COLOR_TRANS";	// 色変更
	
	public const string BATEVENT_EFFECT_FADE_START			= "BATEVENT_EFFECT_FADE_START";		// フェード開始
	public const string BATEVENT_EFFECT_FADE_IN_END			= "BATEVENT_EFFECT_FADE_IN_END";	// フェードイン終了
	public const string BATEVENT_EFFECT_FADE_IN		        = "BATEVENT_EFFECT_FADE_IN";		// フェードインマーカー
	public const string BATEVENT_EFFECT_FADE_END			= "BATEVENT_EFFECT_FADE_END";		// フェード終了
	public const string BATEVENT_EFFECT_FADE_CANCEL         = "BATEVENT_EFFECT_FADE_CANCEL";    // フェードキャンセル
    public const string BATEVENT_EFFECT_ACTION_START        = "BATEVENT_EFFECT_ACTION_START";   // エフェクト開始
    public const string BATEVENT_EFFECT_ACTION_END          = "BATEVENT_EFFECT_ACTION_END";     // エフェクト終了

    public const string BATEVENT_CARRIAGE_DAMAGE			= "BATEVENT_CARRIAGE_DAMAGE";		// タイムアップ全滅

	public const string BATEVENT_ITEM_GET					= "BATEVENT_ITEM_GET";				// アイテム入手
	public const string BATEVENT_MONSTER_ITEM_DROP			= "BATEVENT_MONSTER_ITEM_DROP";		// モンスターアイテムドロップ
	public const string BATEVENT_MONSTER_DEAD	        	= "BATEVENT_MONSTER_DEAD";			// モンスター死亡
	public const string BATEVENT_MONSTER_CRITICAL		   	= "BATEVENT_MONSTER_CRITICAL";		// モンスター死亡クリティカル
	public const string BATEVENT_MONSTER_CRITICAL_DEAD     	= "BATEVENT_MONSTER_CRITICAL_DEAD";	// モンスタークリティカル死亡
    public const string BATEVENT_MONSTER_LANDING_END        = "BATEVENT_MONSTER_LANDING_END";	// モンスタが着地を終了したメッセージ
    /// <summary>
    /// The dispatched string is BATEVENT_HOMETE, which differs from the constant's name, so
    /// listeners should compare against the constant rather than a literal built from its name.
    /// </summary>
    public const string BATEVENT_MONSTER_HOMETE				= "BATEVENT_HOMETE";				// 褒められたモンスター	
    public const string BATEVENT_CALL_MONSTER				= "BATEVENT_CALL_MONSTER";			// 呼出しモンスター
    public const string BATEVENT_SPLIT_MONSTER				= "BATEVENT_SPLIT_MONSTER";			// 分身モンスター
    public const string BATEVENT_RETURN_EXCLUDE				= "BATEVENT_RETURN_EXCLUDE";		// 控えモンスターがフィールドから出ていった
    

    public const string BATEVENT_MONSTER_DAMAGE            = "BATEVENT_MONSTER_DAMAGE";        // モンスターダメージされた
    /// <summary>
    /// The dispatched string is BATEVENT_MONSTER_REVIVAL, not the constant's own name.
    /// </summary>
    public const string BATEVENT_MONSTER_REVIVE				= "BATEVENT_MONSTER_REVIVAL";       // モンスター蘇生
    public const string BATEVENT_APPEAR_TREASURE_MONSTER	= "BATEVENT_APPEAR_TREASURE_MONSTER";// 宝箱モンスターが現れた

    public const string BATEVENT_SKILL_PRE_HIT				= "BATEVENT_SKILL_PRE_HIT";			// スキル予備ヒット
	public const string BATEVENT_SKILL_PRE_HIT_CANCEL		= "BATEVENT_SKILL_PRE_HIT_CANCEL";	// スキル予備ヒットキャンセル
	public const string BATEVENT_SKILL_HIT_END				= "BATEVENT_SKILL_HIT_END";			// スキルヒット終了

	public const string BATEVENT_SET_BACK_COLOR				= "BATEVENT_SET_BACK_COLOR";		// バトル演出に関係なく設定された背景色

	public const string BATEVENT_INSTANT_PAUSE				= "BATEVENT_INSTANT_PAUSE";			// 即時イベント停止


	/// <summary>
	/// Main payload; both payload fields are fixed at construction and exposed read-only, so an
	/// event's data cannot change while it is being dispatched.
	/// </summary>
	private object _param;
	private object _paramSub;

	/// <summary>
	/// Both payloads default to null, so an event can be raised with only its type or with a single
	/// value.
	/// </summary>
	public BattleEvent(string type, object param = null, object paramSub = null ) : base(type)
	{
		_param    = param;
		_paramSub = paramSub;
	}

	public object param
	{
		get { return _param; }
	}

	public object paramSub
	{
		get { return _paramSub; }
	}
}
