/*
 * Draws the overlay on a profile monster icon: a name, level and rank strip, a foot panel, and
 * small badges. The foot panel can show rank, status ailment, HP/MP bars, attack/defense, cost and
 * a skill mark; the badges are new, passive, lock, party/extra title, sex and eat. Each display
 * flag lives in a field, and its setter stores a change and calls the matching _update method.
 * That method picks a frame label from the active flags, then redraws only the values that differ
 * from the cached *_save copies. The constructor records each badge's Y gap to the name strip so
 * that control() can move the strip, the badges and the panel each frame while the scale is
 * interpolated.
 */
using UnityEngine;

/// <summary>
/// The base class MCMonsterIcon supplies the monster clip lifecycle, icon size, centering, coffin
/// display and scale interpolation; this class adds _mipMc as a further child for the overlay.
/// </summary>
public class MCMonsterIconProf : MCMonsterIcon {

	/// HP/MPのアニメーションにかけるフレーム数.ミリ秒ではなくフレーム数.
	protected const int _HPMP_ANIM_FRAME		= 10;
	/// HP/MPのアニメーション後にかけるフレーム数.ミリ秒ではなくフレーム数.
	protected const int _HPMP_ANIM_AFT_FRAME	= 10;
	
	/// モンスターステータスクラス.
	protected ProfileMonster				_profMons;
	/// ステータス表示用のクリップ.
	protected pumpkin.display.MovieClip		_mipMc;
	/// 名前・レベル表示フラグ.
	protected bool							_bDispNameLv;
	/// 名前脇のランク表示フラグ.
	protected bool							_bDispNameSideRank;
	/// ランクアップ可能アイコン表示フラグ.
	protected bool							_bDispRankupIcon;
	/// 新規アイコン表示有効フラグ.
	protected bool							_bEnableNewIcon;
	/// パッシブアイコン表示有効フラグ.
	protected bool							_bPassiveIcon;
	//--- 状態異常表示フラグ
	protected bool							_bDispStatus;
	//--- 状態異常
	protected int							_dstatus;
	//--- HP/MP表示フラグ
	protected bool							_bDispHpMp;
	//--- レアリティの表示フラグ
	protected bool							_bExtreTitleIcon;
	//--- エキストラアイコンタイプ
	protected int							_extraIconType;
	//--- 表示中に変更不可フラグ
	protected bool							_bEnableLockIcon;
	//--- 食事Icon表示フラグ
	protected bool							_bEnableEatIcon;
	//--- 性別Icon表示フラグ
	protected bool							_bEnableSexIcon;
	//--- 階級フラグ
	protected bool							_bDispRank;
	//--- コスト表示フラグ
	protected bool							_bDispCost;
	//--- 攻撃・防御値表示フラグ
	protected bool							_bDispAtkDef;
	//--- 特技有無フラグ
	protected bool							_bEnableHaveSkill;
	//--- 個人でしか設定できない表示フラグ
	protected bool							_bPersonalDisp;
	//--- 名前・レベル表示の移動開始位置Y
	protected float							_interStartNameY;
	//--- 名前・レベル表示の着地位置Y
	protected float							_dispNameY;
	//--- 新規アイコンオフセットY
	protected float							_newOfsY;
	//--- パッシブアイコンオフセットY
	protected float							_passiveOfsY;
	//--- テンパオフセットY
	protected float							_temperOfsY;
	//--- パーティアイコンオフセットY
	protected float							_partyIconOfsY;
	//--- 食事Icon表示オフセットY
	protected float							_eatIconOfsY;
	//--- 性別Icon表示オフセットY
	protected float							_sexIconOfsY;
	//--- 表示中に変更不可アイコンのオフセットY
	protected float							_lockIconOfsY;
	//--- 各種数値表示の移動開始位置Y
	protected float							_interStartFootInfoY;
	//--- 各種数値表示の着地位置Y
	protected float							_dispFootInfoY;
	//--- 各種数値表示の初期Y位置
	protected float							_footInfoOrgY;
	
	//--- 表示中の現在HP
	protected int							_dispNowHp;
	//--- 表示中の最大HP
	protected int							_dispMaxHp;
	//--- 表示中の現在MP
	protected int							_dispNowMp;
	//--- 表示中の最大MP
	protected int							_dispMaxMp;
	//--- アニメーション中のフレーム数
	protected int							_animFrame;
	//--- アニメーション開始時のHP割合
	protected float							_startHpRatio;
	//--- アニメーション開始時のMP割合
	protected float							_startMpRatio;

