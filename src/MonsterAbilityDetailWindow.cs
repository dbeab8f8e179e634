/*
 * Shows a detail popup for one monster skill or trait. The constructor loads the status swf if
 * needed and creates the window under the parent, optionally placing it through a position
 * callback. setSkill and setTrait store their argument but draw only once the window exists; if
 * the swf is still loading, _cbLoaded creates the window later and replays the stored skill and
 * trait. A capture target can be set so that isEndCapture reports pointer events outside it.
 */
using UnityEngine;

public class MonsterAbilityDetailWindow {

	/// 表示クリップ.
	private pumpkin.display.MovieClip				_mc;
	/// 親クリップ.
	private pumpkin.display.DisplayObjectContainer	_parent;
	
	/// ウィンドウ作成済みフラグ.
	private bool									_bCreateWindow;
	/// モンスター特技.
	private ProfileMonsterSkill					_monsSkill;
	/// モンスター特性.
	private ProfileMonsterTrait					_monsTrait;
	/// 座標.
	private AsPoint								_pos;
	/// 座標位置コールバック.
	private callbackPosition						_cbPosition;

	/** コンストラクタ.
	*/
	public MonsterAbilityDetailWindow( pumpkin.display.DisplayObjectContainer parent, AsPoint pos = null, callbackPosition cbPosition = null ) {
		_parent				= parent;
		_bCreateWindow		= false;
		_monsSkill			= null;
		_monsTrait			= null;
		_pos				= pos;
		_cbPosition			= cbPosition;
		// If the swf is not yet loaded, the window is created asynchronously in _cbLoaded;
		// otherwise it is created at once.
		if( !ResourceManager.getInstance().isLoaded( "UserInterface/UI_Status.swf" ) ) {
			ResourceManager.getInstance().load( "UserInterface/UI_Status.swf", _cbLoaded, null, false );
		}else {
			_createWindow();
		}
	}
	
	public pumpkin.display.MovieClip	m_mc {
		get { return _mc; }
	}
	
	/// 読み込み完了.
	private void	_cbLoaded(ResourceManager.IResourceLoader loader) {
		// release clears _parent, so a load that finishes after release does nothing.
		if( _parent == null ) {
			return;
		}
		_createWindow();
		if( _monsSkill != null ) {
			_setSkill( _monsSkill );
		}
		if( _monsTrait != null ) {
			_setTrait( _monsTrait );
		}
	}
	
	/** 解放.
	*/
	public void	release() {
		m_captureMc			= null;
		ZnUtils.removeParent( _mc );
		_mc					= null;
		_monsSkill			= null;
		_monsTrait			= null;
		_pos				= null;
		_cbPosition			= null;
		_parent				= null;
	}

	/** 表示ウィンドウ作成
	*/
	private void		_createWindow() {
		_bCreateWindow		= true;
		_mc					= ResourceManager.getInstance().createResource( "abilityWindowMc", "UserInterface/UI_Status.swf" ) as pumpkin.display.MovieClip;
		_parent.addChild( _mc );
		// Repositions only when both a callback and a start point were given; the callback's
		// returned point replaces _pos.
		if( _cbPosition != null  &&  _pos != null ) {
			_pos			= _cbPosition( _pos, _mc );
			setPos( _pos.x, _pos.y );
		}
	}
	
	//------------------------------------------------------------
	/// 設定.
	//------------------------------------------------------------
	
	/** スキル設定
	@param monsSkill	モンスター特技
	*/
	public void		setSkill( ProfileMonsterSkill monsSkill ) {
		_monsSkill		= monsSkill;
		
		// Before the window exists the skill is only stored, and _cbLoaded draws it later.
		if ( !_bCreateWindow ) {
			return;
		}
		
		_setSkill( _monsSkill );
	}
	
	private void		_setSkill( ProfileMonsterSkill monsSkill ) {
		MessageManager mm = MessageManager.getInstance();

		// スキル名 0:パッシブスキル 1:ノーマルスキル 2:リーダースキル
		string strTypeMessage = string.Empty;
		// Roots 0 and 2 both show message 217 followed by the level as two full-width digits, root
		// 3 shows message 116, and any other value, including 1, leaves the type text empty.
		switch ( monsSkill.m_roots ) {
		case 0:		// パッシブスキル
			strTypeMessage = mm.getMessage( 217 ) + ZnUtils.str2zenkaku( Printf.printf( "%2d", monsSkill.m_level ) );
			break;
		case 2:		// リーダースキル
			strTypeMessage = mm.getMessage( 217 ) + ZnUtils.str2zenkaku( Printf.printf( "%2d", monsSkill.m_level ) );
			break;
		case 3:		// タイプ相性
			strTypeMessage = mm.getMessage( 116 );
			break;
		}
		TextControl.setText( _mc.getChildByTree("TypeTextMc.textDt"), strTypeMessage );
		TextControl.setText( _mc.getChildByTree("NameTextMc.textDt"), monsSkill.m_skillParam.m_name );
		TextControl.setText( _mc.getChildByTree("DetailsTextMc.textDt"), monsSkill.m_skillParam.m_explanation );
	}
	
	/** 特性設定.
	@param monsTrait	モンスター特性
	*/
	public void		setTrait( ProfileMonsterTrait monsTrait ) {
		_monsTrait		= monsTrait;
		
		if ( !_bCreateWindow ) {
			return;
		}
		
		_setTrait( _monsTrait );
	}

	private void		_setTrait( ProfileMonsterTrait monsTrait ) {
		TraitParam traitMt = SkillManager.getInstance().getTraitParam( monsTrait.m_id );
		string strTypeMessage = MessageManager.getInstance().getMessage( 46 );
		// Trait type 1 uses message 1823; every other type keeps message 46.
		if ( monsTrait.m_type == 1 )
			strTypeMessage = MessageManager.getInstance().getMessage( 1823 );
		TextControl.setText( _mc.getChildByTree("TypeTextMc.textDt"), strTypeMessage );
		TextControl.setText( _mc.getChildByTree("NameTextMc.textDt"), traitMt.m_name );
		TextControl.setText( _mc.getChildByTree("DetailsTextMc.textDt"), traitMt.m_explanation );
	}
	
	/** 座標設定.
	*/
	public void		setPos( float x, float y ) {
		_mc.x = x;
		_mc.y = y;
	}
	
	//------------------------------------------------------------
	/// 操作.
	//------------------------------------------------------------
	/// 操作受け付けをしない判定中のアイテム.
	private pumpkin.display.MovieClip				m_captureMc { get; set; }

	/// 操作受け付けをしない判定開始.
	public void startCapture( pumpkin.display.MovieClip target ) {
		m_captureMc		= target;
	}

	/// 操作受け付けをしない判定終了.
	public bool isEndCapture( pumpkin.events.CEvent e ) {
		pumpkin.events.MouseEvent	me	= e as pumpkin.events.MouseEvent;
		// マウス位置補正
		AsPoint point = new AsPoint( Mathf.Max( 0, Mathf.Min( 1024, me.stageX ) ), Mathf.Max( 0, Mathf.Min( 576, me.stageY ) ) );
		
		// Returns false when nothing is captured, and true when the clamped point falls outside
		// the captured clip.
		if ( m_captureMc == null ) {
			return false;
		}
		return !AScomp.hitTestPoint( m_captureMc, point.x, point.y );
	}

	
	//------------------------------------------------------------
	// サブ.
	//------------------------------------------------------------
	// 座標位置コールバック
	public delegate AsPoint	callbackPosition( AsPoint pos, pumpkin.display.MovieClip mc );
}
