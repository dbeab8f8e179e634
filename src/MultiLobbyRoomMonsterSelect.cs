/*
 * A monster selection window for a multiplayer lobby room picks one base monster and shows the
 * other players' monsters in up to three side slots. The list shows fresh copies of the user's
 * profiles, each set alive with full HP and MP, so nothing done in the list touches the real
 * profiles. The one exception is the lock flag, which is written back to the real profile when the
 * status window closes. Pressing another player's monster opens a shortcut menu; its status option
 * loads that monster's profile over the network if needed, then shows it.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// Only the first entry of _aSelectMons counts as the base monster in selection, sorting and
/// decide.
/// </summary>
public class MultiLobbyRoomMonsterSelect : MonsterSelectWindowBase
{
	protected ProfileMonster _baseMonster;
	protected MonsterImageIcon _baseMonsterIcon;
	protected WindowYesNoWindow _warningWindow;
	/// <summary>
	/// One entry per other player currently shown, in slot order; setPlayerMonster rebuilds it and
	/// reuses entries by user id.
	/// </summary>
	protected List<_MONSTER> _aPlayerMonster;

	protected MultiQuestEventData _multiQuestEventData;
	private _MONSTER _touchOtherUserMonster;

	public MultiLobbyRoomMonsterSelect()
	{
	}

	public MultiLobbyRoomMonsterSelect(DisplayObjectContainer parent, MultiQuestEventData multiQuestEventData)
	{
		// construct runs before the fields below are set, so anything base.construct calls cannot
		// yet see _multiQuestEventData or _aPlayerMonster.
		construct(parent);
		_multiQuestEventData = multiQuestEventData;
		_aPlayerMonster = new List<_MONSTER>();
	}

	public static string LABEL_MONSTER_NUM_OFF = "off";
	public static string LABEL_MONSTER_NUM_ADD = "add";
	public static string LABEL_MONSTER_NUM_MAX = "max";

	public ProfileMonster m_baseMonster
	{
		get
		{
			return _baseMonster;
		}
	}

	
	public override void construct(DisplayObjectContainer parent, int cbtType = 0)
	{
		_baseMonster = null;
		_listSymbolName = "MonsListMultiRoomMc";
		_itemSymbolName = "ListPartsMultiRoom";
		_listInstanceName = "baseMc.monsterListMc.listMc";
		_sortBtnInstanceName = "baseMc.monsterListMc.sortAndNarrowMc.sortBtn";
		_decideBtnInstanceName = "baseMc.decisionBtn";
		_backBtnInstanceName = "baseMc.backBtn.backBtn";
		_sortSetting = 3;
		_bEnableStrategyButton = false;
		_bEnableSeedButton = false;
		_bEquipChange = true;
		_topMargin = 10;
		_bottomMargin = -50;

		base.construct(parent, cbtType);
	}

	public override void release()
	{
		foreach(_MONSTER m in _aPlayerMonster)
		{
			m.release();
		}
		_releaseBaseMonsterIcon();
		if(_warningWindow != null)
		{
			_warningWindow.release();
		}
		_warningWindow = null;
		_baseMonster = null;
		base.release();
	}
	
	public override void setMonsterList(ArrayList aMonster, bool bSort)
	{
		// Each profile is copied and reset to alive with full HP and MP before display, so the
		// list never changes the user's real profile objects.
		ArrayList aMon = new ArrayList();
		foreach(ProfileMonster p in aMonster)
		{
			ProfileMonster mon = new ProfileMonster();
			mon.copy(p);
			mon.m_bDead = false;
			mon.setNowHp(mon.m_totalHp);
			mon.setNowMp(mon.m_totalMp);
			aMon.Add(mon);
		}
		base.setMonsterList(aMon, bSort);
	}
	
	public void open(int id)
	{
		// If no displayed monster has this unique id, the window opens with no base monster
		// selected.
		_baseMonster = null;
		// 基準モンスターをセット
		foreach(ProfileMonster m in _aDispMons)
		{
			if(m.m_uniqId == id)
			{
				_baseMonster = m;
				break;
			}
		}
	
		// _setSelectBase rebuilds the list from _aDispMons, which makes fresh copies; the
		// selection still matches them because sorting compares unique ids, not object identity.
		_setSelectBase();
		
		setBackBtnTestById(3);
		base.open();
	}

	public override void open()
	{
		_baseMonster = ProfileSystem.m_profileUser.getMonsterProfile(ProfileSystem.m_profileUser.m_multiMonsterId);
		_setSelectBase();
		setBackBtnTestById(3);
		base.open();
	}

	public void resetSelect(){
		_aSelectMons.Clear();
	}

	public void resetBaseMonster(){

		_releaseBaseMonsterIcon();
		_baseMonster = null;
	}

	protected override bool _cbMouseDown(CEvent cevent)
	{
		AsPoint point = InputManager.getInstance().getPoint();
		// At most one player monster opens the menu, and the press still reaches base._cbMouseDown
		// afterwards.
		foreach(_MONSTER m in _aPlayerMonster)
		{
			if(m.isMonsterHit(point.x, point.y))
			{
				_shortCutMenu.open(ProcessMain.getInstance().getPriority(1), new ZnCallback.IntCallback(_cbBaseMonsterMenu), true, 1);
				_touchOtherUserMonster = m;
				break;
			}
		}
		return base._cbMouseDown(cevent);
	}
	
	protected void _cbBaseMonsterMenu(int select)
	{
		switch(select)
		{
		case 2:
		{
			// A profile loaded once is kept on the _MONSTER, so later presses skip the request.
			if(_touchOtherUserMonster.m_profile == null)
			{
				_setPhase(99);
				NetMediator.getInstance().request(new NetTaskMultiGetMonster(new ZnCallback.NetResultCallback(_cbMonsterProfile), _touchOtherUserMonster.m_userId, _touchOtherUserMonster.m_monsterId));
			}
			else
			{
				_otherOpenStatus();
			}
			break;
		}
		}
	}
	
	void _cbMonsterProfile(NetResult res)
	{
		// The reply is used only while the phase is still 99; if the phase changed after the
		// request, the reply is ignored.
		if(_phase == 99)
		{
			Hashtable data = res.data["monsInfo"] as Hashtable;
			
			Hashtable monster = data["monster"] as Hashtable;
			_touchOtherUserMonster.m_profile = new ProfileMonster();
			_touchOtherUserMonster.m_profile.setProfile(monster);
			
			if(data["equipItem"] != null)
			{
				_touchOtherUserMonster.m_profile.setEquipItem(data["equipItem"] as Hashtable);
			}
			
			_otherOpenStatus();
		}
	}
	
	void _otherOpenStatus()
	{
		enable(false);
		_statusWindow = new MonsterStatusWindow(ProcessMain.getInstance().getPriority(1), true);
		_statusWindow.addEventListener("APPEVENT_WND_END_CLOSE", _onEndCloseStatusWnd);
		_statusWindow.open(_touchOtherUserMonster.m_profile, false, false, false);
		// _bEquipChange is false only while _setPhase(20) runs and is restored right after.
		_bEquipChange = false;
		_setPhase(20);
		_bEquipChange = true;
	}

	protected override void _onEndCloseStatusWnd(CEvent cevent)
	{
		base._onEndCloseStatusWnd(cevent);
		// ステータス画面を閉じる時に手動でロックされていたらロックに
		var items = from p in _aDispMons.OfType<ProfileMonster>().Select(p => new { copyMons = p, profileMons = ProfileSystem.m_profileUser.getMonsterProfile(p.m_uniqId) })
					where p.profileMons != null
					where p.copyMons.m_bLock != p.profileMons.m_bLock
					select p;
		foreach (var p in items)
		{
			p.profileMons.m_bLock = p.copyMons.m_bLock;
		}
	}

	protected override void _cbSelectMonster()
	{
		ProfileMonster selMons = null;
		// The old icon is released first, because _createBaseMonsterIcon does nothing while an
		// icon exists.
		_releaseBaseMonsterIcon();
		if (_aSelectMons.Count > 0) {
			selMons = _aSelectMons[0] as ProfileMonster;
			_createBaseMonsterIcon (selMons.m_speciesId);
		}
		
		if(_aSelectMons.Count > 0){
			setBackBtnTestById(6);
		}else{
			setBackBtnTestById(3);
		}
	}
	
	protected override void _back()
	{
		base._back();
	}

	protected override void _decide()
	{
		// With nothing selected, the base monster is cleared to null before the base decide runs.
		_baseMonster = (_aSelectMons.Count > 0) ? _aSelectMons[0] as ProfileMonster : null;
		base._decide();
	}

	protected void _cbWarning(WindowYesNoWindow wnd)
	{
		_warningWindow.release();
		_warningWindow = null;
		_updateSelectStatus();
		enable(true);
	}

	protected void _cbCloseYesNo(WindowYesNoWindow wnd)
	{
		// The answer is read before release because the window reference is dropped right after.
		bool bYes = (true == _warningWindow.m_bWasYes);
		_warningWindow.release();
		_warningWindow = null;
		
		if(bYes)
		{
			base._decide();
		}
		else
		{
			_updateSelectStatus();
			enable(true);
		}
	}
	
	protected override bool _checkSelect(ProfileMonster profMons)
	{
		if(profMons == null)
		{
			return false;
		}
		
		// An already selected monster passes before the parade, dead and event checks, so it stays
		// selectable even if it would now fail them.
		foreach(ProfileMonster m in _aSelectMons)
		{
			if(profMons.m_uniqId == m.m_uniqId)
			{
				return true;
			}
		}
		
		if(!(profMons.m_bEnableParade))
		{
			return false;
		}

		if (profMons.m_bDead)
		{
			return false;
		}

		return _multiQuestEventData.canParadeByMonster(profMons);
	}

	protected override void _updateStatus()
	{
	}

	protected override void _setExtraInfo(MonsterSelectItemBase item, int monsterIndex)
	{
		MultiLobbyRoomMonsterSelectItem multiItem = item as MultiLobbyRoomMonsterSelectItem;
		if(multiItem != null)
		{
			ProfileMonster profMons = _getProfile(item, monsterIndex);
			if(profMons != null)
			{
				// Every listed item with a profile is marked as base selection, which shows the
				// "getExp" label.
				multiItem.setItemInfo(monsterIndex, true, false);
			}
		}
	}

	protected void _setSelectBase()
	{
		// Clears the current icon and selection, then reselects the base monster, if there is one,
		// and rebuilds the list so it is sorted first.
		_mode = 2;
		
		TextControl.setIdText(_wndMc.getChildByTree("baseMc.tilteMc.textDt"), 2534);
		_releaseBaseMonsterIcon();
		if (_baseMonster != null) {
			_createBaseMonsterIcon (_baseMonster.m_speciesId);
		}
		_aSelectMons.Clear ();
		if (_baseMonster != null) {
			_aSelectMons.Add(_baseMonster);
		}
		setMonsterList(_aDispMons, true);
	}

	protected override void _setup()
	{
		base._setup();
		
		TextControl.setIdText(_wndMc.getChildByTree("baseMc.tilteMc.textDt"), 2534);

		updateMonsterNum();
	}
	
	protected override void _createItem(int index)
	{
		MultiLobbyRoomMonsterSelectItem item = new MultiLobbyRoomMonsterSelectItem(index, _itemHeight, _sortId, _cbItemInRange, _cbItemOutRange);
		_addItem(item);
	}
	
	protected void _createBaseMonsterIcon(int speciesId)
	{
		// An existing icon is kept even when speciesId differs, so callers release it first.
		if (_baseMonsterIcon == null) {
			_baseMonsterIcon = new MonsterImageIcon( speciesId );
		}
	}
	
	protected void _releaseBaseMonsterIcon()
	{
		if(_baseMonsterIcon != null){
			_baseMonsterIcon.release();
		}
		_baseMonsterIcon = null;
	}

	/// <summary>
	/// The first selected monster goes first, and the rest are sorted after it. For example, with
	/// selection id 7 and input ids [3, 7, 5], the result is [7, then 3 and 5 in sorter order]; the
	/// matching id 7 in the input is skipped so it appears once.
	/// </summary>
	protected override ArrayList _sortMonster( ArrayList aMonster, int sortId )
	{
		ArrayList aMon = new ArrayList();
		ProfileMonster baseMons = null;
		baseMons = (_aSelectMons.Count > 0) ? _aSelectMons[0] as ProfileMonster : null;
		if(baseMons != null)
		{
			aMon.Add(baseMons);
		}
		ArrayList sortMon = new ArrayList();

		foreach(ProfileMonster p in aMonster)
		{
			if( (null != baseMons) && (baseMons.m_uniqId == p.m_uniqId) )
			{
				continue;
			}
			sortMon.Add( p );
		}
		sortMon = MonsterSorter.sortMons( sortMon, sortId, false );
		
		aMon.AddRange( sortMon );
		return aMon;
	}

	public void setPlayerMonster(List<MultiLobbyRoomPlayer> aPlayer)
	{
		List<_MONSTER> aMon = new List<_MONSTER>();
		// Slot clips are numbered from 1 and the local user takes none; with two other players,
		// slots 1 and 2 are filled and slot 3 is hidden.
		int i = 1;
		foreach(MultiLobbyRoomPlayer p in aPlayer)
		{
			if(p.m_userId != ProfileSystem.m_profileUser.m_userId)
			{
				_MONSTER mon = null;
				foreach(_MONSTER m in _aPlayerMonster)
				{
					if(m.m_userId == p.m_userId)
					{
						mon = m;
						break;
					}
				}
				if(mon == null)
				{
					mon = new _MONSTER();
					_aPlayerMonster.Add(mon);
				}

				MovieClip parentMc = _wndMc.getChildByTree("baseMc.player" + i + "Mc") as MovieClip;
				parentMc.visible = true;
				mon.setMonster(p, parentMc);
				aMon.Add(mon);
				// Set after setMonster, so m_bSelect overrides the visibility setMonster chose
				// from the monster id.
				parentMc.getChildByName("recruitMc").visible = p.m_bSelect;
				i++;
			}
		}
		// Unused slots up to 3 are hidden with their recruit clip reset to visible; with three
		// other players, this loop does not run.
		for(; i <= 3; i++)
		{
			MovieClip parentMc = _wndMc.getChildByTree("baseMc.player" + i + "Mc") as MovieClip;
			parentMc.getChildByName("recruitMc").visible = true;
			parentMc.visible = false;
		}
		// Entries for players who are no longer in aPlayer are left out of the new list.
		_aPlayerMonster = aMon;
	}

	/// <summary>
	/// One other player's slot, holding that player's monster data and its icon; a monster id of -1
	/// means no monster, and such a slot never reports a hit.
	/// </summary>
	protected class _MONSTER
	{
		public _MONSTER()
		{
			_monsterId = -1;
		}

		public string m_userId
		{
			get
			{
				return _userId;
			}
		}
		public int m_monsterId
		{
			get
			{
				return _monsterId;
			}
		}
		public int m_speciesId
		{
			get
			{
				return _speciesId;
			}
		}
		public int m_rank
		{
			get
			{
				return _rank;
			}
		}
		public int m_level
		{
			get
			{
				return _level;
			}
		}
		public ProfileMonster m_profile
		{
			get
			{
				return _profile;
			}
			set
			{
				_profile = value;
			}
		}
		
		public void release()
		{
			if(_icon != null)
			{
				_icon.release();
			}
		}


		public void setMonster(MultiLobbyRoomPlayer player, MovieClip parentMc)
		{
			_userId = player.m_userId;
			// The player number icon stops on position + 1, e.g. position 0 shows frame 1.
			ZnUtils.StopLabel(parentMc.getChildByTree("playerNumIconMc"), player.m_position + 1);
			parentMc.getChildByName("recruitMc").visible = player.m_monsterId == -1;
			// The icon and labels are rebuilt only when the monster id or the slot changes, e.g. a
			// player re-sending the same monster keeps the current icon.
			if(player.m_monsterId != _monsterId || (_mc != null && _mc != parentMc.getChildByTree("monsters")))
			{
				_monsterId = player.m_monsterId;
				_speciesId = player.m_monsterSpeciesId;
				_rank = player.m_monsterRank;
				_level = player.m_monsterLevel;
				_profile = player.m_monsterProfile;
				if(_icon != null)
				{
					_icon.release();
				}
				_mc = parentMc.getChildByTree("monsters") as MovieClip;
				_icon = new MonsterImageIcon(_speciesId);
				_icon.setIconCenter();
				// The icon is sized to the mask clip's width and the mask is then hidden, so only
				// the icon shows in that area.
				_icon.setIconSize(AScomp.toInt(_mc.getChildByTree("monstersMask").width));
				_icon.setParent(_mc, -1);
				_mc.getChildByTree("monstersMask").visible = false;
				// levelと名前
				TextControl.setText(parentMc.getChildByTree("monsLvMc.textDt"), MessageManager.getInstance().getMessage(217) + _level);
				ZnUtils.StopLabel(parentMc.getChildByTree("rankMc"), MonsterCommon.getRankLabel(_rank));
			}
		}

		public bool isMonsterHit(float x, float y)
		{
			if(_mc != null && _monsterId != -1)
			{
				return AScomp.hitTestPoint(_mc, x, y);
			}
			return false;
		}

		public MonsterImageIcon m_icon
		{
			get
			{
				return _icon;
			}
		}

		string _userId;
		int _monsterId;
		int _speciesId;
		int _rank;
		int _level;
		ProfileMonster _profile;
		MovieClip _mc;
		MonsterImageIcon _icon;
	}
}