	//--- 前回表示時のコスト
	protected int							_dispCost_save;
	//--- 前回表示時の現在HP
	protected int							_dispNowHp_save;
	//--- 前回表示時の現在MP
	protected int							_dispNowMp_save;
	//--- 前回表示時の最大HP
	protected int							_dispMaxHp_save;
	//--- 前回表示時の最大MP
	protected int							_dispMaxMp_save;
	//--- 前回表示時の攻撃力
	protected int							_dispTotalAtk_save;
	//--- 前回表示時の防御力
	protected int							_dispTotalDef_save;
	//--- 前回表示時のステータス異常有無フラグ
	protected int							_dispDStatus_save;
	//--- 前回表示時のランク
	protected int							_dispRank_save = -1;

	//-------------------------------------------------------------------------
	/// 生成

	/** コンストラクタ.
	*/
	public MCMonsterIconProf() {
	}

	/** コンストラクタ.
		@param	profMons	モンスターステータスクラス
		@param	bCoffin		棺桶を使うかフラグ
	*/
	public MCMonsterIconProf( ProfileMonster profMons, bool bCoffin ) {
		// Stored first because every _update helper called below reads _profMons; a null profile
		// fails at profMons.m_speciesId.
		_profMons = profMons;
		// By the time construct returns, _mipMc must exist, because the offset reads below use it.
		construct( profMons.m_speciesId, bCoffin );

		// All flags start off, so the update calls at the end hide most parts; _bDispRankupIcon,
		// _bPassiveIcon, _bPersonalDisp and _bEnableSexIcon keep their default false.
		_bDispNameLv		= false;
		_bDispNameSideRank	= false;
		_bDispStatus		= false;
		_bEnableNewIcon		= false;
		_dstatus			= 0;
		_bDispHpMp			= false;
		_extraIconType		= 0;
		_bExtreTitleIcon	= false;
		_bEnableEatIcon		= false;
		_bEnableLockIcon	= false;
		_bDispRank			= false;
		_bDispCost			= false;
		_bDispAtkDef		= false;
		_bEnableHaveSkill	= false;

		// Each badge offset is its authored Y minus the name strip's authored Y, read before
		// _updateInfoY moves anything, so _updateInfoY can keep the same gap. Example: newMc at
		// -120 and nameLvRankMc at -100 give _newOfsY -20, and with _dispNameY -64 the badge lands
		// at -84.
		_newOfsY	= _mipMc.getChildByName("newMc").y	- _mipMc.getChildByName("nameLvRankMc").y;

		_passiveOfsY = _mipMc.getChildByName("passiveMc").y - _mipMc.getChildByName("nameLvRankMc").y;

		_eatIconOfsY = _mipMc.getChildByName("eatMc").y - _mipMc.getChildByName("nameLvRankMc").y;

		_lockIconOfsY = _mipMc.getChildByName("lockMc").y - _mipMc.getChildByName("nameLvRankMc").y;

		_partyIconOfsY = _mipMc.getChildByName("stamemMc").y - _mipMc.getChildByName("nameLvRankMc").y;

		_sexIconOfsY = _mipMc.getChildByName("sexMc").y - _mipMc.getChildByName("nameLvRankMc").y;

		// The panel's authored Y is the base that _calcFootInfoFinishY adds -15 or 30 to.
		_footInfoOrgY = _mipMc.getChildByName("infoMc").y;

		// Prepares the bar clip before updateHpMp draws into it below.
		MonsterCommon.initializeHpMpMc( _mipMc.getChildByTree("infoMc.HpMpBarMc") as pumpkin.display.MovieClip );
		
		// Applies the freshly reset flags to every part once, so the clips match the field state
		// from the start.
		_updateNameLvRank();
		_updateNew();
		_updatePassive();
		_updateDstatus();
		updateHpMp();
		_updatePartyExtraTitleIcon();
		_updateLockIcon();
		_updateFootInfo();
		_updateSexIcon();
	}
	
	/// <summary>
	/// Entry 0 is the overlay's own swf, which _createMonsClip reads to create "MonsterIconMc"; the
	/// other paths come from EffectPinch and MCMonster.
	/// </summary>
	static public System.Collections.ArrayList getSwfPath() {
		return new System.Collections.ArrayList{ 
			"UserInterface/UI_MonsIconProf.swf",
			EffectPinch.getSwfPath(),
			MCMonster.getShadowImagePath() };
	}
	
	/** 解放.
	*/
	public override void	release() {
		// Drops the profile reference, then lets the base class release the clips, including
		// _mipMc through _releaseMonsClip.
		_profMons	= null;
		base.release();
	}
	
