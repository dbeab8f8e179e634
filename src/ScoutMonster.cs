/*
 * Manages one monster candidate on the scout screen: its icon, a status panel with name, rank and
 * buttons, a ScoutMeter, and a list of food items that raise the scout percentage. The constructor
 * only stores data. setup() must follow to create the icon, attach the meter and build the panel,
 * and control() must then run every frame to advance the icon, meter, attached animation, appear
 * sequence, horizontal move and smoke effect. addItem and delItem recompute the total from the
 * starting percentage and push it to the meter. Button presses report the profile's unique id
 * through the callbacks given to setup.
 */
using UnityEngine;

using System.Collections;

using pumpkin.display;
using pumpkin.display2;
using pumpkin.swf;
using pumpkin.geom;

// --------------------------------------------------------------
// 最終済みステータス処理クラス
// --------------------------------------------------------------
public class ScoutMonster {
	/// <summary>
	/// States of the appear sequence; -1 in _appearPhase means no sequence has been started.
	/// </summary>
	private	const	int			_APPEAR_PHASE_START	= 0;
	private	const	int			_APPEAR_PHASE_SHAKE	= 1;
	private	const	int			_APPEAR_PHASE_END	= 2;
	/// <summary>
	/// Width of the horizontal band, centred on the monster, inside which isHit tests at all.
	/// </summary>
	private	const	float		SELECT_HIT_RANGE	= 320;
	private	ProfileMonster		_profile;
	/// <summary>
	/// Starting scout percentage before any item; _getPer folds the items onto it.
	/// </summary>
	private	float				_per;
	private	int					_appearPhase		= -1;
	private	int					_moveCount;
	private MonsterIconProf 	_monster;	// モンスター
	private	MovieClip			_statusMc;
	private	MovieClip			_resultMc;
	private	bool				_bWindowVisible;
	// エフェクト
	private MovieClip			_animeMc;
	private ScoutMeter			_scoutMeter;
	/// <summary>
	/// Holds ScoutItemMeat entries in the order they were added; several entries with the same spec
	/// are allowed.
	/// </summary>
	private	ArrayList			_aItemPer;			// アイテム群のパーセント
	// アイテム後の予想データ
	protected int					_foodEffectType;
	/// <summary>
	/// The food effect type and value are passed to every addAvg call in _getPer; both default to
	/// -1.
	/// </summary>
	protected int					_foodEffectValue;

	// ステータス予想
	ScoutFutureStatus			_futureStatus;


	// ボタン
	ButtonBase					_monsBtn;
	ButtonBase					_selectBtn;
	public	delegate	void	SelectCallback( int	uniqueId );
	SelectCallback				_cbSelect;
	ButtonBase					_propatyBtn;
	public	delegate	void	PropatyCallback( int	uniqueId );
	PropatyCallback				_cbPropaty;

	// エフェクト
	protected	EffectSmokeProf	_effSmoke;
	bool			_bResultShake;
	bool			_bMonsStay;

	// モンスター移動
	private	AsPoint		_defPos;
	private	AsPoint		_movePos;
	/// <summary>
	/// -1 means no move is running; startMove sets it to the length of the move in frames.
	/// </summary>
	private	int			_moveFrame	= -1;
	// --------------------------------
	// 初期化
	// --------------------------------
	public ScoutMonster(ProfileMonster profile=null, float per=0, Hashtable futureStatus=null, int effectType=-1, int effectValue=-1) {
		_profile	= profile;
		_per		= per;
		
		_futureStatus = new ScoutFutureStatus();
		_futureStatus.setNetData(futureStatus);
		
		// ウインドウ表示管理
		_bWindowVisible	= false;
		
		// ボタン
		_monsBtn		= null;
		_selectBtn		= null;
		_propatyBtn		= null;
		
		// エフェクト
		_effSmoke		= null;
		
		// アイテム
		_aItemPer		= new ArrayList();
		
		// ステータス
		_foodEffectType		= effectType;
		_foodEffectValue	= effectValue;
	}

