/// <summary>
/// マルチ：ロビールーム モンスター詳細ViewComponent.
/// </summary>
using System;
using System.Collections.Generic;
using System.Linq;

using pumpkin;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.events.monoimpl;
using pumpkin.geom;

/// <summary>
/// Front for one swappable monster detail panel. The static *InfoNew methods build typed info
/// objects. update() releases the current panel, hides all four sections, and creates the panel
/// class whose equalsInfo matches the info's runtime type. It then passes the info to that panel.
/// hitTestPoint goes to the current panel, and only the trait panel can report a hit.
/// </summary>
public sealed class MultiLobbyRoomMonsterDetailView : IMultiLobbyRoomMonsterDetailView
{
	private MovieClip		_infoMc;
	/// <summary>
	/// The current panel; it is null until the first update().
	/// </summary>
	private IMultiLobbyRoomMonsterDetailView	_view;

	public MultiLobbyRoomMonsterDetailView(MovieClip infoMc)
	{
		_infoMc = infoMc;
	}

	/// <summary>
	/// Each factory hides a nested ViewInfo type, so callers can make infos but only the matching
	/// panel class can read their fields.
	/// </summary>
	public static IMultiLobbyRoomMonsterDetailViewInfo blankInfoNew()
	{
		return MultiLobbyRoomMonsterDetailViewBlank.infoNew();
	}

	public static IMultiLobbyRoomMonsterDetailViewInfo visualInfoNew(
		string	name,
		int		level,
		int		rank,
		int		sex
	){
		return MultiLobbyRoomMonsterDetailViewVisual.infoNew(name, level, rank, sex);
	}

	public static IMultiLobbyRoomMonsterDetailViewInfo statusInfoNew(
		int		hp,
		int		mp,
		int		atk,
		int		def,
		int		inte,
		int		agl,
		float	ddg,
		float	crt,
		int		luk
	){
		return MultiLobbyRoomMonsterDetailViewStatus.infoNew(hp, mp, atk, def, inte, agl, ddg, crt, luk);
	}

	public static IMultiLobbyRoomMonsterDetailViewInfo skillInfoNew(
		int								level,
		List<ProfileMonsterSkill>		skillList
	){
		return MultiLobbyRoomMonsterDetailViewSkill.infoNew(level, skillList);
	}

	public static IMultiLobbyRoomMonsterDetailViewInfo traitInfoNew(
		List<int>					traitIdList,
		DisplayObjectContainer	parent
	){
		return MultiLobbyRoomMonsterDetailViewTrait.infoNew(traitIdList, parent);
	}

	public void release()
	{
		if (_view != null){ _view.release(); }
		this._infoMc = null;
	}

	/// <summary>
	/// The info must be one of the five ViewInfo types, because the dispatch chain below has no
	/// fallback branch.
	/// </summary>
	public void update(IMultiLobbyRoomMonsterDetailViewInfo info)
	{
		if (_view != null){ _view.release(); }

		// All four sections are hidden before dispatch, and each panel turns on only its own
		// section; the blank panel turns on none, so blank info leaves all four hidden.
		_infoMc.getChildByTree("monsterMc").visible = false;
		_infoMc.getChildByTree("monsStatusMc").visible = false;
		_infoMc.getChildByTree("monsTraitMc").visible = false;
		_infoMc.getChildByTree("monsSkillMc").visible = false;

		if(MultiLobbyRoomMonsterDetailViewBlank.equalsInfo(info)){
			this._view	= new MultiLobbyRoomMonsterDetailViewBlank();
		}
		else if(MultiLobbyRoomMonsterDetailViewVisual.equalsInfo(info)){
			this._view	= new MultiLobbyRoomMonsterDetailViewVisual(_infoMc);
		}
		else if(MultiLobbyRoomMonsterDetailViewStatus.equalsInfo(info)){
			this._view	= new MultiLobbyRoomMonsterDetailViewStatus(_infoMc);
		}
		else if(MultiLobbyRoomMonsterDetailViewSkill.equalsInfo(info)){
			this._view	= new MultiLobbyRoomMonsterDetailViewSkill(_infoMc);
		}
		else if(MultiLobbyRoomMonsterDetailViewTrait.equalsInfo(info)){
			this._view	= new MultiLobbyRoomMonsterDetailViewTrait(_infoMc);
		}
		this._view.update(info);
	}
	