	/** モンスターアイコンのサイズ.
	*/
	public override	float	m_iconSize {
		set {
			// Only a real change reaches the base setter.
			if ( _iconSize != value ) {
				base.m_iconSize = value;
			}
		}
	}
	
	/** モンスターアイコンの中心表示フラグ.
	*/
	public override bool	m_bIconCenter {
		set {
			if ( _bIconCenter != value ) {
				base.m_bIconCenter = value;
			}
		}
	}
	
	/** 名前・レベル表示フラグ.
	*/
	public bool				m_bDispNameLv {
		set {
			// Setters in this class follow one pattern: ignore an unchanged value, store it, then
			// redraw only the part it affects.
			if ( _bDispNameLv != value ) {
				_bDispNameLv = value;
				_updateNameLvRank();
			}
		}
		get { return _bDispNameLv; }
	}

	/** 名前脇のランク表示フラグ.
	*/
	public bool				m_bDispNameSideRank {
		set {
			if ( _bDispNameSideRank != value ) {
				_bDispNameSideRank = value;
				_updateNameLvRank();
			}
		}
		get { return _bDispNameSideRank; }
	}
	
	/** ランクアップ可能アイコン表示フラグ.
	*/
	public bool				m_bDispRankupIcon {
		set {
			if ( _bDispRankupIcon != value ) {
				_bDispRankupIcon = value;
				_updateNameLvRank();
			}
		}
		get { return _bDispRankupIcon; }
	}
	
	/** 個人でしか設定できない表示フラグ.
	*/
	public bool				m_bPersonalDisp {
		// Shows personalMc inside the name strip; its text is set empty by _updateNameLv.
		set {
			if( _bPersonalDisp != value ) {
				_bPersonalDisp = value;
				_updateNameLvRank();
			}
		}
		get { return _bPersonalDisp; }
	}
	
	/** 新規アイコン表示フラグ(プレイヤー所持モンスと敵データのみ).
	*/
	public bool				m_bEnableNewIcon {
		// The badge appears only when this flag is on and the profile's m_bNew is set; control()
		// re-checks this every frame.
		set {
			if ( _bEnableNewIcon != value ) {
				_bEnableNewIcon = value;
				_updateNew();
			}
		}
		get { return _bEnableNewIcon; }
	}
	
	/** パッシブアイコン表示フラグ.
	*/
	public bool				m_bEnablePassiveIcon {
		set {
			if ( _bPassiveIcon != value ) {
				_bPassiveIcon = value;
				_updatePassive();
			}
		}
		get { return _bPassiveIcon; }
	}
	
	/** 階級表示フラグ.
	*/
	public bool				m_bDispRank {
		set {
			if (_bDispRank != value) {
				_bDispRank = value;
				_updateFootInfo();
			}
		}
		get {
			return _bDispRank;
		}
	}
	
	/** コスト表示フラグ.
	*/
	public bool				m_bDispCost {
		set {
			if (_bDispCost != value) {
				_bDispCost = value;
				_updateFootInfo();
			}
		}
		get {
			return _bDispCost;
		}
	}

	/** 攻撃・防御値表示フラグ.
	*/
	public bool				m_bDispAtkDef {
		set {
			if ( _bDispAtkDef != value ) {
				_bDispAtkDef = value;
				_updateFootInfo();
			}
		}
		get { return _bDispAtkDef; }
	}
	
	/** 特技有無表示フラグ.
	*/
	public bool				m_bEnableHaveSkill {
		set {
			if ( _bEnableHaveSkill != value ) {
				_bEnableHaveSkill = value;
				_updateFootInfo();
			}
		}
		get { return _bEnableHaveSkill; }
	}
	
	/** 状態異常表示フラグ.
	*/
	public bool				m_bDispStatus {
		// The status shows only when this flag is on and _dstatus is nonzero; that combination
		// also adds "s" to the foot label.
		set {
			if ( _bDispStatus != value ) {
				_bDispStatus = value;
				_updateFootInfo();
			}
		}
		get { return _bDispStatus; }
	}
	
	/** 状態異常.
	*/
	public int				m_dstatus {
		// A nonzero value changes the foot label only while m_bDispStatus is on.
		set {
			if ( _dstatus != value ) {
                _dstatus = value;
				_updateFootInfo();
			}
		}
		get {
			return _dstatus;
		}
	}