	// --------------------------------
	// プロパティ呼び出し
	// --------------------------------
	public ProfileMonster	m_profile	{ get { return _profile; } }
	public MonsterIconProf	m_monster	{ get { return _monster; } }
	/// <summary>
	/// Dereferences _monster, so it throws if setup has not run yet.
	/// </summary>
	public MovieClip		m_mc		{ get { return _monster.getMc(); } }
	public string			m_nick		{ get { return _profile.m_nick; } }
	public MovieClip		m_statusMc	{ get { return _statusMc; } }
	public ScoutMeter		m_scoutMeter{ get { return _scoutMeter; } }
	/// <summary>
	/// Returns a shallow copy: callers can't change this list's membership, though the entries
	/// themselves are shared.
	/// </summary>
	public ArrayList		m_aItem		{ get { return _aItemPer.Clone() as ArrayList; } }
	public	ScoutFutureStatus	m_futureStatus	{ get { return _futureStatus; } }
	
	
	// --------------------------------
	// TL用
	// --------------------------------
	public static ArrayList getRegistFileNameArray() {
		// While tutorial resources are loading, no smoke assets are requested.
		if ( ResourceManager.getInstance().m_bTutorialResourceLoad == true) {
			return new ArrayList();
		}
		return EffectSmokeProf.getRegistFileNameArray();
	}

	// --------------------------------
	// 終了
	// --------------------------------
	public void release() {

		// エフェクト
		if (_effSmoke != null) {
			_effSmoke.release();
			_effSmoke = null;
		}
		// ボタン
		if (_propatyBtn != null) {
			_propatyBtn.release();
			_propatyBtn = null;
		}
		
		// ボタン
		if ( _monsBtn != null ) {
			_monsBtn.release();
			_monsBtn = null;
		}
		
		// ボタン
		if ( _selectBtn != null ) {
			_selectBtn.release();
			_selectBtn = null;
		}
		
		// ステータスMcはパーティクル側で削除
		if (_monster != null) {
			_monster.release();
		}
	}

	// --------------------------------
	// 初期化
	// --------------------------------
	public void setup(MovieClip statusMc, MovieClip resultMc, ScoutMeter scoutMeter, SelectCallback cbSelect, PropatyCallback cbPropaty) {
		_statusMc		= statusMc;
		_resultMc		= resultMc;
		
		// モンスター
		_monster		= new MonsterIconProf( _profile );
		_monster.setMotion( "stay" );

		// メーター
		_scoutMeter		= scoutMeter;
		
		_cbSelect		= cbSelect;
		_cbPropaty		= cbPropaty;

		// Builds the panel contents and buttons, which needs _statusMc, assigned just above.
		updateStatus();
	}

	// -------------------------------------
	// 描画
	// -------------------------------------
	public void updateStatus() {
		// ステータス
		if (_profile != null) {
			MovieClip	infoMc	= _statusMc.getChildByTree("miniInfoMc.miniInfoAnimMc") as MovieClip;
			TextControl.setText( _statusMc.getChildByTree("LvNameMc.textDt"),		Printf.printf( "%sLv%s", m_nick, m_profile.m_dispLevel), false, true );
			// The frame number is one more than the profile value, so rank 0 selects frame 1; sex
			// is handled the same way.
			ZnUtils.StopLabel( infoMc.getChildByName("rankMc"),			m_profile.m_rank	+ 1);
			ZnUtils.StopLabel( infoMc.getChildByName("sexMc"),			m_profile.m_sex		+ 1 );
			// Message ids indexed by the species' tactical form, so that value has to be 0 to 3.
			ArrayList tacticalFormMessageList = new ArrayList();
			tacticalFormMessageList.Add(72); // 攻撃タイプ
			tacticalFormMessageList.Add(73); // 防御タイプ
			tacticalFormMessageList.Add(74); // スピードタイプ
			tacticalFormMessageList.Add(75); // スピリットタイプ
			TextControl.setText( infoMc.getChildByTree("statusMc.textMc.textDt"),	MessageManager.getInstance().getMessage(54), false, true );
			TextControl.setText( infoMc.getChildByTree("valueMc.textMc.textDt"),	MessageManager.getInstance().getMessage((int)tacticalFormMessageList[m_profile.m_profSpecies.m_tacticalForm])  , false, true );
			TextControl.setText( infoMc.getChildByTree("costMc.textMc.textDt"),		m_profile.m_cost.ToString(), false, true );
			infoMc.getChildByName("skillMc").visible		= m_profile.m_bHaveSkill;
			infoMc.getChildByName("HiLvIconMc").visible		= m_profile.m_level > 1;
			infoMc.getChildByName("newMc").visible			= m_profile.m_bNew;
			// Both the icon button and the invite button route to _cbSelectMons; the invite button
			// stays hidden until setMonsBtn(true).
			_monsBtn	= new ButtonBase( _statusMc.getChildByName("monsSelectBtn"), _cbSelectMons );
			_selectBtn	= new ButtonBase( _statusMc.getChildByName("invitetBtn"),	 _cbSelectMons );
			_selectBtn.visible(false);
			_propatyBtn	= new ButtonBase( _statusMc.getChildByName("monsDetailBtn"), _cbPropatyMons );
			TextControl.setText( _statusMc.getChildByTree("monsDetailBtn.textMc.textDt"), MessageManager.getInstance().getMessage(18), false, true );
			// The detail button starts unregistered and hidden.
			setPropatyBtn(false,false);
		}
	}