	public bool hitTestPoint(float x, float y)
	{
		if (_view != null) { return _view.hitTestPoint(x, y); }
		return false;
	}

	private bool equalInfo(
		IMultiLobbyRoomMonsterDetailViewInfo info
	){
		return false;
	}
}

/// <summary>
/// マルチ：モンスター詳細View：空.
/// </summary>
internal sealed class MultiLobbyRoomMonsterDetailViewBlank : IMultiLobbyRoomMonsterDetailView
{
	/// <summary>
	/// Holds no data; its type alone selects the blank panel.
	/// </summary>
	private class ViewInfo : IMultiLobbyRoomMonsterDetailViewInfo
	{
		public ViewInfo()
		{}

		public bool equals(IMultiLobbyRoomMonsterDetailViewInfo target)
		{
			return target is MultiLobbyRoomMonsterDetailViewBlank.ViewInfo;
		}
	}

	public MultiLobbyRoomMonsterDetailViewBlank()
	{}

	internal static IMultiLobbyRoomMonsterDetailViewInfo infoNew()
	{
		return new MultiLobbyRoomMonsterDetailViewBlank.ViewInfo();
	}

	internal static bool equalsInfo(IMultiLobbyRoomMonsterDetailViewInfo info)
	{
		return info is MultiLobbyRoomMonsterDetailViewBlank.ViewInfo;
	}

	public void release(){}

	public void update(IMultiLobbyRoomMonsterDetailViewInfo info){}

	public bool hitTestPoint(float x, float y)
	{
		return false;
	}
}

/// <summary>
/// マルチ：モンスター詳細View：構成.
/// </summary>
internal sealed class MultiLobbyRoomMonsterDetailViewVisual : IMultiLobbyRoomMonsterDetailView
{
	/// <summary>
	/// Holds the values shown in the monsterMc section.
	/// </summary>
	private class ViewInfo : IMultiLobbyRoomMonsterDetailViewInfo
	{
		public readonly string	m_name;
		public readonly int		m_level;
		public readonly int		m_rank;
		public readonly int		m_sex;

		public ViewInfo(
			string	name,
			int		level,
			int		rank,
			int		sex
		){
			this.m_name		= name;
			this.m_level	= level;
			this.m_rank		= rank;
			this.m_sex		= sex;
		}

		/// <summary>
		/// Compares only the type, so two Visual infos with different names or levels count as
		/// equal.
		/// </summary>
		public bool equals(IMultiLobbyRoomMonsterDetailViewInfo target)
		{
			return target is MultiLobbyRoomMonsterDetailViewVisual.ViewInfo;
		}
	}

	private MovieClip		_infoMc;

	public MultiLobbyRoomMonsterDetailViewVisual(MovieClip infoMc)
	{
		_infoMc	= infoMc;
	}

	internal static IMultiLobbyRoomMonsterDetailViewInfo infoNew(
		string	name,
		int		level,
		int		rank,
		int		sex
	){
		return new MultiLobbyRoomMonsterDetailViewVisual.ViewInfo(name, level, rank, sex);
	}

	internal static bool equalsInfo(IMultiLobbyRoomMonsterDetailViewInfo info)
	{
		return info is MultiLobbyRoomMonsterDetailViewVisual.ViewInfo;
	}

	public void release()
	{
		this._infoMc = null;
	}

	public void update(IMultiLobbyRoomMonsterDetailViewInfo info)
	{
		// The front calls this only after equalsInfo matched, so this cast gives a non-null result
		// when called that way.
		MultiLobbyRoomMonsterDetailViewVisual.ViewInfo	viewInfo	= info as MultiLobbyRoomMonsterDetailViewVisual.ViewInfo;

		_infoMc.getChildByTree("monsterMc").visible = true;
		TextControl.setText(_infoMc.getChildByTree("monsterMc.monsterNameMc.textDt"), viewInfo.m_name);
		TextControl.setText(_infoMc.getChildByTree("monsterMc.lvNumMc.textDt"), viewInfo.m_level.ToString());
		// Rank and sex integers are mapped to frame labels by MonsterCommon, and the clip stops on
		// that label.
		ZnUtils.StopLabel(_infoMc.getChildByTree("monsterMc.rankMc"), MonsterCommon.getRankLabel(viewInfo.m_rank));
		ZnUtils.StopLabel(_infoMc.getChildByTree("monsterMc.sexMc"), MonsterCommon.getSexLabel(viewInfo.m_sex));
	}