	/// <summary>
	/// With bForce, every cached foot value becomes -1, so the next _updateFootInfo redraws rank,
	/// cost, HP/MP, attack/defense and status even when the profile values are unchanged. Without
	/// it, only changed values are redrawn.
	/// </summary>
	public void			updateDstatus( bool bForce = false ) {
		if ( bForce ) {
			_dispRank_save			= -1;
			_dispCost_save			= -1;
			_dispNowHp_save			= -1;
			_dispNowMp_save			= -1;
			_dispMaxHp_save			= -1;
			_dispMaxMp_save			= -1;
			_dispTotalAtk_save		= -1;
			_dispTotalDef_save		= -1;
			_dispDStatus_save		= -1;
		}
		_updateFootInfo();
	}
	
	/** HP/MP表示フラグ.
	*/
	public bool				m_bDispHpMp {
		// _updateFootInfo runs first so the label gains or loses "hm"; updateHpMp then reloads
		// HP/MP from the profile and redraws the bar.
		set {
			if ( _bDispHpMp != value ) {
				_bDispHpMp = value;
				_updateFootInfo();
				updateHpMp();
			}
		}
		get { return _bDispHpMp; }
	}

	/** レアリティの表示フラグ.
	*/
	public bool				m_bExtreTitleIcon {
		set {
			if ( _bExtreTitleIcon != value ) {
				_bExtreTitleIcon = value;
				// Turning the flag on sticks only for a monster in the carriage party, which also
				// sets extra icon type 1 ("stamen"). Otherwise the flag is pushed back to false.
				// Turning it off keeps _extraIconType.
				if ( _bExtreTitleIcon ) {
					if( _profMons.m_bCarriageParty ) {
						setExtraTitleIconType( 1 );
					}else {
						_bExtreTitleIcon = false;
					}
				}
				_updatePartyExtraTitleIcon();
			}
		}
		get { return _bExtreTitleIcon; }
	}
	
	/** エキストラアイコンタイプの設定.
	*/
	public void				setExtraTitleIconType( int type ) {
		// type indexes the label table in _updatePartyExtraTitleIcon: 0 hides the badge, and 1 to
		// 3 pick a label.
		if ( _extraIconType != type ) {
			_extraIconType = type;
			_updatePartyExtraTitleIcon();
		}
	}
	
	/** 表示中に変更不可フラグ.
	*/
	public bool				m_bEnableLockIcon {
		set {
			if ( _bEnableLockIcon != value ) {
				_bEnableLockIcon = value;
				_updateLockIcon();
			}
		}
		get { return _bEnableLockIcon; }
	}
	/** 性別表示フラグ.
	*/
	public bool				m_bEnableSexIcon {
		set {
			if ( _bEnableSexIcon != value ) {
				_bEnableSexIcon = value;
				_updateSexIcon();
			}
		}
		get { return _bEnableSexIcon; }
	}
	
	/** 表示する形式フラグ.
	@param	bDispRank		階級を表示するかフラグ
	@param	bDispStatus		状態異常を表示するかフラグ
	@param	bDispHpMp		HP/MPを表示するかフラグ
	@param	bDispAtkDef		攻撃/防御を表示するかフラグ
	@param	bDispConst		コストを表示するかフラグ
	@param	bEnableHaveSkill		持ってる特技を表示するかフラグ
	*/
	public void	setFootDisp( bool bDispRank, bool bDispStatus, bool bDispHpMp, bool bDispAtkDef, bool bDispConst, bool bEnableHaveSkill ) {
		// Writes the fields directly instead of using the setters, so the foot panel is relabeled
		// once rather than once per flag. The HP/MP values are not reloaded from the profile here.
		_bDispRank		= bDispRank;
		_bDispStatus	= bDispStatus;
		_bDispHpMp		= bDispHpMp;
		_bDispAtkDef	= bDispAtkDef;
		_bDispCost		= bDispConst;
		_bEnableHaveSkill	= bEnableHaveSkill;
		_updateFootInfo();
	}
	
	/** HP/MPゲージ表示更新.
	*/
	public void				updateHpMp() {
		// Copies the profile values into the _disp fields that _updateHpMp compares with the saved
		// copies. The bar is redrawn only if one of the four changed or the caches were reset.
		_dispNowHp	= _profMons.m_nowHp;	// アニメーションで動かす現在表示中のHP
		_dispMaxHp	= _profMons.m_totalHp;	// アニメーションで動かす現在表示中の最大HP
		_dispNowMp	= _profMons.m_nowMp;	// アニメーションで動かす現在表示中のMP
		_dispMaxMp	= _profMons.m_totalMp;	// アニメーションで動かす現在表示中の最大MP

		// HPMPの再反映
		_updateHpMp();
	}