	// -------------------------------------
	// モーション設定
	// -------------------------------------
	public void setMotion(string label) {
		_monster.setMotion(label,false);
	}

	// -------------------------------------
	// すべて
	// -------------------------------------
	public void control() {
		if (_monster != null) {
			_monster.control();
		}
		if (_scoutMeter != null) {
			_scoutMeter.control();
		}

		// Each of these steps returns at once when its state is idle, so calling control() every
		// frame costs little when nothing is running.
		_controlAnime();
		_controlAppear();
		_controlMove();
		
		// エフェクト
		if (_effSmoke != null) {
			_effSmoke.control();
		}
	}
	
	// --------------------------------
	// ステータス表示 
	// bVisible	: ステータス表示=true
	// --------------------------------
	public void visibleStatus(bool bVisible, bool bWindowVisible) {
		_statusMc.visible	= bVisible;
		// The in/out label plays only when the requested window flag differs from the stored one;
		// bVisible picks which label plays.
		if( _bWindowVisible != bWindowVisible ) {
			if (bVisible == true) {
				ZnUtils.playLabel( _statusMc.getChildByName("miniInfoMc"), "in");
			} else {
				ZnUtils.playLabel( _statusMc.getChildByName("miniInfoMc"),"out");
			}
		}
	}
	

	// -------------------------------------
	// 登場アニメ設定
	// -------------------------------------
	public void startAppear(AsPoint defPos) {
		m_statusMc.x	= defPos.x;
		m_statusMc.y	= defPos.y;
		// Starts the state machine that _controlAppear advances; it only proceeds once the panel's
		// 'in' timeline reaches a 'shake' label.
		_appearPhase	= _APPEAR_PHASE_START;
		_bResultShake	= false;
		_bMonsStay		= false;
		ZnUtils.playLabel( _statusMc, "in" );
	}
	public bool isEndAppear() {
		return (_appearPhase == _APPEAR_PHASE_END);
	}
	// -------------------------------------
	// 登場アニメ
	// -------------------------------------
	private void _controlAppear() {
		// 初手
		if( _appearPhase == -1 ) {
			return;
		}
		// 振れループ
		switch(_appearPhase) {
			case	_APPEAR_PHASE_START:
				// Waits for the panel timeline to reach 'shake'. Without a result clip, the result
				// half counts as done at once.
				if( AScomp.currentFrameLabel( _statusMc ) == "shake" ) {
					if( _resultMc != null ) {
						ZnUtils.playLabel( _resultMc, "shake" );
						AsSoundManager.getInstance().playSe(31);
					} else {
						_bResultShake	= true;
					}
					_appearPhase	= _APPEAR_PHASE_SHAKE;
				}
				break;
			case	_APPEAR_PHASE_SHAKE:
				// When _resultMc is null, _bResultShake is already true, so the short-circuit
				// keeps the null clip from being read.
				if( _bResultShake == false &&
					AScomp.currentFrameLabel( _resultMc ) == "pause" ) {
					ZnUtils.StopLabel( _resultMc, "end2" );
					_bResultShake	= true;
				}
				if( _bMonsStay == false &&
					AScomp.currentFrameLabel( _statusMc ) == "stay" ) {
					// Each clip is stopped once on its label; the flags stop this from repeating
					// and record which half has finished.
					ZnUtils.StopLabel( _statusMc, "stay" );
					_bMonsStay	= true;
				}
				// END is reached only after both the result clip and the panel have settled, in
				// either order.
				if(_bResultShake == true &&
					_bMonsStay == true ) {
					_appearPhase	= _APPEAR_PHASE_END;
				}
				break;
		}
	}
	
