/*
 * Declares the interfaces that UI panels, battle rules, scroll lists and other game objects
 * implement, plus one concrete class, BattleParadeRule, which implements IBattleParadeRule. That
 * class loads a movie clip from a SWF and attaches it to the given parent. It fills the clip's
 * title and text from an IParadeRule and shows it only when the rule asks for display. Its other
 * methods play the "in", "out" and "down" labels or toggle visibility, all through the shared _mc
 * field. Once release detaches the clip and clears _mc and _rule, those methods skip the clip.
 */
using System;
using System.Collections;
using System.Collections.Generic;

#region IBattleParadeRule
/// <summary>
/// Internal, while its implementer here is public; BattleParadeRule's m_bDown getter sits outside
/// it, so code holding just this interface cannot read the folded state.
/// </summary>
internal interface IBattleParadeRule
{
	void release();
	void startIn();
	void startOut();
	void down();
	void show(bool bShow);
	void setEnable( bool bEnable );
	void setEventMode( bool bEventEnable );
}
#endregion

public interface IBlackList
{
	void release();
	void control();
	void open();
}

public interface IDepthObject
{
	pumpkin.display.MovieClip getMc();

	float getDepth();
}

public interface IFestivalBannerParts
{
	void control();
	void release();
	void start();
	void setup();

	void notify( FestivalBannerInfo bannerInfo );

	bool m_bStay{ get; }
}

public interface IItemUsable
{
	int getHpMax();
	int getMpMax();
	bool bCanUseItem( int itemCategory, int itemId );

	void useItemHealHp( int healVal,
						int numUse,
						pumpkin.display.DisplayObjectContainer effParent,
						EffectManager effMng );

	void useItemHealMp( int healVal,
						int numUse,
						pumpkin.display.DisplayObjectContainer effParent,
						EffectManager effMng );

	void useItemCure( ArrayList aCondId,
					  int healVal,
					  int numUse,
					  pumpkin.display.DisplayObjectContainer effParent,
					  EffectManager effMng );

	void useItemTensionUp( int tension,
						   int numUse,
						   pumpkin.display.DisplayObjectContainer effParent,
						   EffectManager effMng );
	
	void useItemRevival( int healVal,
						 int numUse,
						 pumpkin.display.DisplayObjectContainer effParent,
						 EffectManager effMng );
}

public interface IMonsterHp
{
	bool getAlive();
	int getHpNow();
	int getHpMax();
	int getMpNow();
	int getMpMax();
}

public interface IMonsterMp
{
	bool getAlive();
	int getMpNow();
	int getMpMax();
}

public interface IMonsterSynthesizeAutoSelectExtractor
{
	/// <summary>
	/// Input and output share one sequence type, so extractors can be chained by feeding one result
	/// into the next.
	/// </summary>
	IEnumerable<ProfileMonster> extractor( IEnumerable<ProfileMonster> enumerable );
}



#region IMultiLobbyRoomMonsterDetailView
public interface IMultiLobbyRoomMonsterDetailView
{
	void release();

	void update( IMultiLobbyRoomMonsterDetailViewInfo info );

	bool hitTestPoint( float x, float y );
}
#endregion

#region IMultiLobbyRoomMonsterDetailViewInfo
public interface IMultiLobbyRoomMonsterDetailViewInfo
{
	/// <summary>
	/// A separate lowercase method, not an override of object.Equals, so default comparers and
	/// collections will not call it.
	/// </summary>
	bool equals( IMultiLobbyRoomMonsterDetailViewInfo target );
}
#endregion

#region IMultiShop
public interface IMultiShop
{
	void release();
	void control();
	void open();
}

public interface IMultiShopObservable<T>
{
	void notify( T t );
}
#endregion



#region INewsWindow
public interface INewsWindow
{
	List<NewsInfo> m_aNewsInfo { get; }
	bool m_bCap{ get; }
	void control();
	void open();
	void startOut();
	void release();
	void addNews( NewsInfo newsInfo );
}
#endregion