	/** 描画に関連するスケール関しを更新.
	*/
	public override void	updateDrawScale() {
		// Refreshes both landing positions after the base scale update so that _startInterScale
		// and _updateInfoY start from current targets.
		base.updateDrawScale();
		_dispNameY		= _calcNameFinishY();
		_dispFootInfoY	= _calcFootInfoFinishY();
	}
	
	/// 更新.
	public override void	control( bool bPause ) {
		// Refreshed from the profile every frame, ahead of base.control.
		_specificScale			= _profMons.m_specificScale;
		
		base.control( bPause );
		// The new and lock badges follow the profile flags m_bNew and m_bLock, so they are
		// re-evaluated each frame; _updateInfoY then repositions the strip, badges and panel.
		_updateNew();
		_updatePartyExtraTitleIcon();
		_updateLockIcon();
		_updateInfoY();
	}
	
	/** 棺桶を使うかを設定.
	*/
	public override void	setDispCoffin( bool bCoffin ) {
		// An unchanged coffin setting does nothing. On a change, the parts are redrawn, with HP/MP
		// reloaded from the profile last.
		if ( _bCoffin != bCoffin ) {
			base.setDispCoffin( bCoffin );
			
			_updateNameLvRank();
			_updateNew();
			_updatePassive();
			_updateDstatus();
			_updatePartyExtraTitleIcon();
			_updateLockIcon();
			_updateFootInfo();
			updateHpMp();
		}
	}

	/// モンスター画像クリップ作成.
	protected override void	_createMonsClip() {
		base._createMonsClip();
		// The overlay is created after the base clip and added as this icon's child; the eat badge
		// starts hidden.
		_mipMc = ResourceManager.getInstance().createResource( "MonsterIconMc", getSwfPath()[0] as string ) as pumpkin.display.MovieClip;
		_mipMc.getChildByName( "eatMc" ).visible		= false;	// 食事中のみ表示させるので非表示に.
		
		addChild( _mipMc );
	}
	
	/// モンスター画像クリップ解放.
	protected override void	_releaseMonsClip() {
		if ( _mipMc != null ) {
			// Detaches the clip from its parent before dropping it; the null check lets this run
			// when no clip was created.
			_mipMc.parent.removeChild( _mipMc );
			_mipMc	= null;
		}
		base._releaseMonsClip();
	}
	
	/// 補間大きさ変更の開始.
	protected override void	_startInterScale() {
		// Records the current name and panel Y as start points, and _updateInfoY blends from them
		// toward the new landing positions.
		base._startInterScale();
		_interStartNameY		= _dispNameY;
		_interStartFootInfoY	= _dispFootInfoY;
	}
	
	/// 名前などの情報Y表示位置の計算を行う
	protected void		_updateInfoY() {
		// 着地位置の計算
		float nameY			= _calcNameFinishY();
		float footInfoY		= _calcFootInfoFinishY();
		// 着地位置反映
		_dispNameY			= nameY;
		_dispFootInfoY		= footInfoY;

		// 補間INならここで値を戻す
		if ( _bScaleInter ) {
			int		interF	= _scaleInterFrame - _interFrame;
			switch ( _scaleInterType ) {
			case 1:		// 曲線補間
				// Curve blend: ratio = 1 - 0.5^interF, so interF 0, 1, 2, 3 give 0, 0.5, 0.75,
				// 0.875, and each frame covers half the remaining distance.
				float ratio		= 1.0f - Mathf.Pow( 0.5f, interF );
				_dispNameY		= Interpolate.getRatioN( _interStartNameY, nameY, ratio );
				_dispFootInfoY	= Interpolate.getRatioN( _interStartFootInfoY, footInfoY, ratio );
				break;
			case 2:		// 直線補間
				// Type 2 hands the frame range 0 to _scaleInterFrame and interF to
				// Interpolate.GetF. Any other type leaves the unblended landing positions.
				_dispNameY		= Interpolate.GetF( 0, _scaleInterFrame, _interStartNameY, nameY, 0.0f, interF );
				_dispFootInfoY	= Interpolate.GetF( 0, _scaleInterFrame, _interStartFootInfoY, footInfoY, 0.0f, interF );
				break;
			}
		}
		
		// 各表示に反映
		_mipMc.getChildByName("nameLvRankMc").y	= _dispNameY;
		_mipMc.getChildByName("newMc").y			= _dispNameY + _newOfsY;
		_mipMc.getChildByName("passiveMc").y		= _dispNameY + _passiveOfsY;
		_mipMc.getChildByName("eatMc").y			= _dispNameY + _eatIconOfsY;
		_mipMc.getChildByName("lockMc").y			= _dispNameY + _lockIconOfsY;
		_mipMc.getChildByName("stamemMc").y			= _dispNameY + _partyIconOfsY;
		_mipMc.getChildByName("sexMc").y			= _dispNameY + _sexIconOfsY;
		_mipMc.getChildByName("infoMc").y			= _dispFootInfoY;
	}
	