	public bool hitTestPoint(float x, float y)
	{
		return false;
	}
}

/// <summary>
/// マルチ：モンスター詳細View：能力値.
/// </summary>
internal sealed class MultiLobbyRoomMonsterDetailViewStatus : IMultiLobbyRoomMonsterDetailView
{
	private class ViewInfo : IMultiLobbyRoomMonsterDetailViewInfo
	{
		public readonly int		m_hp;
		public readonly int		m_mp;
		public readonly int		m_atk;
		public readonly int		m_def;
		public readonly int		m_int;
		public readonly int		m_agl;
		public readonly float	m_ddg;
		public readonly float	m_crt;
		public readonly int		m_luk;

		public ViewInfo(
			int		hp,
			int		mp,
			int		atk,
			int		def,
			int		inte,
			int		agl,
			float	ddg,
			float	crt,
			int		luk
		){
			this.m_hp	= hp;
			this.m_mp	= mp;
			this.m_atk	= atk;
			this.m_def	= def;
			this.m_int	= inte;
			this.m_agl	= agl;
			this.m_ddg	= ddg;
			this.m_crt	= crt;
			this.m_luk	= luk;
		}

		public bool equals(IMultiLobbyRoomMonsterDetailViewInfo target)
		{
			return target is MultiLobbyRoomMonsterDetailViewStatus.ViewInfo;
		}
	}

	private MovieClip		_infoMc;

	public MultiLobbyRoomMonsterDetailViewStatus(MovieClip infoMc)
	{
		_infoMc	= infoMc;
	}

	internal static IMultiLobbyRoomMonsterDetailViewInfo infoNew(
		int		hp,
		int		mp,
		int		atk,
		int		def,
		int		inte,
		int		agl,
		float	ddg,
		float	crt,
		int		luk
	){
		return new MultiLobbyRoomMonsterDetailViewStatus.ViewInfo(hp, mp, atk, def, inte, agl, ddg, crt, luk);
	}

	internal static bool equalsInfo(IMultiLobbyRoomMonsterDetailViewInfo info)
	{
		return info is MultiLobbyRoomMonsterDetailViewStatus.ViewInfo;
	}

	public void release()
	{
		this._infoMc = null;
	}

	public void update(IMultiLobbyRoomMonsterDetailViewInfo info)
	{
		MultiLobbyRoomMonsterDetailViewStatus.ViewInfo	viewInfo	= info as MultiLobbyRoomMonsterDetailViewStatus.ViewInfo;

		_infoMc.getChildByTree("monsStatusMc").visible = true;
		// messageIdList and statusList are parallel arrays: entry n pairs a label with a value and
		// goes to status{n+1}Mc, so they must keep the same order and length; e.g. n = 4 shows
		// message 42 with m_crt. The crit value comes before dodge even though the constructor
		// takes ddg first.
		int[]		messageIdList	= new int[]
		{
			37,	//こうげきりょく
			38,	//ぼうぎょりょく
			39,	//すばやさ
			40,	//かしこさ
			42, //かいしんりつ
			41,	//かいひりつ
			2460	// ラック
		};
		string[]	statusList	= new string[]
		{
			viewInfo.m_atk.ToString(),
			viewInfo.m_def.ToString(),
			viewInfo.m_agl.ToString(),
			viewInfo.m_int.ToString(),
			viewInfo.m_crt.ToString("F2"),
			viewInfo.m_ddg.ToString("F2"),
			viewInfo.m_luk.ToString(),
		};
		for(var n = 0; n < messageIdList.Length; ++n)
		{
			MovieClip	statusMc	= _infoMc.getChildByTree(String.Format("monsStatusMc.status{0}Mc", n + 1)) as MovieClip;
			// The label is right-padded with spaces to five characters and then gets a colon; e.g.
			// a three-character label becomes the label, two spaces and ":". The result then goes
			// through ZnUtils.str2zenkaku.
			TextControl.setText(statusMc.getChildByTree("textDt"), ZnUtils.str2zenkaku(MessageManager.getInstance().getMessage(messageIdList[n]).PadRight(5, ' ') + ":"));
			TextControl.setText(statusMc.getChildByTree("prevDt"), ZnUtils.str2zenkaku(statusList[n]));
		}

	}