	// -------------------------------------
	// 移動設定
	// -------------------------------------
	public void startMove( AsPoint pos, int frame ) {
		_movePos	= pos;
		// The move starts from the panel's current position; only x is interpolated and y stays
		// where it is.
		_defPos		= new AsPoint( m_statusMc.x, m_statusMc.y );
		_moveCount	= 0;
		_moveFrame	= frame;
	}
	public bool isEndMove() {
		return (_moveFrame == -1);
	}
	// -------------------------------------
	// 移動
	// -------------------------------------
	private void _controlMove() {
		// 終了
		if( _moveFrame == -1 ) {
			return;
		}
		
		// Interpolates x between the start and the target over frames 0 to _moveFrame, at the
		// current count.
		float	work	= Interpolate.GetF( 0, _moveFrame, _defPos.x, _movePos.x, 0, _moveCount );
		m_statusMc.x		= work;
		
		// 終了
		if( _moveCount > _moveFrame ) {
			_moveFrame	= -1;
			_moveCount	= 0;
		}
		// Advances by the elapsed frame count truncated to int, so a slow frame moves further
		// along the path.
		_moveCount += (int)ASutil.GetProgressFrame();
	}
	
	// -------------------------------------
	// メーター表示(パーセント半分で.メーター基礎位置)
	// -------------------------------------
	public void visibleMeter(bool bVisible) {
		if( bVisible == true ) {
			// Before the meter is shown, it is rebased on the current item total, which also hides
			// any delta readout.
			setBasePer();
		}
		_scoutMeter.visible( bVisible );
	}
	
	// -------------------------------------
	// ネーム表示
	// -------------------------------------
	public void visibleName(bool bVisible) {
		_statusMc.getChildByName("LvNameMc").visible	= bVisible;
	}
	// -------------------------------------
	// 透明度設定
	// -------------------------------------
	public void setAlpha(float alpha) {
		_statusMc.alpha		= alpha;
		_monster.getMc().alpha	= alpha;
	}
	public float getAlpha() {
		return _monster.getMc().alpha;
	}
	
	// -------------------------------------
	// 逆スケール表示設定
	// -------------------------------------
	public void notScale( float scale ){
		// Counters the parent's scale so the panel keeps its size; e.g. scale 2 gives 0.5.
		float	sc = 1/scale;
		_statusMc.scaleX	= _statusMc.scaleY	= sc;
	}
	
	// -------------------------------------
	// ヒットチェック
	// -------------------------------------
	public bool isHit(AsPoint pt) {
		AsPoint	posWork	= _monster.m_globalPos;
		// Band check first: with the monster at x=400, pt.x must lie strictly between 240 and 560;
		// after that, the icon or the info panel must be hit.
		if( posWork.x - SELECT_HIT_RANGE / 2	< pt.x &&
			posWork.x + SELECT_HIT_RANGE / 2	> pt.x ) {
			return( _monster.isHitGlobalPos( pt, false ) ||
					AScomp.hitTestPoint( _statusMc.getChildByName("miniInfoMc"), pt.x, pt.y));
		} else {
			return false;
		}
	}
	// -------------------------------------
	// アニメ
	// -------------------------------------
	public void setAnime(MovieClip animeMc) {
		_animeMc	= animeMc;
		// The clip is hidden; _controlAnime still reads its monsterMc child each frame to drive
		// the icon.
		_statusMc.addChild( _animeMc );
		_animeMc.visible	= false;
	}
	// -------------------------------------
	// アニメ終わってるか？
	// -------------------------------------
	public bool isAnime() {
		// True while an animation is attached; _controlAnime clears it when the 'end' label is
		// reached.
		return( _animeMc != null );
	}
	// -------------------------------------
	// ビックリエフェクトスタート
	// -------------------------------------
	public void startExclamation() {
		AsSoundManager.getInstance().playSe(37);
		ZnUtils.playLabel( _statusMc.getChildByName("bikuriMc"),"in");
	}

	// アイテム関連
	// -------------------------------------
	// アイテム・ゲストステータス使用済みがいたら削除して名前のリストを返す
	// -------------------------------------
	public ArrayList clearUseItem() {
		ArrayList	ret = new ArrayList();
		// Each pass records entry 0 and lets delItem drop the first entry whose spec equals it,
		// updating the meter once per removal.
		while( _aItemPer.Count > 0 ) {
			ret.Add((_aItemPer[0] as ScoutItemMeat).m_profile);
			delItem((_aItemPer[0] as ScoutItemMeat).m_profile);
		}
		return ret;
	}