	/// 名前の表示Y位置計算.
	protected float		_calcNameFinishY() {
		// In icon mode the strip sits one icon size above the origin (size 64 gives -64).
		// Otherwise, the caption Y is scaled by the final draw scale.
		if ( _bIcon ) {
			return -_iconSize;
		}
		return m_captionY * calcDrawFinishScale();
	}
	
	/// HPバーなど表示Y位置計算.
	protected float		_calcFootInfoFinishY() {
		// Only an icon that is also centered lifts the panel 15 above its authored Y; every other
		// case drops it 30 below. Example: an authored Y of 100 gives 85 or 130.
		if ( _bIcon  &&  _bIconCenter) {
			return _footInfoOrgY + -15;
		}
		return _footInfoOrgY + 30;
	}
	
	/// 新規アイコン更新.
	protected void		_updateNew() {
		// The clip is stopped on its "new" label only when the badge is shown.
		_mipMc.getChildByName( "newMc" ).visible		= _bEnableNewIcon  &&  _profMons.m_bNew;
		if ( _mipMc.getChildByName( "newMc" ).visible ) {
			ZnUtils.StopLabel( _mipMc.getChildByName( "newMc" ), "new" );
		}
	}

	/// パーティ及びレア度Icon更新.
	protected void		_updatePartyExtraTitleIcon() {
		// Hidden when no type is set or the flag is off.
		if ( _extraIconType == 0 || !_bExtreTitleIcon ) {
			_mipMc.getChildByName( "stamemMc" ).visible	= false;
		}else {
			// 種類毎にラベルテーブル作っておいて探すように
			string[]	aLabel	= new string[]{ string.Empty, "stamen", "league", "return", };
			ZnUtils.StopLabel( _mipMc.getChildByName( "stamemMc" ), aLabel[_extraIconType] );
			_mipMc.getChildByName( "stamemMc" ).visible	= true;
		}
	}
	
	//----パッシブアイコン更新
	protected void		_updatePassive() {
		// Needs both the flag and a passive skill on the profile.
		if( _profMons.hasPassiveSkill() && _bPassiveIcon ) {
			_mipMc.getChildByName("passiveMc").visible = true;
		}else {
			_mipMc.getChildByName("passiveMc").visible = false;
		}
	}

	//----ロック中更新
	protected void		_updateLockIcon() {
		// The label is stopped even while hidden, and the badge shows only with the flag on and
		// the profile locked.
		ZnUtils.StopLabel( _mipMc.getChildByName( "lockMc" ), "lock" );
		_mipMc.getChildByName( "lockMc" ).visible = _bEnableLockIcon && _profMons.m_bLock;
	}
	
	/// 性別アイコン更新.
	protected void		_updateSexIcon() {
		_mipMc.getChildByName( "sexMc" ).visible	= _bEnableSexIcon;
		// The sex label is set even while hidden, so turning the flag on shows the right frame.
		ZnUtils.StopLabel( _mipMc.getChildByName( "sexMc" ), MonsterCommon.getSexLabel( _profMons.m_sex, false ) );
	}
	
	/// 名前・レベル・レア度表示更新.
	private void		_updateNameLvRank() {
		// A null label means neither the name-side rank nor name/level is on, so the whole strip
		// hides and its sub-parts are left untouched.
		string	label	= _decideNameLvRankLabel();
		bool	bVisible	= label != null;
		_mipMc.getChildByName("nameLvRankMc").visible = bVisible;
		if ( bVisible ) {
			// The clip jumps only when the label differs, so repeated calls stay on the same
			// frame.
			if ( (_mipMc.getChildByName("nameLvRankMc") as pumpkin.display.MovieClip).currentLabel != label ) {
				ZnUtils.StopLabel( _mipMc.getChildByName("nameLvRankMc"), label );
			}
			_updateNameSideRank();
			_updateRank();
			_updateNameLv();
			_updateRankupIcon();
		}
	}
	
	/// <summary>
	/// The label is built from the enabled parts in a fixed order, "r" then "nl": both flags give
	/// "r_nl", name/level alone gives "nl", and neither gives null.
	/// </summary>
	private string		_decideNameLvRankLabel() {
		System.Collections.ArrayList	aParts	= new System.Collections.ArrayList{};
		
		if ( _bDispNameSideRank ) {
			aParts.Add( "r" );
		}
		if ( _bDispNameLv ) {
			aParts.Add( "nl" );
		}
		if ( aParts.Count == 0 ) {
			return null;
		}
		return AScomp.join( aParts, "_" );
	}