	public bool hitTestPoint(float x, float y)
	{
		return false;
	}
}

/// <summary>
/// マルチ：モンスター詳細View：スキル.
/// </summary>
internal sealed class MultiLobbyRoomMonsterDetailViewSkill : IMultiLobbyRoomMonsterDetailView
{
	private class ViewInfo : IMultiLobbyRoomMonsterDetailViewInfo
	{
		public readonly int							m_level;
		public readonly List<ProfileMonsterSkill>	m_skillList;

		public ViewInfo(int level, List<ProfileMonsterSkill> skillList)
		{
			this.m_level		= level;
			this.m_skillList	= skillList;
		}

		/// <summary>
		/// Equal when the counts match and every skill id in this list appears in the target. Only
		/// this side is checked, so [1,2] equals [2,1], and [1,1] also equals [1,2].
		/// </summary>
		public bool equals(IMultiLobbyRoomMonsterDetailViewInfo target)
		{
			if (!(target is MultiLobbyRoomMonsterDetailViewSkill.ViewInfo))	{ return false; }

			MultiLobbyRoomMonsterDetailViewSkill.ViewInfo	info	= target as MultiLobbyRoomMonsterDetailViewSkill.ViewInfo;

			if(this.m_skillList.Count	!= info.m_skillList.Count)	{ return false; }

			bool			bEqual		= true;
			m_skillList.ForEach(a =>
				{
					if (info.m_skillList.FindIndex(b => b.m_skillId == a.m_skillId) == -1)	{ bEqual = false; }
				}
			);
			return			bEqual;
		}
	}

	private MovieClip	_infoMc;

	public MultiLobbyRoomMonsterDetailViewSkill(MovieClip infoMc)
	{
		_infoMc	= infoMc;
	}

	internal static IMultiLobbyRoomMonsterDetailViewInfo infoNew(
		int								level,
		List<ProfileMonsterSkill>	skillList
	){
		return new MultiLobbyRoomMonsterDetailViewSkill.ViewInfo(level, skillList);
	}

	internal static bool equalsInfo(IMultiLobbyRoomMonsterDetailViewInfo info)
	{
		return info is MultiLobbyRoomMonsterDetailViewSkill.ViewInfo;
	}

	public void release()
	{
		this._infoMc = null;
	}

	public void update(IMultiLobbyRoomMonsterDetailViewInfo info)
	{
		MultiLobbyRoomMonsterDetailViewSkill.ViewInfo	viewInfo	= info as MultiLobbyRoomMonsterDetailViewSkill.ViewInfo;

		_infoMc.getChildByTree("monsSkillMc").visible = true;
		// The loop stops at the first missing skill{slot+1}Mc, so the number of slots comes from
		// the clip tree rather than from the skill list.
		for(var slot = 0; ; ++slot)
		{
			MovieClip	skillMc	= _infoMc.getChildByTreeNullable(String.Format("monsSkillMc.skill{0}Mc", slot + 1)) as MovieClip;
			if (skillMc == null)	{ break; }

			Dictionary<string, string>	build	= _makeSkillBuildDic(slot + 1, viewInfo);
			TextControl.setText(skillMc.getChildByTree("skillNameMc.textDt"), build["textDt"]);
			TextControl.setText(skillMc.getChildByTree("skillNameMc.noTextDt"), build["noTextDt"]);
			// Both text fields are set even for a slot that is then hidden because no skill was
			// found for it.
			skillMc.visible = build.ContainsKey("skillSeatMc");
			if (skillMc.visible)	{ ZnUtils.StopLabel(skillMc.getChildByTree("skillSeatMc"), build["skillSeatMc"]); }
		}
	}
	
	public bool hitTestPoint(float x, float y)
	{
		return false;
	}

