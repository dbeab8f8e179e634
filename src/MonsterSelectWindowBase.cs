/*
 * Wraps the monster list in a window that animates in and out through an InStayOutClip, with
 * optional back and decide buttons. construct leaves it closed in phase NONE; open moves to OPEN,
 * whose control waits for the in-animation to reach stay and then switches to STAY. close works
 * only from STAY and runs the out-animation back to NONE. Callers poll m_bCancel, m_bClose,
 * m_bClosed and m_bStay, while subclasses react through _cbSelectMonster, _onClosed, _back and
 * _decide.
 */
using System;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

public class MonsterSelectWindowBase : MonsterSelectListBase {
	protected const int	_PHASE_OPEN			= 30;
	protected const int	_PHASE_CLOSE		= 40;
	
	protected const int	_BUTTON_BACK		= 1;
	protected const int	_BUTTON_DECIDE		= 2;

	protected bool					_bCancel;						// キャンセルしたかどうか
	protected bool					_bClose;					// クローズ要求
	protected bool					_bClosed;					// クローズしきったかどうか
	protected bool					_bStay;						// Stayまで到達したかどうか
	
	protected InStayOutClip			_wndIsoc;
	protected string				_decideBtnInstanceName;
	protected string				_backBtnInstanceName;
	protected TextField				_tfBackBtn;
	protected MovieClip				_backBtnMc;
	private AndroidBackKey			_backkey;

	protected ButtonBase			_decideButton{ get; private set; }
	
	public MonsterSelectWindowBase(){}
	
	public MonsterSelectWindowBase( DisplayObjectContainer parent, int cbtType = 0 ){
		construct( parent, cbtType );
	}
	
	// キャンセルしたかどうか
	public bool m_bCancel {
		get { return( _bCancel ); }
	}
	
	// クローズ要求
	public bool m_bClose {
		get { return( _bClose ); }
	}
	
	// クローズしきったかどうか
	public bool m_bClosed {
		get { return( _bClosed ); }
	}
	
	// Stayまで到達したかどうか
	public bool m_bStay {
		get { return( _bStay ); }
	}
	
	// コンストラクタ
	public virtual void construct( DisplayObjectContainer parent, int cbtType = 0 ){
		// The base construct sets phase STAY; it is then overwritten with NONE directly, not
		// through _setPhase, so no step runs and the window starts disabled until opened.
		base.construct( parent, _cbSelectMonster, cbtType );
		_bCancel	= false;
		_bClose		= true;
		_bClosed	= true;
		_bStay		= false;
		_phase		= _PHASE_NONE;
		enable( false );
	}
	