	/// 名前・レベル更新.
	private void		_updateNameLv() {
		if ( m_bDispNameLv ) {
			// The text is the nickname, then "Lv:" and the display level, for example a level-12
			// monster gives "<nick> Lv:12".
			TextControl.setText( _mipMc.getChildByTree("nameLvRankMc.nameLvMc.textDt"), Printf.printf( "%s Lv:%s", _profMons.m_nick, _profMons.m_dispLevel ) );
		}
		// The personal clip's visibility follows _bPersonalDisp on every strip update, and its
		// text is cleared when shown.
		_mipMc.getChildByTree("nameLvRankMc.personalMc").visible = _bPersonalDisp;
		if ( _bPersonalDisp ) {
			TextControl.setText( _mipMc.getChildByTree("nameLvRankMc.personalMc.textDt"), string.Empty );
		}
	}
	
	/// 名前脇の階級 表示更新.
	private void		_updateNameSideRank() {
		if ( _bDispNameSideRank ) {
			// m_rank indexes MonsterCommon.A_LABEL_RANK, so it must lie within that table.
			ZnUtils.StopLabel( _mipMc.getChildByTree("nameLvRankMc.rankMc"), MonsterCommon.A_LABEL_RANK[_profMons.m_rank] );
			MonsterCommon.setupTextCapRank( _mipMc.getChildByTree("nameLvRankMc.rankMc"), _profMons.m_capRank );
		}
	}
	
	/// ランクアップアイコン更新.
	private void		_updateRankupIcon() {
		// The badge is shown only when the flag is on and the profile reports that a rank-up is
		// possible.
		_mipMc.getChildByTree("nameLvRankMc.rankUpIconMc").visible = _bDispRankupIcon  &&  _profMons.isCanRankup(false, false);
	}

	/// 足下 表示更新.
	protected void		_updateFootInfo() {
		// A null label hides the whole panel and skips every value redraw.
		string	label	= _decideFootInfoLabel();
		bool	bVisible	= label != null;
		_mipMc.getChildByName("infoMc").visible = bVisible;
		if ( bVisible ) {
			if ( (_mipMc.getChildByName("infoMc") as pumpkin.display.MovieClip).currentLabel != label ) {
				// A new frame may show fields that were never filled, so every cache is reset to
				// -1 to force each visible value to redraw below.
				ZnUtils.StopLabel( _mipMc.getChildByName("infoMc"), label );
				// 必ず表示更新する仕様とする.
				_dispRank_save			= -1;
				_dispCost_save			= -1;
				_dispNowHp_save			= -1;
				_dispNowMp_save			= -1;
				_dispMaxHp_save			= -1;
				_dispMaxMp_save			= -1;
				_dispTotalAtk_save		= -1;
				_dispTotalDef_save		= -1;
				_dispDStatus_save		= -1;
				
			}
			// Each helper redraws only if its flag is on and its value differs from its cache.
			_updateRank();
			_updateDstatus();
			_updateHpMp();
			_updateAtkDef();
			_updateCost();
		}
	}
	
	/// <summary>
	/// The parts come in a fixed order, r, s, hm, ad, w, sk; for example, rank plus HP/MP gives
	/// "r_hm". "sk" is added only when the profile actually has a skill.
	/// </summary>
	protected string	_decideFootInfoLabel() {
		System.Collections.ArrayList	aParts	= new System.Collections.ArrayList{};
		
		if ( _bDispRank ) {
			aParts.Add( "r" );	// 階級
		}
		if ( _bStatusVisible ) {
			aParts.Add( "s" );	// ステータス異常
		}
		if ( _bDispHpMp ) {
			aParts.Add( "hm" );	// HP/MP
		}
		if ( _bDispAtkDef ) {
			aParts.Add( "ad" );	// 攻撃/防御
		}
		if ( _bDispCost ) {
			aParts.Add( "w" );	// ウェイト.
		}
		if ( _bEnableHaveSkill  &&  _profMons.m_bHaveSkill ) {
			aParts.Add( "sk" );
		}
		if ( aParts.Count == 0 ) {
			return null;	// 何も表示しない.
		}
		return AScomp.join( aParts, "_" );
	}
	