	private Dictionary<string, string>	_makeSkillBuildDic(
		int				slot,
		ViewInfo	viewInfo
	){
		Dictionary<string, string>		buildDic	= new Dictionary<string, string>();

		ProfileMonsterSkill	skill;
		// Slots 1 to 4 take the first skill with that m_slot whose m_roots is not 3. Any later
		// slot takes the first skill with m_roots 3 whatever its m_slot, and uses the skillEquip
		// label; e.g. slot 5 shows the roots-3 skill, and a slot 6 clip would show the same skill.
		if(slot <= 4)
		{
			skill	= viewInfo.m_skillList.FirstOrDefault(a => a.m_slot == slot && a.m_roots != 3);
			if(skill != null)	{ buildDic.Add("skillSeatMc", String.Format("skill{0}", slot)); }
		}
		else
		{
			skill	= viewInfo.m_skillList.FirstOrDefault(a => a.m_roots == 3);
			if(skill != null)	{ buildDic.Add("skillSeatMc", "skillEquip"); }
		}
		if (skill == null)
		{
			buildDic.Add("textDt", String.Empty);
			buildDic.Add("noTextDt", String.Empty);
			return buildDic;
		}

		// A placeholder skill leaves the name empty and shows message 64 in noTextDt instead.
		if (skill.m_bNothingSkill)
		{
			buildDic.Add("textDt", String.Empty);
			buildDic.Add("noTextDt", MessageManager.getInstance().getMessage(64));
		}
		else
		{
			// A skill above the monster's level is drawn with a grey color tag; e.g. a level 10
			// monster with a level 15 skill shows the name in 0x808080.
			if (viewInfo.m_level < skill.m_level)
			{
				buildDic.Add("textDt", TextControl.createColorTag(0x808080) + SkillManager.getInstance().getSkillParam(skill.m_skillId).m_name);
				buildDic.Add("noTextDt", string.Empty);
			}
			else
			{
				buildDic.Add("textDt", SkillManager.getInstance().getSkillParam(skill.m_skillId).m_name);
				buildDic.Add("noTextDt", string.Empty);
			}
		}
		return buildDic;
	}
}

/// <summary>
/// マルチ：モンスター詳細View：特性.
/// </summary>
internal sealed class MultiLobbyRoomMonsterDetailViewTrait : IMultiLobbyRoomMonsterDetailView
{
	/// <summary>
	/// Besides the trait ids, carries the container that the ability detail window is created in.
	/// </summary>
	private class ViewInfo : IMultiLobbyRoomMonsterDetailViewInfo
	{
		public readonly List<int>				m_traitIdlist;
		public readonly DisplayObjectContainer	m_parent;

		public ViewInfo(List<int> traitIdlist, DisplayObjectContainer parent)
		{
			this.m_traitIdlist	= traitIdlist;
			this.m_parent		= parent;
		}

		public bool equals(IMultiLobbyRoomMonsterDetailViewInfo target)
		{
			return target is MultiLobbyRoomMonsterDetailViewTrait.ViewInfo;
		}
	}

	private MovieClip							_infoMc;
	private MonsterAbilityDetailWindow			_abilityWindow;
	private List<int>							_traitIdList;
	private DisplayObjectContainer				_traitHelpParent;

	/// <summary>
	/// Mouse callbacks are registered with this object as the key, so release() must run to remove
	/// them; the front does this whenever it replaces the panel.
	/// </summary>
	public MultiLobbyRoomMonsterDetailViewTrait(MovieClip infoMc)
	{
		_infoMc	= infoMc;
		InputManager.getInstance().addMouseCallback(
			this, InputManager.EventType.TOUCH, this._cbMouseMove, null, this._cbMouseUp, this._cbMouseDown
		);
	}

	internal static IMultiLobbyRoomMonsterDetailViewInfo infoNew(
		List<int>				traitIdlist,
		DisplayObjectContainer	parent
	){
		return new MultiLobbyRoomMonsterDetailViewTrait.ViewInfo(traitIdlist, parent);
	}

	internal static bool equalsInfo(IMultiLobbyRoomMonsterDetailViewInfo info)
	{
		return info is MultiLobbyRoomMonsterDetailViewTrait.ViewInfo;
	}

	public void release()
	{
		if (this._abilityWindow != null)	{ this._abilityWindow.release(); }
		this._abilityWindow	= null;
		InputManager.getInstance().delMouseCallback(this);
		this._traitHelpParent	= null;
		this._infoMc			= null;
	}

