/*
 * Builds a read-only scout status window: a WindowMenu filled with a heading, a level row, six
 * stat rows built from current, future and max values, and one row per skill slot. setStatus
 * either creates the window or clears and refills the existing one, so the style picked from
 * bMargin is fixed when the window is first created. open() adds the window to a given parent, and
 * the other methods forward to it. release() sets the window to null, after which only control()
 * still checks for null.
 */
using pumpkin.display;
using pumpkin.display2;
using pumpkin.swf;
using pumpkin.geom;

public class ScoutStatus : MovieClip {
	public delegate	void	DetailOpenCloseCallback( bool bOpen );

	static public string	detailButtonFileName;
	static public string	detailButtonSymbolName;

	WindowMenu	_window;


	// -------------------------------------
	// 最初から表示するステータス窓（メイン画面からステータスボタン）
	// -------------------------------------
	public ScoutStatus( ProfileMonster profile, ScoutFutureStatus future, bool bMargin ) {
		setStatus( profile, future, bMargin );
	}
	
	// -------------------------------------
	// 終了
	// -------------------------------------
	public void release( ) {
		_window.release();
		_window	= null;
	}
	// -------------------------------------
	// コントロール
	// -------------------------------------
	public void control( ) {
		if (_window != null) {
			_window.control();
		}
	}

	public void setStatus( ProfileMonster profile, ScoutFutureStatus future, bool bMargin ) {
		if (_window != null) {
			// Reusing the window keeps its first style; a later bMargin only affects the sizes of
			// the new items.
			_window.clearWindowItem();
		} else {
			// ウインドウ生成
			WindowStyle	style	= new WindowStyle();
			if( bMargin ) {
				// Only margin mode gets the -6 top margin.
				style.m_topMargin= -6;
			}
			_window				= new WindowMenu( null, 0, style );
			_window.m_bOuterClickCancel	= false;	// 決定の無い窓: タップは呼び出し側が受ける
		}
		// ウインドウアイテム生成
		_window.addWindowItem( _getCenteringWindowText( 29 ), false ); // ちょうさ
		_window.addWindowItem( new WindowSeparator(), false );
		// The title row is told whether a prediction exists; a future.level of -1 means there is
		// none.
		_window.addWindowItem( new WindowScoutStatusTitle( future.level != -1, bMargin ), false );

		// ステータス
		_window.addWindowItem( new WindowScoutStatus( 32, profile.m_level				, future.level	, bMargin, profile.m_levelMax ), false );
		
		_window.addWindowItem( new WindowItemSpace( 6 ), false );
		_window.addWindowItem( new WindowScoutStatus( 33, profile.m_orgHp				, future.Hp		, bMargin, profile.m_maxHp ) , false);
		_window.addWindowItem( new WindowScoutStatus( 34, profile.m_orgMp				, future.Mp		, bMargin, profile.m_maxMp ) , false);
		_window.addWindowItem( new WindowScoutStatus( 37, profile.m_orgAtk				, future.Atk	, bMargin, profile.m_maxAtk ), false );
		_window.addWindowItem( new WindowScoutStatus( 38, profile.m_orgDef				, future.Def	, bMargin, profile.m_maxDef ), false );
		_window.addWindowItem( new WindowScoutStatus( 39, profile.m_orgAgl				, future.Agl	, bMargin, profile.m_maxAgl ), false );
		_window.addWindowItem( new WindowScoutStatus( 40, profile.m_orgInt				, future.Int	, bMargin, profile.m_maxInt ), false );

		_window.addWindowItem( new WindowSeparator(), false );
		// スキル
		_window.addWindowItem( _getCenteringWindowText( 88 ), false );
		
		// Slots are 1-based, from 1 to m_skillSlotNum; a count of zero adds no skill rows.
		for(int index = 1; index <= profile.m_skillSlotNum; ++index) {
			ProfileMonsterSkill	skill		= profile.getMonsSkillBySlot(index, false);
			_window.addWindowItem( new WindowScoutSkill( profile, skill, 0, bMargin, index ), false );
		}
	}


	// -------------------------------------
	// ステータス表示
	// -------------------------------------
	public void open( pumpkin.display.DisplayObjectContainer parent, float ix, float iy ) {
		// Guards against adding the window to the parent a second time while it is open.
		if ( !_window.isOpen( ) ) {
			parent.addChild( _window );
			_window.setButtonPush( false );
			_window.open( ix, iy, 1 );
		}
	}

	// -------------------------------------
	// 再開
	// -------------------------------------
	public void restart( ) {
		// Refreshes the window contents before restarting it.
		_window.update( );
		_window.restart( true, false );
	}