	// -------------------------------------
	// アイテム総数取得
	// -------------------------------------
	public ArrayList getUseItem() {
		ArrayList	ret		= new ArrayList();
		foreach( ScoutItemMeat item in _aItemPer ) {
			ret.Add((item as ScoutItemMeat).m_profile);
		}
		return ret;
	}

	// -------------------------------------
	// アイテムを追加できるか？
	//--------------------------------------
	public bool isAddItem() {
		// Items can be added only while the total, in meter units, stays below 999.
		float	per	= _getPer( _aItemPer );
		return (per < 999);
	}

	// -------------------------------------
	// アイテム追加
	//--------------------------------------
	public void addItem( ProfileItemMeat item, bool bScriptAdd ) {
		_aItemPer.Add(new ScoutItemMeat( item , bScriptAdd));
		// setPlus animates the meter to the new total, then setBasePer makes that total the base
		// and hides the delta, so the net effect is a counter animation with no delta shown.
		_scoutMeter.setPlus(_getPer( _aItemPer ));
		setBasePer();
	}

	// -------------------------------------
	// アイテム削除
	// -------------------------------------
	public void delItem(ProfileItemMeat item) {
		_deleteItemPlus(item);
		// The item is already removed here, so the total sent to the meter excludes it; setBasePer
		// then rebases on that same total.
		_scoutMeter.setMinus(_getPer( _aItemPer ));
		setBasePer();
	}

	// -------------------------------------
	// アイテム数取得
	// -------------------------------------
	public int getItemNum() {
		return _aItemPer.Count;
	}

	// -------------------------------------
	// パーセント基礎値を設定
	// -------------------------------------
	public void setBasePer() {
		_scoutMeter.m_basePer = _getPer( _aItemPer );
		_scoutMeter.resetPer();
	}

	// -------------------------------------
	// パーセント上昇表示
	// -------------------------------------
	public void dispPlus(ScoutItemMeat item) {
		// Previews the total with the item appended, without storing it; the meter shows only the
		// delta from the base.
		_scoutMeter.dispPlus(_getPer( _aItemPer, item, false ));
	}

	// -------------------------------------
	// パーセント下降表示
	// -------------------------------------
	public void dispMinus(ScoutItemMeat item) {
		// Previews the total with one entry matching this item's spec taken out.
		_scoutMeter.dispMinus(_getPer( _aItemPer, item, true ));
	}

	// -------------------------------------
	// プラス表示非表示
	// -------------------------------------
	public void dispReset() {
		_scoutMeter.dispReset();
	}

	// アイテム関連＆予想データ
	// -------------------------------------
	// アイテム一覧文字列作成
	// -------------------------------------
	private void _printItem() { 
		string	disp	= string.Empty;
		foreach(ScoutItemMeat item in _aItemPer) {
			disp += item.m_profile.m_id + " : " + item.m_profile.m_scoutAv + " / ";
		}
	}
	// -------------------------------------
	// アイテム削除
	// -------------------------------------
	private void _deleteItemPlus(ProfileItemMeat item) {
		ArrayList	prog	= new ArrayList();	// 加算リスト
		bool		bItemActive	= true;		// 削除アイテム用真偽
		// Only the first entry whose spec matches is dropped, so of two equal items just one is
		// removed.
		foreach(ScoutItemMeat item2 in _aItemPer) {
			if( bItemActive == true &&		// 削除有りて
				item.m_spec.isEqual( item2.m_profile.m_spec ) == true ) {	// 同じだったら
				bItemActive	= false;	// 削除判定無効化
			} else {
				prog.Add(item2);	// 加算ものを追加
			}
		}
		
		_aItemPer	= prog;
	}
	// -------------------------------------
	// パーセント取得
	// -------------------------------------
	private int _getPer( ArrayList aItem, ScoutItemMeat itemAdd = null, bool bMinus = false ) {
		// Folds each item onto the starting percentage in list order, each addAvg taking the
		// previous result; the result is multiplied by 10 for meter units, e.g. 50.0 becomes 500.
		float		per	= _per;
		// Works on a copy, so previews never change _aItemPer.
		ArrayList	aac	= aItem.Clone() as ArrayList;
		
		// 適応前パラメータがあったら
		if( itemAdd != null) {
			bool	bMinusEnd	= false;
			if( bMinus == true ) {	// 削除データがあったら
				// The removal preview rebuilds the list and skips the first entry with an equal
				// spec.
				aac	= new ArrayList();
				// 削除データ削除予約（同じ名前のデータが２つ加算されていたら、マイナスしたら減るからね）
				foreach(ScoutItemMeat data2 in aItem) {
					if( bMinusEnd == false &&		// 削除指定
						data2.m_profile.m_spec.isEqual( itemAdd.m_profile.m_spec ) == true ) {	// 同じだったら
						bMinusEnd	= true;	// 削除判定無効化
					} else {
						aac.Add(data2);	// 加算ものを追加
					}
				}
			} else {
				aac.Add(itemAdd);	// 加算ものを追加
			}
		}

		foreach(ScoutItemMeat data in aac) {
			// The food ratio is chosen by this monster's rank.
			per = data.m_profile.addAvg( per, AScomp.toFloat( ScoutFoodRatio.aScoutFoodRatio[m_profile.m_rank] ), _foodEffectType, _foodEffectValue);
		}
		return AScomp.toInt( per * 10 );
	}
	