	public void update(IMultiLobbyRoomMonsterDetailViewInfo info)
	{
		MultiLobbyRoomMonsterDetailViewTrait.ViewInfo	viewInfo	= info as MultiLobbyRoomMonsterDetailViewTrait.ViewInfo;
		this._traitHelpParent	= viewInfo.m_parent;

		_infoMc.getChildByTree("monsTraitMc").visible = true;
		this._traitIdList	= viewInfo.m_traitIdlist;
		for(var n = 0; ; ++n)
		{
			MovieClip	traitMc = _infoMc.getChildByTreeNullable(String.Format("monsTraitMc.trait{0}Mc", n + 1)) as MovieClip;
			if(traitMc == null)	{ break; }

			// Clip n is shown only when a trait exists for it; e.g. with two traits and four
			// clips, trait1 and trait2 are shown and trait3 and trait4 are hidden. Shown clips
			// therefore always start at trait1 and have no gaps.
			traitMc.visible = n < viewInfo.m_traitIdlist.Count;
			if(traitMc.visible)
			{
				TraitParam	trait	= SkillManager.getInstance().getTraitParam(viewInfo.m_traitIdlist[n]);
				TextControl.setText(traitMc.getChildByTree("textMc.textDt"), trait.m_name);
				traitMc.getChildByTree("detailsBtnMc").visible = true;
			}
		}
		// With no traits, trait1 shows message 65 with its details button hidden, so the hit test
		// below finds nothing.
		if(this._traitIdList.Count == 0)
		{
			TextControl.setIdText(_infoMc.getChildByTree("monsTraitMc.trait1Mc.textMc.textDt"), 65);
			_infoMc.getChildByTree("monsTraitMc.trait1Mc").visible = true;
			_infoMc.getChildByTree("monsTraitMc.trait1Mc.detailsBtnMc").visible = false;
		}
	}

	public bool hitTestPoint(float x, float y)
	{
		return _selectHitItemIndex(x, y) != -1 ? true : false;
	}

	/// <summary>
	/// Scans trait clips in order and stops at the first one that is missing, hidden, or has a
	/// hidden details button. This relies on shown clips having no gaps. It returns the zero-based
	/// index of the first details button containing the point, or -1.
	/// </summary>
	private int		_selectHitItemIndex(
		float x,
		float y
	){
		for(var n = 0; ;++n)
		{
			MovieClip	traitMc	= _infoMc.getChildByTreeNullable(String.Format("monsTraitMc.trait{0}Mc", n + 1)) as MovieClip;
			if(traitMc == null || !traitMc.visible || !traitMc.getChildByTree("detailsBtnMc").visible)	{ break; }
			if (!AScomp.hitTestPoint(traitMc.getChildByTree("detailsBtnMc"), x, y))	{ continue; }
			return n;
		}
		return -1;
	}

	/// <summary>
	/// A press on a details button opens the ability window at that trait clip's global position.
	/// Any open window is released first. The placement function moves the window up by its own
	/// height so it sits above the trait. Every path returns false.
	/// </summary>
	private bool _cbMouseDown(CEvent e)
	{
		AsPoint	pt		= InputManager.getInstance().getPoint();
		int		index	= _selectHitItemIndex(pt.x, pt.y);
		if (index == -1)	{ return false; }

		MovieClip	traitMc	= _infoMc.getChildByTree(String.Format("monsTraitMc.trait{0}Mc", index + 1)) as MovieClip;
		AsPoint	pos	= new AsPoint(traitMc.localToGlobal());
		if (this._abilityWindow != null)	{ this._abilityWindow.release(); }
		this._abilityWindow	= new MonsterAbilityDetailWindow(
			this._traitHelpParent, pos, (AsPoint p, MovieClip m) => new AsPoint(p.x, p.y - m.height)
		);

		// The index matches the trait list because clip n was filled from _traitIdList[n]; 1 is
		// passed as the second argument.
		this._abilityWindow.setTrait(new ProfileMonsterTrait(this._traitIdList[index], 1));
		this._abilityWindow.startCapture(traitMc);
		return false;
	}

	/// <summary>
	/// While a window is open, each move asks it whether capture has ended and closes it if so.
	/// </summary>
	private bool _cbMouseMove(CEvent e)
	{
		if (this._abilityWindow == null)
		{
			return false;
		}
		if (this._abilityWindow.isEndCapture(e))
		{
			this._abilityWindow.release();
			this._abilityWindow = null;
		}
		return false;
	}

	/// <summary>
	/// Releasing the mouse closes any open window.
	/// </summary>
	private bool _cbMouseUp(CEvent cevent)
	{
		if (this._abilityWindow == null)
		{
			return false;
		}
		this._abilityWindow.release();
		this._abilityWindow = null;
		return false;
	}
}