	// -------------------------------------
	// クローズ
	// -------------------------------------
	public void close( ) {
		_window.close( );
	}
	public bool isOpen( ) {
		return _window.isOpen( );
	}
	public bool isEnd( ) {
		return _window.isEnd( );
	}

	private WindowText _getCenteringWindowText( int id ) {
		bool	bMsgSp	= false;
		// Returns a centred line holding the text of message id; m_adjust is set to 0 in the
		// initializer.
		return new WindowText( MessageManager.getInstance().getMessage( id ), 1, bMsgSp, true ) {
				m_adjust	= 0,
			};
	}

	// --------------------------------
	// ウインドウ有効無効切り替え
	// bEnable=true		有効
	// --------------------------------
	public void enable( bool bEnable ) {
		if( bEnable == true ) {
			_window.enable( true );
		} else {
			_window.enable( false );
		}
	}
	
}



// ===============================================================
// メインお触りウインドウ.スキルシートクラス
// ===============================================================
public class WindowScoutSkill : WindowItem {
	/// <summary>
	/// One skill row: a seat graphic stopped on the slot's label with level and name text, or a
	/// grey placeholder when the slot holds no skill.
	/// </summary>
	private const	string	_LABEL_PREFIX_SKILL_SEAT	= "skill";
	private const	float	_MARGINE_SKILL_SEAT			= 2;
	private MovieClip		_skillMc;

	// --------------------------------------
	// 初期化
	// --------------------------------------
	public WindowScoutSkill( ProfileMonster profMons, ProfileMonsterSkill monsSkill, int resultId, bool bMargin, int slot )
		:base() {

		MovieClip	mc			= ResourceManager.getInstance().createResource( "skillgetMc", "UserInterface/UI_Window.swf" );
		// Stays 0 without a profile, so the hidden row takes no height except the optional margin.
		float		skillHeight	= 0;
		if( profMons != null ) {
			mc.visible			= true;
			MovieClip	skillSeat	= mc.getChildByName("skillSeatMc") as MovieClip;
			skillHeight				= skillSeat.height;
			_setSkillSeat( skillSeat, slot );
			
			string				str		= null;
			// A null skill leaves both text fields untouched.
			if( monsSkill != null ) {
				if( monsSkill.m_bNothingSkill == false ) {
					// Only roots 0 gets a level text, made of message 217 plus the level as two
					// full-width digits; any other value leaves str null.
					switch( monsSkill.m_roots ) {
						case	0:
							str	= MessageManager.getInstance().getMessage( 217 ) + ZnUtils.str2zenkaku( Printf.printf( "%2d", monsSkill.m_level ) );	// ナチュラル
							break;
						default:
							break;
					}
					TextControl.setText( mc.getChildByTree("skillLvMc.textDt"),		str, false, true );
					string	name;
					name	= monsSkill.m_skillParam.m_name;
					TextControl.setText( mc.getChildByTree("skillNameMc.textDt"),		name, false, true );
				} else {
					// なにもセットされていない
					TextControl.setText( mc.getChildByTree("skillNameMc.noTextDt"),		TextControl.createColorTag( 0x808080 ) + MessageManager.getInstance().getMessage( 64 ), false, true );
				}
			}
		} else {
			mc.visible			= false;
		}
		
		addChild( mc );
		_skillMc		= mc;
		// The width comes from the clip even when it is hidden.
		_size.x			= _skillMc.width;
		_size.y			= skillHeight;
		if( bMargin == true ) {
			_size.y			+= _MARGINE_SKILL_SEAT;
		}
		_bRearrangement	= true;
	}

	// -------------------------------------
	// 有効無効切り替え
	// bEnable	： 有効＝true
	// -------------------------------------
	public override void enable( bool bEnable ) {
		if( bEnable == true ) {
			_skillMc.alpha	= 1;
		} else {
			// A disabled row is drawn at half alpha before the base class handles the rest.
			_skillMc.alpha	= 0.5f;
		}
		base.enable( bEnable );
	}

	// -------------------------------------
	// スキル埋め込み座席設定
	// -------------------------------------
	private void _setSkillSeat(MovieClip skillSeat, int slot) {
		// A slot of -1 leaves the seat on its current frame; otherwise, e.g., slot 2 stops on
		// "skill2".
		if(slot != -1) {
			string	name	= _LABEL_PREFIX_SKILL_SEAT + slot;
			ZnUtils.StopLabel(skillSeat, name);
		}
	}
}