	// -------------------------------------
	// アニメコントロール
	// -------------------------------------
	private void _controlAnime() {
		if (_animeMc != null) {
			MCMonsterIcon		mcm	= _monster.getMc() as MCMonsterIcon;
			// Copies the negated y offset and the scale of the hidden clip's monsterMc onto the
			// icon every frame.
			mcm.m_skyHeight			= -_animeMc.getChildByName("monsterMc").y;
			mcm.m_adjustScale		= new AsPoint( _animeMc.getChildByName("monsterMc").scaleX, _animeMc.getChildByName("monsterMc").scaleY );
			// On 'end' the clip is detached and dropped, which is what isAnime reports.
			if (AScomp.currentFrameLabel( _animeMc ) == "end") {
				if (_animeMc.parent != null) {
					_animeMc.parent.removeChild( _animeMc );
				}
				_animeMc		= null;
			}
		}
	}

	
	// --------------------------------
	// モンスターボタン選択
	// --------------------------------
	private void _cbSelectMons(ButtonBase btn, AsPoint pt) {
		if( _cbSelect != null ) {
			// Reports the profile's unique id, not the button that was pressed.
			_cbSelect( m_profile.m_uniqId );
		}
	}
	// --------------------------------
	// モンスター詳細ボタン選択
	// --------------------------------
	private void _cbPropatyMons(ButtonBase btn, AsPoint pt) {
		if( _cbPropaty != null ) {
			_cbPropaty( m_profile.m_uniqId );
		}
	}
	
	// -------------------------------------
	// モンスターボタン有効無効
	// -------------------------------------
	public void setMonsBtn(bool enable) {
		if (enable) {
			// Both buttons are registered under the profile's unique id; the invite button is
			// visible only while enabled.
			ButtonManager.getInstance().addButton( _monsBtn, m_profile.m_uniqId );
			ButtonManager.getInstance().addButton( _selectBtn, m_profile.m_uniqId );
		} else {
			ButtonManager.getInstance().delButton( _monsBtn );
			ButtonManager.getInstance().delButton( _selectBtn );
		}
		_selectBtn.visible(enable);
	}
	// -------------------------------------
	// モンスター詳細ボタン有効無効
	// -------------------------------------
	public void setPropatyBtn(bool enable,bool bVisible=true) {
		if (enable) {
			// Enable state and visibility are set separately, so the button can be shown while
			// disabled.
			ButtonManager.getInstance().addButton( _propatyBtn, m_profile.m_uniqId );
		} else {
			ButtonManager.getInstance().delButton( _propatyBtn );
		}
		_propatyBtn.enable(enable);
		_propatyBtn.visible(bVisible);
	}
	

	// エフェクト-------------------------
	// スモークエフェクト開始
	// -------------------------------------
	public void startSmoke() {
		// The smoke is created in the icon clip's parent container.
		_effSmoke	= new EffectSmokeProf( m_mc.parent, _monster );
		_effSmoke.start();
	}

	// -------------------------------------
	// スモークエフェクト終了
	// -------------------------------------
	public bool isEndSmoke() {
		// If no smoke was ever started, it counts as finished.
		if( _effSmoke == null ) {
			return true;
		}
		
		// 終了チェック
		if( _effSmoke.m_bEnd == true ) {
			// The finished effect is released here, so polling this method also cleans it up.
			_effSmoke.release();
			_effSmoke = null;
			return true;
		}
		return false;
	}
}