	// リリース
	public override void release(){
		// Local objects are released before base.release, which removes the buttons and the window
		// clip.
		if(_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;
		
		if( _wndIsoc != null ){
			_wndIsoc.release();
			_wndIsoc	= null;
		}
		_decideButton	= null;
		base.release();
	}
	
	public virtual void open(){
		_bCancel	= false;
		_bClose		= false;
		_bClosed	= false;
		_bStay		= false;
		// open only starts from NONE, so calling it while open or closing just resets the flags.
		if( _phase == _PHASE_NONE ){
			_setPhase( _PHASE_OPEN );
		}
	}
	
	public virtual void close(){
		// Close is only taken from STAY, so a close during the open animation or while a sort or
		// status window is up is ignored.
		if( _phase == _PHASE_STAY ){
			_bClose	= true;
			_setPhase( _PHASE_CLOSE );
		}
	}
	
	public void setBackBtnTestById( int msgId )
	{
		if( _backBtnMc != null ){
			TextControl.setIdText( _backBtnMc.getChildByTree("textMc.textDt"), msgId, false, true );
		}
	}

	// モンスター数の更新
	public virtual void updateMonsterNum(){
		// Message 790 carries /num/ and /max/ placeholders; each count is padded to width 3 and
		// passed through ZnUtils.str2zenkaku, so 42 becomes " 42" before conversion.
		String monsCnt		= MessageManager.getInstance().getMessage(790);
		String numStr;
		numStr= (ZnUtils.str2zenkaku(Printf.printf("%3d", ProfileSystem.m_profileUser.m_totalMonster)));
		monsCnt	= monsCnt.Replace(  @"/num/" , numStr);
		numStr= (ZnUtils.str2zenkaku(Printf.printf("%3d", ProfileSystem.m_profileUser.m_monsterMax)));
		monsCnt	= monsCnt.Replace( @"/max/" , numStr);
    	TextControl.setText( _wndMc.getChildByTree( "baseMc.monsNum02Mc.titleDt" ), 
			monsCnt, false, true );
	}
	
	// フェイズ設定
	protected override void _setPhase( int phase ){
		// Open and close steps run before base._setPhase stores the phase and runs its own steps,
		// which have no case for OPEN or CLOSE.
		if( _phase != phase ){
			switch( phase ){
			case _PHASE_OPEN:
				_stepOpen();
				break;
			case _PHASE_CLOSE:
				_stepClose();
				break;
			}
			base._setPhase( phase );
		}
	}

	// コントロール
	public override void control(){
		switch( _phase ){
		case _PHASE_OPEN:
			_controlOpen();
			break;
		case _PHASE_CLOSE:
			_controlClose();
			break;
		}
		base.control();
	}
	
	protected virtual void _stepOpen(){
		// Scroll returns to the top on every open.
		_calcTouchScroll.m_scrollPos	= 0.0f;
		_wndIsoc.startIn();
	}
	
	protected virtual void _controlOpen(){
		// オープンしきった
		if( _wndIsoc.m_bStay ){
			_bStay	= true;
			_setPhase( _PHASE_STAY );
		}
	}
	
	protected void _stepClose(){
		enable( false );
		_wndIsoc.startOut();
	}
	
	protected void _controlClose(){
		// _bClosed is set before _onClosed, so overrides already see the closed state.
		if( _wndIsoc.m_bEnd ){
			_bClosed	= true;
			_onClosed();
			_setPhase( _PHASE_NONE );
		}
	}
	
	// モンスターを選択した時
	protected virtual void _cbSelectMonster(){
	}
	
	// 戻るボタン
	protected void _cbBatkBtn( ButtonBase btn, AsPoint pos ){
		_back();
	}
	
	// 戻る
	protected virtual void _back(){
		_bCancel	= true;
		close();
	}
	
	// 決定
	protected void _cbDecideBtn( ButtonBase btn, AsPoint pos ){
		_decide();
	}
	
	// 決定
	protected virtual void _decide(){
		_bCancel	= false;
		close();
	}
	
	protected virtual void _onClosed(){
	}
	
	// セットアップ
	protected override void _setup(){
		base._setup();
		
		// Created after base._setup, since it needs _wndMc.
		_wndIsoc		= new InStayOutClip( _wndMc, false );

		// 戻るボタン
		ButtonBase backButton	= null;
		// Back and decide buttons are optional; the Android back key is bound only when a back
		// button exists, and to that same button.
		if( _backBtnInstanceName != null && _backBtnInstanceName.Length > 0 ){
			backButton	= new ButtonBase( _wndMc.getChildByTree( _backBtnInstanceName ), _cbBatkBtn );
			ButtonManager.getInstance().addButton( backButton, 0, false );
			_backBtnMc	= backButton.movie;
			setBackBtnTestById(3);
			_aButton.Add( backButton );
		}
		
		// 決定ボタン
		if( _decideBtnInstanceName != null && _decideBtnInstanceName.Length > 0 ){
			_decideButton	= new ButtonBase( _wndMc.getChildByTree( _decideBtnInstanceName ), _cbDecideBtn );
			TextControl.setIdText( _decideButton.getMc().getChildByTree("textMc.textDt"), 9, false, true );
			ButtonManager.getInstance().addButton( _decideButton, 0,	 false );
			_aButton.Add( _decideButton );
		}
		
		TextControl.setIdText( _wndMc.getChildByTree( "baseMc.monsNum01Mc.titleDt" ),  789, false, true );
		
		if(backButton != null)
		{
			_backkey = new AndroidBackKey(this, _cbtType);
			_backkey.addBackKeyButton(backButton);
		}
	}
	
	/**
	 * 指定のMCにモンスターアイコンを貼り付ける
	 */
	protected virtual void _setMonsterIcon( MovieClip infoMc, MonsterImageIcon icon, ProfileMonster profMons )
	{
		// The info clip stays hidden unless both icon and profile are given; the icon then takes
		// the hidden "monsters" placeholder's position, width-based size and depth.
		infoMc.visible	= false;
		if( icon != null && profMons != null ){
			infoMc.visible	= true;
			MovieClip movPos	= infoMc.getChildByName("monsters") as MovieClip;
			movPos.visible	= false;
			icon.m_x	= movPos.x;
			icon.m_y	= movPos.y;
			icon.setIconSize( (int)movPos.width );
			icon.setParent( infoMc, infoMc.getChildIndex( movPos ) );
			
			_setStatus( infoMc, profMons );
		}
	}
	
	protected virtual void _setStatus( MovieClip infoMc, ProfileMonster profMons ){
		TextControl.setText( infoMc.getChildByTree("MonsLvMc.TextMc"), 
							  Printf.printf( "%s：%s", MessageManager.getInstance().getMessage( 32 ), profMons.m_dispLevel ),
							  false, true );
		TextControl.setText( infoMc.getChildByTree("MonsNameMc.TextMc" ), profMons.m_nick, false, true );
		// rankMc is stopped on the label A_LABEL_RANK gives for m_rank.
		ZnUtils.StopLabel( infoMc.getChildByName("rankMc"), MonsterCommon.A_LABEL_RANK[profMons.m_rank] );
		infoMc.getChildByName("stamemMc").visible	= profMons.m_bCarriageParty;
		infoMc.getChildByName("KeyiconMc").visible	= profMons.m_bLock;
		DisplayObject sortInfo	= infoMc.getChildByNameNullable("sortInfo");
		if( sortInfo != null ){
			sortInfo.visible	= false;
		}
	}

	protected override void _openSortWindow(){
		// _bStay is raised while a sort or status window is open and lowered again after it ends.
		_bStay	= true;
		base._openSortWindow();
	}
	
	protected override void _endCloseSortWnd(){
		base._endCloseSortWnd();
		_bStay	= false;
	}
	
	// モンスターのステータスの表示
	protected override void _openStatusWindow( ProfileMonster profMons ){
		// クローズ要求が来たら、ステータス画面を呼ばないようにしている。
		// 戦略画面で連続でモンスターのステータスを呼ばれて、画面が固まるロジックです。
		if( _bClose || _bClosed ){
			return;
		}
		_bStay	= true;
		base._openStatusWindow( profMons );
	}
	
	protected override void _onEndCloseStatusWnd(CEvent cevent){
		base._onEndCloseStatusWnd( cevent );
		_bStay	= false;
	}
}