#region IParadeRule
public interface IParadeRule
{
	int calcPhysicalDamage( int damage );

	bool canUseSkill( AbilityParam ap );

	int calcSkillDamage( AbilityParam ap, int damage );

	bool checkSuccess( AbilityParam ap );

	bool canUseHerb( ItemSpec item );

	float calcHerbHeal( ItemSpec item, float herb );

	bool m_bCanCritical { get; }

	bool m_bCanTrait  { get; }

	string m_dispTitle { get; }

	string m_dispText  { get; }

	string m_dispTextLabel {get; } 

	string m_iconFilePath { get; }

	bool m_bDispEffect { get; }

	/// <summary>
	/// Holds further IParadeRule objects, so one rule can carry nested rules of the same type.
	/// </summary>
	List<IParadeRule> m_effects { get; }

	Action m_eventHandler { set; get; }
}
#endregion

#region IPickupObject
// ドラッグ&ドロップで操作するオブジェクト用インターフェース。
// e.g. 装備一覧で装備をドラッグしてメーターに対して操作できる
public interface IPickupObject
{
	AsPoint m_catchGlobalPos { get; }
}
#endregion

#region IRankupSetting
public interface IRankupSetting
{
	pumpkin.display.DisplayObjectContainer m_parent { get; }
	ProfileMonster m_target { get; }
	int m_fromRank { get; }
	int m_toRank { get; }
	List<RankupItemInfo> m_aUseItem { get; }
}
#endregion


public interface ISkillSynthesizeDirect
{
	void release();
	void control();
	void enable( bool bEnable );

	void start();
	void skip();

	void setIcon( SynthesizeIcon baseIcon, SynthesizeIcon addIcon, List<SynthesizeIcon> list );
}

#region IReleaseble
public interface IReleasable
{
    /// <summary>
    /// Capital-R Release is a different member from the lowercase release on the other interfaces;
    /// a type implementing both needs two methods.
    /// </summary>
    void Release();
}
#endregion

#region IReviseDamage
public interface IReviseDamage
{
	void reset();

	DamageInfo reviseDamage( DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info );
}
#endregion



#region IScrollObject
// 横方向にスクロールするオブジェクト用インターフェース。
// スクロールに途中で参加したオブジェクトを追跡するのに使う
public interface IScrollObject
{
	bool m_bScrollFollow { get; }

	void addScrollPos( AsPoint pos );
}
#endregion

#region ISideScrollItem
public interface ISideScrollItem
{
    string m_id { get; }

    string m_buttonImageFileName{ get; }

    // スクロール制御
    float x { get;set;}
    float m_globalX { get; }
    float m_left { get; }
    float m_right { get; }
    bool m_bCloned { get; set; }
    bool m_bNew { get; }
    void setParant(pumpkin.display.DisplayObjectContainer parent);
    void visible(bool bVisible);
    void control();
    void focus();

    // フォーカス制御
    void unFocus();
}
#endregion

#region ISideScrollLogic
public interface ISideScrollLogic
{
    void start(float startPoint);
    SideScrollTransitionTransitionData update();
}
#endregion


#region ISideScrollSetting
// 横スクロールリストの横幅の単位情報を受け渡すインターフェース
public interface ISideScrollSetting
{
	float m_maskLeft {get;}
	float m_maskRight {get;}
	float m_itemWidth {get;}
	float m_globalCenter {get;}
	float m_globalBaseLeft {get;}
	float m_globalBaseRight {get;}
	pumpkin.display.DisplayObjectContainer m_parent{get;}
}
#endregion

#region ISkillSynthesizeObservable
public interface ISkillSynthesizeObservable< T >
{
	void notify( T t );
}
#endregion

#region ISkillSynthesizePerformance
public interface ISkillSynthesizePerformance
{
	event Action m_performEnded;

	void start();
	void release();
	void control();
}
#endregion

#region ISkillSynthesizeUI
public interface ISkillSynthesizeUI
{
	void release();
	void control();
	void open();
	void enable( bool bEnable );
	void close();
}
#endregion

