/*
 * Drives the rank-up tab of a monster status window. The constructor binds child clips of the
 * given movie clip, and update(monster) then redraws the title, the current and next rank, the
 * level requirement, the raised-status lines and the needed items, depending on whether the
 * monster can rank up. invokeEnableRankup enables the confirm button, so update must run first: it
 * sets the current monster and the button's visibility. Clicking the button opens a yes/no window,
 * which control() drives each call, and a yes answer invokes the rank-up-started callback.
 * release() drops the button, the window and the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using pumpkin.display;


public class MonsterStatusWindowTabRankup
{
	/// <summary>
	/// In VIEW mode invokeEnableRankup keeps the button disabled whatever the other conditions are.
	/// </summary>
	public enum MODE
	{
		RANKUPABLE,
		VIEW,
	}
	
	/// <summary>
	/// Holds the clips rankUpStatusText1Mc, rankUpStatusText2Mc and so on, collected in order by
	/// _setup, so index i holds clip number i + 1.
	/// </summary>
	readonly List<MovieClip> _aStatusUpInfoMc = new List<MovieClip>();
	readonly RankupItemIconCacher _iconCacher;
	ZnCallback.DefaultCallback _cbRankupStarted;
	/// <summary>
	/// Set by update and read by invokeEnableRankup and the click handler, so both depend on update
	/// having run.
	/// </summary>
	ProfileMonster _currentMonster;
	MonsterStatusWindowTabRankupItemSet _rankupItemSetMc;
	MovieClip _titleMc;
	MovieClip _rankupBtnSetMc;
	ButtonBase _fixButton;
	/// <summary>
	/// At most one confirm window is held: the click handler releases any existing one before
	/// building a new one, and the close callback clears this field.
	/// </summary>
	WindowYesNoWindow _confirmWindow;
	readonly MODE _mode;
	
	
	public MonsterStatusWindowTabRankup(MovieClip rankupSetMc, ZnCallback.DefaultCallback cbRankupStarted, RankupItemIconCacher iconCacher, MODE mode)
	{
		_cbRankupStarted = cbRankupStarted;
		_iconCacher = iconCacher;
		_mode = mode;

		// _setup passes _iconCacher to the item set, so the fields above must be assigned before
		// this call.
		_setup(rankupSetMc);
	}
	
	public void release()
	{
		_aStatusUpInfoMc.Clear();
		
		if(_fixButton != null)
		{
			ButtonManager.getInstance().delButton(_fixButton, true);
			_fixButton = null;
		}

		_rankupItemSetMc = null;
		
		if(_confirmWindow != null)
		{
			_confirmWindow.release();
			_confirmWindow = null;
		}
		
		_cbRankupStarted = null;
	}

	public void control()
	{
		if(_confirmWindow != null)
		{
			_confirmWindow.control();
		}
	}
	
	public void update(ProfileMonster monster)
	{
		_currentMonster = monster;
		
		// The same isCanRankup(true, true) check also gates the title, the next-rank clip and the
		// item set below.
		string label = monster.isCanRankup(true, true) ? "normal" : "noRankUp";
		ZnUtils.StopLabel(_rankupBtnSetMc, label);
		
		_printTitle(monster);
		_printRankupSet(monster);
		_printRankupNeedLevel(monster);
		
		if(monster.isCanRankup(true, true))
		{
			_rankupItemSetMc.visible(true);
			_printStatusRaised(monster);
			
			List<RankupItemInfo> aNeedItem = RankupManager.getInstance().getNeedItemInfo(monster);
			List<ProfileItemInventory> aOwned = RankupManager.getInstance().getOwnedItemForRankup(monster);
			_rankupItemSetMc.update(aNeedItem, aOwned);
		}
		else
		{
			_rankupItemSetMc.visible(false);
		}
	}
	
	public void invokeEnableRankup(bool bEnableOrder)
	{
		if(_fixButton != null)
		{
			// Unlike the display checks, this uses isCanRankup(false, false) and also requires the
			// needed items; isVisible reflects _printRankupNeedLevel hiding the button while a
			// level requirement is shown.
			bool bCanRankup = _mode == MODE.RANKUPABLE && bEnableOrder && _fixButton.isVisible() && _currentMonster.isCanRankup(false, false)
							&& RankupManager.getInstance().isHaveItemRankup(_currentMonster);
			
			_fixButton.enable(bCanRankup);
		}
	}
	
	private void _setup(MovieClip rankupSetMc)
	{
		_titleMc = rankupSetMc.getChildByName("titleMc") as MovieClip;
		_rankupItemSetMc = new MonsterStatusWindowTabRankupItemSet(rankupSetMc.getChildByName("rankUpItemSetMc") as MovieClip,
																   _iconCacher);
		_rankupBtnSetMc = rankupSetMc.getChildByName("rankUpBtnSetMc") as MovieClip;
		
		{
			_fixButton = ButtonManager.getInstance().createButton(
				_rankupBtnSetMc.getChildByName("rankUpBtn"),
				_fixButtonClicked,
				null,
				null
			);
			
			// The button starts disabled, and only invokeEnableRankup enables it.
			_fixButton.enable(false);
		}
		
		TextControl.setIdText(_rankupBtnSetMc.getChildByTree("nowRankTextMc.textDt"), 2624, false, true);
		TextControl.setIdText(_rankupBtnSetMc.getChildByTree("nextRankTextMc.textDt"), 2625, false, true);
		
		// The loop has no upper bound and stops at the first missing name; with clips 1 to 3
		// present, i = 4 ends it with three entries.
		for(int i=1; ;++i)
		{
			MovieClip statusInfoMc = _rankupBtnSetMc.getChildByNameNullable("rankUpStatusText" + i + "Mc") as MovieClip;
			if(statusInfoMc == null)
			{
				break;
			}
			
			_aStatusUpInfoMc.Add(statusInfoMc);
		}
		
		TextControl.setIdText(_rankupBtnSetMc.getChildByTree("explanationTextMc.textDt"), 2629, false, true);
	}
	
	private void _fixButtonClicked(ButtonBase btn, AsPoint pos)
	{
		if(_confirmWindow != null)
		{
			_confirmWindow.release();
		}
		
		// Fills the /rank/ and /name/ placeholders with the current rank name and the monster's
		// nickname.
		string msg = MessageManager.getInstance().getMessage(2631).Replace("/rank/", MonsterCommon.getRankName(_currentMonster.m_rank))
																   .Replace("/name/", _currentMonster.m_nick);
																		
		_confirmWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig().addYesNoButton(1, 2)
																			.addTexts(new string[]{msg})
																			.addClosedCallback(
		(wnd) => {
			// The started callback runs only on a yes answer. Either way the window is released
			// and the field cleared, so the next click builds a fresh window.
			if(wnd.m_bWasYes)
			{
				_cbRankupStarted();
			}
			
			wnd.release();
			_confirmWindow = null;
		}));
	}
	
	private void _printTitle(ProfileMonster monster)
	{
		if(monster.isCanRankup(true, true))
		{
			_titleMc.visible = true;
			// The title names the next rank, m_rank + 1.
			string str = Printf.printf(MessageManager.getInstance().getMessage(2620), MonsterCommon.getRankName(monster.m_rank + 1));
			TextControl.setText(_titleMc.getChildByName("textDt"), str, false, true); 
		}
		else
		{
			_titleMc.visible = false;
		}
	}
	
	private void _printRankupSet(ProfileMonster monster)
	{
		bool bCanRankup = monster.isCanRankup(true, true);
		
		{
			MovieClip rankMc = _rankupBtnSetMc.getChildByName("nowRankMc") as MovieClip;
			ZnUtils.StopLabel(rankMc, MonsterCommon.getRankLabel(monster.m_rank));
		}
		
		if(bCanRankup)
		{
			MovieClip mc = _rankupBtnSetMc.getChildByName("nextRankMc") as MovieClip;
			ZnUtils.StopLabel(mc, MonsterCommon.getRankLabel(monster.m_rank + 1));
		}
		else
		{
			// When no rank-up is possible, the noRankUpMc text depends on m_bEnableParade.
			int id = monster.m_bEnableParade ? 2621 : 2622;
			TextControl.setIdText(_rankupBtnSetMc.getChildByTree("noRankUpMc.textDt"), id, false, true);
		}
	}
	
	private void _printRankupNeedLevel(ProfileMonster monster)
	{
		if(_isDispableNeedLevel(monster))
		{
			// While a level requirement applies, the fix button is hidden and lvLimitMc shows the
			// required level, passed through str2zenkaku.
			_fixButton.visible(false);
			
			_rankupBtnSetMc.getChildByName("lvLimitMc").visible = true;
			string str = MessageManager.getInstance().getMessage(2630).Replace("/level/", ZnUtils.str2zenkaku(monster.m_rankupLevel.ToString()));
			TextControl.setText(_rankupBtnSetMc.getChildByTree("lvLimitMc.textMc.textDt"), str, false, true);
		}
		else
		{
			_fixButton.visible(true);
			
			_rankupBtnSetMc.getChildByName("lvLimitMc").visible = false;
		}
	}
	
	private bool _isDispableNeedLevel(ProfileMonster monster)
	{
		// True only if the level is not yet reached, the rank is not limited, parade is enabled
		// and a level is set. For example, m_rankupLevel 30 with the other flags matching gives
		// true, while -1 gives false.
		return !monster.m_bIsReachedRankupLevel &&
			   !monster.m_bLimitRank &&
			    monster.m_bEnableParade &&
			   !(monster.m_rankupLevel == -1);
	}
	
	private void _printStatusRaised(ProfileMonster monster)
	{
		List<string> aMsg = _createMessagesRaised(monster);
	
		// Pairs each message with its position, so message i goes to clip i.
		foreach(var p in aMsg.Select((v, i) => new { msg = v, index = i }))
		{
			MovieClip mc = _aStatusUpInfoMc[p.index];
			TextControl.setText(mc.getChildByName("textDt"), p.msg, false, true);
			mc.visible = true;
		}
		
		// 足りない分を非表示
		for(int i=aMsg.Count; i<_aStatusUpInfoMc.Count; ++i)
		{
			_aStatusUpInfoMc[i].visible = false;
		}
	}
	
	private List<string> _createMessagesRaised(ProfileMonster monster)
	{
		List<string> aList = new List<string>();

		{
			// Difference in skill slots between the next rank and the current one; for example 3
			// minus 2 gives 1, which fills /num/. Zero or a negative value adds no line.
			int raiseSkillNum = MonsterCommon.getNumSkillSlotByRank(monster.m_rank + 1) - MonsterCommon.getNumSkillSlotByRank(monster.m_rank);
			if(raiseSkillNum > 0)
			{
				string txt = MessageManager.getInstance().getMessage(2626).Replace("/num/", ZnUtils.str2zenkaku(raiseSkillNum.ToString()));
				aList.Add(txt);
			}
		}

		{
			int raiseTraitNum = MonsterCommon.getNumTraitSlotByRank(monster.m_rank + 1) - MonsterCommon.getNumTraitSlotByRank(monster.m_rank);
			if(raiseTraitNum > 0)
			{
				string txt = MessageManager.getInstance().getMessage(2627).Replace("/num/", ZnUtils.str2zenkaku(raiseTraitNum.ToString()));
				aList.Add(txt);
			}
		}

		// This line is always added, so the list holds one to three entries.
		aList.Add(MessageManager.getInstance().getMessage(2628));
		
		return aList;
	}
}