	/// 階級 表示更新.
	protected void		_updateRank() {
		// The cache lets the rank label and cap text be set only when the rank changes.
		if ( _bDispRank  &&  _dispRank_save != _profMons.m_rank ) {
			ZnUtils.StopLabel( _mipMc.getChildByTree("infoMc.rankMc"), MonsterCommon.A_LABEL_RANK[_profMons.m_rank] );
			MonsterCommon.setupTextCapRank( _mipMc.getChildByTree("infoMc.rankMc"), _profMons.m_capRank );
			_dispRank_save	= _profMons.m_rank;
		}
	}
	
	/// コスト 表示更新.
	protected void		_updateCost() {
		// The cost is redrawn only when it differs from the last drawn value.
		if ( _bDispCost  &&  _dispCost_save != _profMons.m_cost ) {
			TextControl.setTextGradation( _mipMc.getChildByTree("infoMc.costMc.gradMc"), _profMons.m_cost.ToString(), false, true );
			_dispCost_save		= _profMons.m_cost;
		}
	}
	
	/// Hp/Mp 表示更新.
	protected void		_updateHpMp() {
		if ( _bDispHpMp ) {
			// The bar is redrawn when any of the four displayed values differs from the one last
			// drawn.
			if ( _dispNowHp_save != _dispNowHp  ||  _dispNowMp_save != _dispNowMp  ||  _dispMaxHp_save != _dispMaxHp  ||  _dispMaxMp_save != _dispMaxMp ) {
				MonsterCommon.updateHpMpMc( _mipMc.getChildByTree("infoMc.HpMpBarMc"), _dispNowHp, _dispMaxHp, _dispNowMp, _dispMaxMp );
				_dispNowHp_save	= _dispNowHp;
				_dispNowMp_save	= _dispNowMp;
				_dispMaxHp_save	= _dispMaxHp;
				_dispMaxMp_save	= _dispMaxMp;
			}
		}
	}

	/// 攻撃 防御 表示更新.
	protected void		_updateAtkDef() {
		if ( _bDispAtkDef ) {
			if ( _dispTotalAtk_save != _profMons.m_totalAtk  ||  _dispTotalDef_save != _profMons.m_totalDef ) {
				string	atkString	= _profMons.m_totalAtk.ToString();
				string	defString	= _profMons.m_totalDef.ToString();
				
				// 値が大きい方に合わせて調整する.
				int	zenkautoMaxLen		= ZnUtils.max( atkString.Length, defString.Length ) + 1;
				atkString			= ZnUtils.str2zenkaku( ZnUtils.addSpace( atkString, zenkautoMaxLen, false ) );
				defString			= ZnUtils.str2zenkaku( ZnUtils.addSpace( defString, zenkautoMaxLen, false ) );
			
				string	atkCaption	= "攻";
				string	defCaption	= "守";
				atkCaption			= ZnUtils.str2zenkaku( ZnUtils.addSpace( atkCaption, zenkautoMaxLen, true ) );
				defCaption			= ZnUtils.str2zenkaku( ZnUtils.addSpace( defCaption, zenkautoMaxLen, true ) );
				
				// statusMc and valueMc are also written by _updateDstatus, which _updateFootInfo
				// calls first, so with both parts on this attack text is the last one written.
				TextControl.setTextGradation(	_mipMc.getChildByTree("infoMc.statusMc"), atkCaption,	false, true );
				TextControl.setTextGradation(	_mipMc.getChildByTree("infoMc.valueMc"), atkString,	false, true );
				TextControl.setTextGradation(	_mipMc.getChildByTree("infoMc.status2Mc"), defCaption,	false, true );
				TextControl.setTextGradation(	_mipMc.getChildByTree("infoMc.value2Mc"), defString,	false, true );

				_dispTotalAtk_save	= _profMons.m_totalAtk;
				_dispTotalDef_save	= _profMons.m_totalDef;
			}
		}
	}

	/// ステータス異常の表示か
	protected bool			_bStatusVisible {
		get {
			// Needs both the flag and a nonzero ailment code.
			return _bDispStatus  &&  _dstatus != 0;
		}
	}
		
	/// DSTATUS 表示更新.
	protected void		_updateDstatus() {
		bool	bStatus	= _bStatusVisible;
		// Skipped while the status is hidden or the ailment code matches the one last drawn.
		if ( bStatus  &&  _dispDStatus_save != _dstatus ) {
			string	statusLabel	= MonsterCommon.getDStatusTitle( _dstatus );
			string	statusVal	= MonsterCommon.getDStatusParam( _dstatus, _profMons );
			
			TextControl.setTextGradation( _mipMc.getChildByTree("infoMc.statusMc"), statusLabel, false, true );
			TextControl.setTextGradation( _mipMc.getChildByTree("infoMc.valueMc"), statusVal, false, true );
			_dispDStatus_save	= _dstatus;
		}
	}

	
}