#region ISlayerMonster
public interface ISlayerMonster
{
	DamageInfo calcSlayerDamage( DamageInfo damageInfo, BattleMonster attack, BattleMonster defense );

	Dictionary< int, string > m_dispMonsIdPerDic { get; }
}
#endregion

#region ITeamWindowComponent
public interface ITeamWindowComponent
{
	bool m_bClosed { get; }
	void control();
	void release();
	void close();
	void enable( bool bEnable );
}
#endregion

#region BattleParadeRule
/// <summary>
/// The panel of the quest's parade rule (the restriction the battle runs under): its title, text
/// and icon, shown in the pause-menu layer. It slides in when the battle starts, folds down when
/// the fight begins, and hides while the UI is hidden.
/// </summary>
public class BattleParadeRule : IBattleParadeRule
{
	/// <summary>
	/// Passed with the symbol name "ParadeRuleMc" to ResourceManager when the panel is built.
	/// </summary>
	public const string SWF_PATH = "UserInterface/UI_ParadeRule.swf";

	/// <summary>
	/// Set in the constructor and cleared by release; every method after the constructor checks it
	/// for null before touching the clip.
	/// </summary>
	protected pumpkin.display.MovieClip _mc;
	protected IParadeRule _rule;
	protected bool _bEnable = true;
	protected bool _bEventMode;
	/// <summary>
	/// True from down() until the next startIn(); read through m_bDown.
	/// </summary>
	protected bool _bDown;

	/// <summary>
	/// parent is dereferenced without a check, so it must be non-null; rule may be null, in which
	/// case the texts stay as loaded and the panel is hidden.
	/// </summary>
	public BattleParadeRule(pumpkin.display.DisplayObjectContainer parent, BattleParam battleParam, IParadeRule rule)
	{
		_rule = rule;
		_mc = ResourceManager.getInstance().createResource("ParadeRuleMc", SWF_PATH);
		parent.addChild(_mc);
		// Both children are looked up with the nullable getter, so a clip lacking titleMc or
		// textMc just skips that text.
		pumpkin.display.DisplayObject titleMc = _mc.getChildByNameNullable("titleMc");
		if (titleMc != null && rule != null) TextControl.setText(titleMc, rule.m_dispTitle);
		pumpkin.display.DisplayObject textMc = _mc.getChildByNameNullable("textMc");
		if (textMc != null && rule != null) TextControl.setText(textMc, rule.m_dispText);
		// Visible only if a rule exists and its m_bDispEffect is true: a rule with a title and
		// text but m_bDispEffect false still leaves the panel hidden.
		_mc.visible = rule != null && rule.m_bDispEffect;
	}

	public bool m_bDown { get { return _bDown; } }

	public void release()
	{
		// Detaches only when the clip still has a parent; a second release finds _mc null and does
		// nothing beyond clearing the fields again.
		if (_mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
		_mc = null;
		_rule = null;
	}

	/// <summary>
	/// _bDown is cleared even when _mc is null, so m_bDown resets after release too.
	/// </summary>
	public void startIn() { if (_mc != null) ZnUtils.playLabel(_mc, "in"); _bDown = false; }
	/// <summary>
	/// Leaves _bDown as it was, unlike startIn.
	/// </summary>
	public void startOut() { if (_mc != null) ZnUtils.playLabel(_mc, "out"); }

	// 戦闘開始で畳む
	public void down()
	{
		// The flag is set before the null check, so m_bDown turns true even with no clip left.
		_bDown = true;
		if (_mc != null) ZnUtils.playLabel(_mc, "down");
	}

	public void show(bool bShow)
	{
		// Repeats the constructor's condition, so show(true) restores exactly the constructor's
		// visibility and never reveals a panel whose rule lacks m_bDispEffect; after release it
		// does nothing.
		if (_mc != null) _mc.visible = bShow && _rule != null && _rule.m_bDispEffect;
	}

	public void setEnable(bool bEnable) { _bEnable = bEnable; }
	public void setEventMode(bool bEventEnable) { _bEventMode = bEventEnable; }
}
#endregion
