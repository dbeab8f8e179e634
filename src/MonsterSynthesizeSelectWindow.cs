/*
 * Runs a monster list window in two modes: choosing one base monster that receives experience, or
 * choosing up to ten monsters that give it, with _bSelectBase saying which. open(bool,
 * ProfileExpTable) calls _setSelectBase, which rebuilds _aSelectMons from the committed side
 * (_baseMonster or _aAddMonster) and re-lists monsters with the chosen ones pinned first by
 * _sortMonster. Selection changes go through _cbSelectMonster or changeSelectMonster into
 * _updateExpInfo, which asks m_calculator for the gained experience and bonus and hands them to
 * _expInfo. _decide copies the selection into the committed side, possibly after a warning or
 * yes/no dialog. _expInfo and _autoSelectButton are created in _setup, and m_calculator must be
 * assigned, before open or enable can run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using UnityEngine;

public class MonsterSynthesizeSelectWindow : MonsterSelectWindowBase
{
	/** 基礎モンスター(経験値を増やす対象) */
	protected ProfileMonster		_baseMonster;

	/// <summary>
	/// Target of the base icon's shortcut menu, set in _cbMouseDown: the first selected row in base
	/// mode, or the decided _baseMonster in give mode.
	/// </summary>
	private ProfileMonster			_selectTemporaryBaseMonster;

	/** モンスターのイラスト(for 基礎モンスター表示) */
	protected MonsterImageIcon		_baseMonsterIcon;

	/** 経験値譲渡側のモンスター */
	protected ArrayList				_aAddMonster;

	/** trueの場合、基礎モンスターを選択する。falseなら経験値譲渡モンスターを選択 */
	protected bool					_bSelectBase;

	/** 経験値譲渡選択時、所持上限が-1のときスロット上限数を格納. DEFAULT=-1 */
	protected int					_stamemNum;

	/// <summary>
	/// Counts m_bCarriageParty monsters that are also m_bDead, alongside _stamemNum; _decide checks
	/// selected m_bCarriageParty monsters against _stamemNum minus this.
	/// </summary>
	protected int					_stamemDeadNum;

	/** 仲間上限時、選択した場合の警告画面 */
	protected WindowYesNoWindow		_warningWindow;

	/// <summary>
	/// Created in _setup and cleared in release; open, control and _updateExpInfo depend on it.
	/// </summary>
	private MonsterSynthesizeSelectWindowExpInfo _expInfo = null;

	public	static string LABEL_MONSTER_NUM_OFF	= "off";
	public	static string LABEL_MONSTER_NUM_ADD	= "add";
	public	static string LABEL_MONSTER_NUM_MAX	= "max";

	// 自動選択ボタン
	private ButtonBase	_autoSelectButton;
	/// <summary>
	/// Raised only by _autoSelectButtonClicked, which also disables the window; nothing in this
	/// class clears it.
	/// </summary>
	public bool m_bAutoSelectClicked { get; set; }

	// 経験値テーブル
	private ProfileExpTable	_expTable;

	public ProfileMonster m_baseMonster
	{
		get { return _baseMonster; }
	}

	public ArrayList m_aAddMonster
	{
		// Clone is a shallow copy: callers may add or remove entries without changing
		// _aAddMonster, but the ProfileMonster objects are shared.
		get { return _aAddMonster.Clone() as ArrayList; }
	}

	public ArrayList m_aDisplayMonster
	{
		get { return _aDispMons; }
	}

	/// <summary>
	/// Read by _updateExpInfo on every selection change, so it must be set before open.
	/// </summary>
	public MonsterSynthesizeExpCalculator m_calculator { get; set; }

	// ------------------------------------------------
	// public method
	// ------------------------------------------------
	/// <summary>
	/// ctor
	/// </summary>
	public MonsterSynthesizeSelectWindow() : base()	{ }

	/// <summary>
	/// ctor
	/// </summary>
	/// <param name="parent">親コンテナ</param>
	/// <param name="cbtType">ボタン表示ID</param>
	public MonsterSynthesizeSelectWindow(
		DisplayObjectContainer	parent,
		int						cbtType	= 0/*GameStateCommon.CmnButtonType.BACK*/) : base()
	{
		construct(parent, cbtType);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="parent">親コンテナ</param>
	/// <param name="cbtType">ボタン表示ID</param>
	public override void construct(
		DisplayObjectContainer	parent,
		int						cbtType	= 0/*GameStateCommon.CmnButtonType.BACK*/)
	{
		_baseMonster	= null;
		_aAddMonster	= new ArrayList();
		// -1 means the m_bCarriageParty count has not been taken, so the next setMonsterList
		// recounts it.
		_stamemNum		= -1;
		_stamemDeadNum	= 0;
		
		_listSymbolName			= "MonsListSynthesizeMc";					// モンスタ一覧シンボル名
		_itemSymbolName			= "ListPartsSynthesize";					// モンスタリストアイテムのシンボル名
		_listInstanceName		= "baseMc.monsterListMc.listMc";			// モンスター一覧名
		_sortBtnInstanceName	= "baseMc.monsterListMc.sortAndNarrowMc.sortBtn";	// ソートボタンのインスタンス名
		_decideBtnInstanceName	= "baseMc.decisionBtn";						// 決定ボタン名
		_backBtnInstanceName	= "baseMc.backBtn.backBtn";					// 戻るボタン名
		_sortSetting			= 3;										// ソート内容を決定(1-4)
		
		_bEnableStrategyButton	= false;	// 作戦ボタンを有効にするか
		_bEnableSeedButton		= false;	// 種ボタンを有効にするか
		_bEquipChange			= false;	// Equip変更要求表示が一つ以上あるかを判定するフラグ
		_bEnableRankup			= true;		// ランクアップ要求吹き出しが一つ以上あるかを判定するフラグ

		_topMargin				= 10;
		_bottomMargin			= -50;

		// The base fields above are assigned first so base.construct already sees this window's
		// symbols, margins and flags.
		base.construct(parent, cbtType);
	}

	/// <summary>
	/// 開放
	/// </summary>
	public override void release()
	{
		// The icon and dialogs are released before the lists are dropped and before base.release.
		_releaseBaseMonsterIcon();

		if( _warningWindow != null )
		{
			_warningWindow.release();
		}
		_warningWindow = null;

		if (_expInfo != null)
		{
			_expInfo.release();
			_expInfo = null;
		}

		_baseMonster	= null;
		_aAddMonster	= null;		

		base.release();
	}

	/// <summary>
	/// 制御
	/// </summary>
	public override void control()
	{
		base.control();

		if (_expInfo != null)
		{
			_expInfo.control();
		}
	}

	/// <summary>
	/// モンスターリスト設定
	/// 経験値譲渡選択時の所持上限数を計算
	/// </summary>
	/// <param name="aMonster">モンスターリスト</param>
	/// <param name="bSort">ソートの有無</param>
	public override void setMonsterList(ArrayList aMonster, bool bSort)
	{
		base.setMonsterList(aMonster, bSort);

		// The count is taken only while _stamemNum is -1 (after construct or resetSelect), so
		// later calls with a resorted list keep it. Example: four m_bCarriageParty monsters, one
		// dead, give _stamemNum 4 and _stamemDeadNum 1.
		if( _stamemNum == -1 )
		{
			_stamemNum = 0;
			_stamemDeadNum = 0;
			foreach( ProfileMonster profMons in aMonster )
			{
				if( profMons.m_bCarriageParty )
				{
					++_stamemNum;
					if (profMons.m_bDead)
					{
						++_stamemDeadNum;
					}
				}
			}
		}
	}

	/// <summary>
	/// 画面を開いてる時に選択したかどうか
	/// </summary>
	/// <param name="bSelectBase">基礎側を選択したか</param>
	public void open(bool bSelectBase, ProfileExpTable expTable)
	{
		// _expInfo must exist here; _setSelectBase then rebuilds _aSelectMons before
		// _updateExpInfo reads it.
		_expInfo.m_expTable = expTable;

		_setSelectBase(bSelectBase);
		// ID 3 is the one _cbSelectMonster also uses for an empty selection; 6 is used once
		// something is selected.
		setBackBtnTestById(3);

		_updateExpInfo(true);

		// 開く
		open();
	}

	public override void enable(bool bEnable)
	{
		base.enable(bEnable);

		// In base mode the auto-select button stays disabled after re-enabling, matching
		// _setSelectBase hiding it there.
		if (bEnable && _bSelectBase)
		{
			_autoSelectButton.enable(false);
		}
	}

	public void resetSelect()
	{
		_aSelectMons.Clear();
		// Resetting to -1 makes the next setMonsterList recount the m_bCarriageParty limit.
		_stamemNum = -1;
	}

	public void resetBaseMonster()
	{
		_releaseBaseMonsterIcon();
		_baseMonster = null;
	}

	public void resetAddMonster()
	{
		_aAddMonster.Clear();
	}

	/// <summary>
	/// Replaces the pending selection wholesale; _updateStatus runs first so locked monsters are
	/// dropped in give mode before experience is recalculated.
	/// </summary>
	public void changeSelectMonster(List<ProfileMonster> aAddedSelectMonster)
	{
		setBackBtnTestById(6);
		_aSelectMons.Clear();
		_aSelectMons.AddRange( aAddedSelectMonster );

		_updateStatus();
		_updateSelectStatus();
		_updateExpInfo(false);
	}

	/// <summary>
	/// The committed give list and the pending selection end up holding the same monsters.
	/// </summary>
	public void changeAddMonster(List<ProfileMonster> aAddMonster)
	{
		_aAddMonster.Clear();
		_aAddMonster.AddRange(aAddMonster);
		_aSelectMons.Clear();
		_aSelectMons.AddRange(_aAddMonster);

		_updateStatus();
		_updateSelectStatus();
	}

	// ------------------------------------------------
	// シグナル
	// ------------------------------------------------

	/// <summary>
	/// マウスダウン通知
	/// </summary>
	/// <param name="c"></param>
	/// <returns></returns>
	protected override bool _cbMouseDown(CEvent cevent)
	{
		// 基礎側選択時
		if (_bSelectBase)
		{
			// 選択中のモンスターがある場合は、選択したことにする
			if ( _aSelectMons.Count > 0 )
			{
				// Tapping with a row chosen in base mode lets the shortcut menu act on that row
				// without making it the base until it is decided.
				_selectTemporaryBaseMonster = _aSelectMons[0] as ProfileMonster;
			}
		}else
		{
			// In give mode the shortcut menu always targets the decided base monster.
			_selectTemporaryBaseMonster = _baseMonster;
		}

		if ( null != _selectTemporaryBaseMonster )
		{
			// マウス座標を取得
			AsPoint point = InputManager.getInstance().getPoint();

			// 基礎モンスターのアイコンに対しての判定
			MovieClip	baseMonsterMc = _wndMc.getChildByTree("baseMc.getExpMonsterMc") as MovieClip;
			// Only taps on the base icon open the menu; base._cbMouseDown still runs afterwards
			// either way.
			if ( AScomp.hitTestPoint(baseMonsterMc, point.x, point.y) )
			{
				// メニューを開く
				_shortCutMenu.open(
					ProcessMain.getInstance().getPriority(1),
					_cbBaseMonsterMenu,
					true,
					1
				);

				// タッチしたモンスターを記録
				_touchMonster	= _selectTemporaryBaseMonster;
			}
		}

		return base._cbMouseDown(cevent);
	}

	/// <summary>
	/// 基礎モンスター用メニュー通知
	/// </summary>
	/// <param name="select"></param>
	protected void _cbBaseMonsterMenu(int select)
	{
		// Only menu result 2 acts, opening the status window for the recorded monster; any other
		// value is ignored.
		switch(select)
		{
		case 2	: _openStatusWindow(_touchMonster);	break;
		default : break;
		}
	}

	/// <summary>
	/// ステータス画面終了
	/// </summary>
	/// <param name="cevent"></param>
	override protected void _onEndCloseStatusWnd(CEvent cevent)
	{
		base._onEndCloseStatusWnd(cevent);
		// Forced so the experience panel redraws after the status window closes.
		_updateExpInfo(true);
	}

	/// <summary>
	/// モンスター選択ボタン通知
	/// </summary>
	protected override void _cbSelectMonster()
	{
		// 基礎側選択中は、ソート以外の変更があったら基礎モンスターを変更する。
		if( _bSelectBase )
		{
			ProfileMonster profMons = null;
			
			// _createBaseMonsterIcon keeps an existing icon, so the old one is released first to
			// allow a different species; with no selection profMons stays null and the slot is
			// cleared.
			_releaseBaseMonsterIcon();

			if( _aSelectMons.Count > 0 )
			{
				profMons = _aSelectMons[0] as ProfileMonster;
				_createBaseMonsterIcon(profMons.m_speciesId);
			}

			_setMonsterIcon(_wndMc.getChildByTree("baseMc.getExpMonsterMc") as MovieClip, _baseMonsterIcon, profMons);
		}

		_updateExpInfo(false);

		if ( 0 < _aSelectMons.Count )
		{
			setBackBtnTestById(6);
		}
		else
		{
			setBackBtnTestById(3);
		}
	}

	protected override void _back()
	{
		// Locked monsters are dropped from the committed give list before leaving.
		_updateAddMonsterLockStatus();

		base._back();
	}

	/// <summary>
	/// 決定
	/// </summary>
	protected override void _decide()
	{
		if (_bSelectBase)
		{
			// 基礎側選択中なら選択したルパーを基礎側に持たせておく
			_updateAddMonsterLockStatus();
			// Only the first selected row becomes the base; an empty selection commits null.
			_baseMonster = _aSelectMons.Count > 0 ? _aSelectMons[0] as ProfileMonster : null;
		}
		else
		{
			// 経験値譲渡のとき、所持上限に達していたら
			int	stamemCnt = 0;
			int	rankCnt   = 0;
			foreach (ProfileMonster profMons in _aSelectMons)
			{
				if (profMons.m_bCarriageParty) ++stamemCnt;
				if (profMons.m_rank > 5) ++rankCnt;
			}

			// Example: _stamemNum 4, _stamemDeadNum 1 and three m_bCarriageParty monsters selected
			// gives 3 >= 3, so the warning opens and _cbWarning later removes one.
			if (stamemCnt >= _stamemNum - _stamemDeadNum)
			{
				int textCde = 400;
				if (_stamemDeadNum > 0)
				{
					// Message 401 replaces 400 whenever any counted monster is dead.
					textCde = 401;
				}
				WindowYesNoWindowConfig windowParam = new WindowYesNoWindowConfig();
				windowParam.addTexts(new string[] { MessageManager.getInstance().getMessage(textCde) });
				windowParam.addCloseButton(MessageManager.getInstance().getMessage(10));
				windowParam.addClosedCallback(_cbWarning);
				_warningWindow = new WindowYesNoWindow(windowParam);
				// Returning skips base._decide; the window stays disabled until _cbWarning undoes
				// the last pick.
				enable(false);
				return;
			}

			// 仲間やランクの高いモンスターがいれば確認する
			int confirmCde = 0;
			// The dialog depends on what is selected: only m_bCarriageParty monsters gives 397,
			// only rank above 5 gives 398, both give 399, neither skips the dialog and commits at
			// once.
			if (stamemCnt > 0 && rankCnt == 0)
			{
				confirmCde = 397;
			}
			else if (stamemCnt == 0 && rankCnt > 0)
			{
				confirmCde = 398;
			}
			else if (stamemCnt > 0 && rankCnt > 0)
			{
				confirmCde = 399;
			}

			if (confirmCde > 0)
			{
				WindowYesNoWindowConfig windowParam = new WindowYesNoWindowConfig();
				windowParam.addTexts(new string[] { MessageManager.getInstance().getMessage(confirmCde) });
				windowParam.addYesNoButton(
						MessageManager.getInstance().getMessage(1),
						MessageManager.getInstance().getMessage(2));
				windowParam.addClosedCallback(_cbCloseYesNo);
				_warningWindow = new WindowYesNoWindow(windowParam);
				enable(false);
				return;
			}
			_aAddMonster.Clear();
			_aAddMonster.AddRange(_aSelectMons);
		}

		base._decide();
	}

	/// <summary>
	/// 警告画面を消して追加分をなくす
	/// </summary>
	/// <param name="wnd"></param>
	protected void _cbWarning( WindowYesNoWindow wnd )
	{
		// One m_bCarriageParty monster is removed, the window re-enabled, and the user must decide
		// again.
		_removeLastStamem();

		_warningWindow.release();
		_warningWindow = null;
		_updateSelectStatus();

		enable(true);
	}

	/// <summary>
	/// YesNo画面を消して操作可能
	/// </summary>
	/// <param name="wnd"></param>
	protected void _cbCloseYesNo( WindowYesNoWindow wnd )
	{
		// The answer is read before release, since the window reference is cleared right after.
		bool bYes = _warningWindow.m_bWasYes;

		_warningWindow.release();
		_warningWindow = null;

		// Yesならば決定を発行
		if( bYes )
		{
			_aAddMonster.Clear();
			_aAddMonster.AddRange(_aSelectMons);
			// Yes commits and calls base._decide directly, so the checks in _decide are not
			// repeated.
			base._decide();
		}
		else
		{
			_updateSelectStatus();
			enable(true);
		}
	}

	/// <summary>
	/// 所持数を超えたので、最新の仲間を取り除く。
	/// この時点で最後に選択状態にした仲間リストは、取り除かれている。
	/// </summary>
	protected void _removeLastStamem()
	{
		if (_bSelectBase)
		{
			return;
		}

		int cnt = _aSelectMons.Count;
		// Walks backwards so the most recently added m_bCarriageParty entry is removed, and only
		// that one. Example: [A, B*, C, D*] loses D.
		for (int i = cnt - 1; i >= 0; --i)
		{
			ProfileMonster profMons = _aSelectMons[i] as ProfileMonster;
			if (profMons.m_bCarriageParty)
			{
				_aSelectMons.RemoveAt(i);
				break;
			}
		}
	}
	// ------------------------------------------------
	// protected method
	// ------------------------------------------------

	/// <summary>
	/// 可能なモンスター選択が行われているか判定 override
	/// </summary>
	/// <param name="profMons">モンスター情報</param>
	/// <returns>true=可能</returns>
	protected override bool _checkSelect(ProfileMonster profMons)
	{
		// モンスター情報がない
		if( profMons == null )
		{
			return false;
		}

		// すでに選んでいたら
		foreach (ProfileMonster profSel in _aSelectMons)
		{
			// An already selected monster passes before any rule below, so those rules never block
			// it.
			if (profMons.m_uniqId == profSel.m_uniqId)
			{
				// 押さなくてよし
				return true;
			}
		}

		// 基礎側選択中
		if(_bSelectBase)
		{
			// 強化できないモンスターであれば
			if(profMons.m_bEnableSynthePupil == false ||
				profMons.m_level >= profMons.m_levelMax ||
				profMons.m_bDead)
			{
				return false;
			}

			// すでに経験値譲渡側に選択されていたら
			foreach(ProfileMonster profAdd in _aAddMonster)
			{
				// Monsters in the committed give list are refused as base unless locked.
				if(profMons.m_uniqId == profAdd.m_uniqId && !profAdd.m_bLock)
				{
					return false;
				}
			}
		}
		// 経験値譲渡選択中
		else
		{
			// トレーニングできないか、キーモンスターなら
			if (profMons.m_bEnableSyntheCoach == false
				|| profMons.m_bLock
				|| profMons.m_bDead
				|| profMons.m_bSlarin)
			{
				return false;
			}

			// 経験値の受け取り側モンスターなら
			if (_baseMonster != null)
			{
				if (profMons.m_uniqId == _baseMonster.m_uniqId)
				{
					return false;
				}
			}

			// すでに10匹選択していたらそれ以上選べない。
			if (_aSelectMons.Count >= 10)
			{
				return false;
			}
		}

		// 問題ない
		return true;
	}

	/// <summary>
	/// 状態更新 override
	/// </summary>
	protected override void _updateStatus()
	{
		ProfileMonster	profMons	= _baseMonster;
		ArrayList		offLockMon	= new ArrayList();

		// The icon shows the pending choice in base mode and the decided base otherwise.
		if( _bSelectBase )
		{
			if( _aSelectMons.Count > 0 )
			{
				profMons = _aSelectMons[0] as ProfileMonster;
			}
		}else
		{
			// In give mode locked monsters are removed from the pending selection.
			foreach (ProfileMonster profMons2 in _aSelectMons) {
				if (!profMons2.m_bLock) {
					offLockMon.Add(profMons2);
				}
			}
			_aSelectMons = offLockMon;
		}
		_updateAddMonsterLockStatus();
		_setMonsterIcon(_wndMc.getChildByTree("baseMc.getExpMonsterMc") as MovieClip, _baseMonsterIcon, profMons);
	}

	/// <summary>
	/// Rebuilds _aAddMonster without locked monsters; the list object is replaced, not emptied.
	/// </summary>
	protected void _updateAddMonsterLockStatus()
	{
		ArrayList offLockMon	= new ArrayList();
		foreach (ProfileMonster profMons2 in _aAddMonster) {
			if (!profMons2.m_bLock) {
				offLockMon.Add(profMons2);
			}
		}
		_aAddMonster = offLockMon;
	}

	/// <summary>
	/// 追加設定 override
	/// </summary>
	/// <param name="item">項目表示情報</param>
	/// <param name="index">モンスタリストのインデックス</param>
	protected override void _setExtraInfo(MonsterSelectItemBase item, int monsterIndex)
	{
		MonsterSynthesizeSelectItem itemEx = item as MonsterSynthesizeSelectItem;
		if( itemEx != null )
		{
			// モンスター情報取得
			ProfileMonster	profMons	= _getProfile(item, monsterIndex);
			if( profMons != null )
			{
				// 選択情報
				bool			bSelect		= false;

				// Rows are marked by the other side: in base mode unlocked committed givers, in
				// give mode the decided base; setSynth turns that into the selection marker.
				if( _bSelectBase )
				{
					// 選択した経験値譲渡側リストを参照して保持側を選択したことにする
					foreach( ProfileMonster myMons in _aAddMonster )
					{
						if( profMons.m_uniqId == myMons.m_uniqId && !myMons.m_bLock )
						{
							bSelect = true;
							break;
						}
					}
				}else
				{
					// 基礎側側リストを参照して保持側を選択したことにする
					if (_baseMonster != null)
					{
						if( profMons.m_uniqId == _baseMonster.m_uniqId )
						{
							bSelect = true;
						}
					}
				}

				// 経験値ラベル設定
				itemEx.setSynth(monsterIndex, _bSelectBase, bSelect);
			}
		}
	}

	/// <summary>
	/// 状態設定 override
	/// </summary>
	/// <param name="infoMc">項目mc</param>
	/// <param name="profMons">プロフィール</param>
	override protected void _setStatus(MovieClip infoMc, ProfileMonster profMons)
	{
		TextControl.setText(infoMc.getChildByTree("MonsNameMc.TextMc"), profMons.m_nick);
		// A_LABEL_RANK is indexed directly by m_rank.
		ZnUtils.StopLabel(infoMc.getChildByName("rankMc"), MonsterCommon.A_LABEL_RANK[profMons.m_rank]);
		infoMc.getChildByName("stamemMc").visible	= profMons.m_bCarriageParty;
		infoMc.getChildByName("KeyiconMc").visible	= profMons.m_bLock;
		
		//ソートの表示/非表示
		DisplayObject sortInfo = infoMc.getChildByNameNullable("sortInfo");
		if (sortInfo != null)
		{
			sortInfo.visible = false;
		}
	}

	/// <summary>
	/// 保持側と強化側の切り替え
	/// </summary>
	/// <param name="bSelectBase">基礎側を保持しているかどうか</param>
	/// <return></return>
	protected void _setSelectBase(bool bSelectBase)
	{
		// 保持
		_bSelectBase	= bSelectBase;
		// Base mode uses mode 2, give mode 1.
		_mode			= _bSelectBase ? 2 : 1;

		// タイトル変更
		TextControl.setIdText(_wndMc.getChildByTree("baseMc.tilteMc.textDt"),
		                      _bSelectBase ? 423 : 424/*文言ID*/);

		// 経験値表示変更
		_wndMc.getChildByTree("baseMc.getExpSelectMc").visible = _bSelectBase;
		// Auto-select is visible and usable only while choosing givers.
		_autoSelectButton.visibleAndEnable(false == _bSelectBase);

		_releaseBaseMonsterIcon();

		if( _baseMonster != null )
		{
			_createBaseMonsterIcon(_baseMonster.m_speciesId);
		}

		// The base slot always reflects the committed _baseMonster at a mode switch, not any
		// earlier pending choice.
		_setMonsterIcon( _wndMc.getChildByTree("baseMc.getExpMonsterMc") as MovieClip, _baseMonsterIcon, _baseMonster);

		// リストに表示するモンスター更新 & モンスターリストを作り直す
		_aSelectMons.Clear();

		if( _bSelectBase )
		{
			if( _baseMonster != null )
			{
				_aSelectMons.Add(_baseMonster);
			}
		}else
		{
			_aSelectMons.AddRange(_aAddMonster);
		}
		setMonsterList( _aDispMons, true );

	}

	/// <summary>
	/// 経験値数を更新する
	/// </summary>
	private void _updateExpInfo(bool bForce = false)
	{
		// Each mode pairs a pending side with a committed one: base mode shows the pending base
		// with committed givers, give mode the committed base with pending givers.
		ProfileMonster profMons  = null;
		if (_bSelectBase)
		{
			profMons = _aSelectMons.Count > 0 ? _aSelectMons[0] as ProfileMonster : null;
		}else
		{
			profMons = _baseMonster;
		}

		// 増加経験値
		var baseList	= _bSelectBase ? _aAddMonster : _aSelectMons;
		// ToArray(typeof(ProfileMonster)) throws InvalidCastException if the list holds anything
		// else.
		var monsterList	= ((ProfileMonster[])baseList.ToArray(typeof(ProfileMonster))).ToList();
		int addExp		= m_calculator.calcAddExp(monsterList);

		// メタンボーナス
		int metanBonus	= m_calculator.calcMetalBonus(monsterList);

		// 更新
		_expInfo.update(profMons, addExp, metanBonus, bForce);
	}

	/// <summary>
	/// モンスター表示関連のセットアップ override
	/// </summary>
	protected override void _setup()
	{
		// _wndMc is read below, so the base setup runs first.
		base._setup();

		// 自動選択ボタンをセットアップ
		_autoSelectButton = new ButtonBase(
			_wndMc.getChildByTree("baseMc.autoSelectBtn"),
			_autoSelectButtonClicked);
		// The button is registered with ButtonManager and in _aButton.
		ButtonManager.getInstance().addButton(_autoSelectButton, 0);
		TextControl.setIdText(_autoSelectButton.movie.getChildByTree("textMc.textDt"), 2459/*文言ID*/);
		_aButton.Add(_autoSelectButton);

		// The base slot starts empty until a base is chosen.
		_setMonsterIcon((_wndMc.getChildByTree("baseMc.getExpMonsterMc") as MovieClip), null, null);

		// 「経験値獲得」と「経験値譲渡」の文言
		TextControl.setIdText(_wndMc.getChildByTree("baseMc.getExpTitleMc.textDt"), 421/*文言ID*/);
		TextControl.setIdText(_wndMc.getChildByTree("baseMc.giveExpTitleMc.textDt"), 422/*文言ID*/);

		// 経験値情報
		_expInfo = new MonsterSynthesizeSelectWindowExpInfo(
			_wndMc.getChildByTree("baseMc.expWindow1Mc") as MovieClip,
			_wndMc.getChildByTree("baseMc.expWindow2Mc") as MovieClip);
	}

	private void _autoSelectButtonClicked(ButtonBase btn, AsPoint pos)
	{
		// Only disables the window and raises the flag for outside code to act on.
		enable(false);
		m_bAutoSelectClicked = true;
	}

	/// <summary>
	/// 項目生成
	/// </summary>
	/// <param name="index">項目番号</param>
	override protected void _createItem(int index)
	{
		MonsterSelectItemBase	item;
		item	= new MonsterSynthesizeSelectItem(index, _itemHeight, _sortId, _cbItemInRange, _cbItemOutRange);

		_addItem(item);
	}

	/// <summary>
	/// モンスターイラストアイコン生成
	/// </summary>
	/// <param name="speciesId">種族ID</param>
	protected void _createBaseMonsterIcon(int speciesId)
	{
		// Creates only when none exists; callers release first to change species.
		if( _baseMonsterIcon == null )
		{
			_baseMonsterIcon	= new MonsterImageIcon(speciesId);
		}
	}

	/// <summary>
	/// モンスターアイコン削除
	/// </summary>
	protected void _releaseBaseMonsterIcon()
	{
		if(_baseMonsterIcon != null) {
			_baseMonsterIcon.release();
		}
		_baseMonsterIcon = null;
	}

	/// <summary>
	/// ソート override
	/// </summary>
	/// <param name="aMonster">ソートするモンスター一覧</param>
	/// <param name="sortId">ソートID</param>
	/// <return>ソート済みのモンスター一覧</return>
	override protected ArrayList _sortMonster(ArrayList aMonster, int sortId)
	{
		// Output order: base, then the other side in selection order, then every remaining monster
		// sorted. Example: base B, others [X, Y], input [A, X, B, C, Y] gives [B, X, Y] then
		// sorted [A, C]. Pinned entries come from the selection lists, so they appear even if
		// absent from aMonster.
		ArrayList			aSort		= new ArrayList();
		ProfileMonster		profBase	= null;
		ArrayList			aOther		= new ArrayList();

		// 保持側がベース
		if (_bSelectBase)
		{
			profBase = _aSelectMons.Count > 0 ? _aSelectMons[0] as ProfileMonster : null;
			aOther.AddRange(_aAddMonster);
		}else
		{
			// 強化側ベース
			profBase = _baseMonster;
			aOther.AddRange(_aSelectMons);
		}

		// 各種ベース追加
		if (profBase != null)
		{
			aSort.Add(profBase);
		}
		if (aOther.Count > 0)
		{
			aSort.AddRange(aOther);
		}

		// ベースと他経験値リストのモンスターを除外したリストをソートするためのリスト
		ArrayList tmpMons = new ArrayList();

		// ベースと他経験値リストIDリストを抽出
		// モンスターをループ
		foreach( ProfileMonster profMons in aMonster )
		{
			// ベースにあれば除外
			if( profBase != null && profBase.m_uniqId == profMons.m_uniqId )
			{
				continue;
			}

			// 他経験値リストで存在したら除外
			bool bOther = false;
			foreach( ProfileMonster prof in aOther )
			{
				if( profMons.m_uniqId == prof.m_uniqId )
				{
					bOther = true;
					break;
				}
			}
			if( bOther )
			{
				continue;
			}

			// ソート対象
			tmpMons.Add(profMons);
		}

		// ソート
		tmpMons = MonsterSorter.sortMons(tmpMons, sortId, false);

		// ソートされたリストをマージ
		aSort.AddRange(tmpMons);

		return aSort;
	}

	/// <summary>
	/// いた数の表示設定
	/// </summary>
	/// <param name="numMc">今いる数を表示に当たるMC</param>
	/// <param name="number">今いる数</param>
	public static void setMonsterNum(MovieClip numMc, int number)
	{
		// n0 shows a single digit, n2 the tens and n1 the ones.
		DisplayObject	byteOneMc = numMc.getChildByName("n0");
		DisplayObject	byteTwoMc = numMc.getChildByName("n1");
		DisplayObject	byteThreeMc = numMc.getChildByName("n2");
		// Frame labels are value plus one, with 0 for a blank digit. For 23 the tens clip gets 3
		// and the ones clip gets 4; for 20 the ones clip gets 1.
		if (number > 9) {
			byteOneMc.visible = false;
			byteTwoMc.visible = true;
			byteThreeMc.visible = true;

			ZnUtils.StopLabel(byteThreeMc, (int)(number / 10) + 1);

			int num = (int)(number % 10) + 1;
			ZnUtils.StopLabel(byteTwoMc, num);
		}else
		{
			byteOneMc.visible = true;
			byteTwoMc.visible = false;
			byteThreeMc.visible = false;

			int num = number;
			if (num != 0) {
				num ++;
			}
			ZnUtils.StopLabel(byteOneMc, num);
		}
	}
}
