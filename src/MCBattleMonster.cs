/*
 * Battle version of the monster display clip. Each control() call runs the dodge motion when
 * active, records the monster's scale, and rotates condition visuals before the base control;
 * draw() repositions the ground effect and calls changeScale when the scale changed. Conditions go
 * into two lists by ConditionData.m_bEffect: icon conditions show one icon in the caption sprite,
 * and effect conditions show front, back and ground clips. Each list shows one entry at a time and
 * rotates on its own timer. Dodging moves the inner clip out to an offset and back in two timed
 * stages.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
using UnityEngine;

/**
 * バトル用モンスターMC
 */
public class MCBattleMonster : MCMonster {
	//------------------------------
	//定数
	protected int			_CONDITION_ICON_FRAME		= ASutil.Calc15FrameRateTo( 15 );
	/// <summary>
	/// Both rotation periods, icon and effect, come from a 15-frame value passed through
	/// ASutil.Calc15FrameRateTo.
	/// </summary>
	protected int			_CONDITION_EFFECT_FRAME		= ASutil.Calc15FrameRateTo( 15 );

	protected const int		ID_STATE_CHANGE				= 0;

	protected const int		_MODE_NONE					= 0;
	protected const int		_MODE_AVOID1				= 1;
	protected const int		_MODE_AVOID2				= 2;

	//------------------------------
	//変数
	protected int								_mode;

	// バトルモンスターパラメータ
	protected BattleMonster						_mons;

	// ステータス変化リスト（ステータス変化ID）
	protected ArrayList						_aConditionIdIcon;
	/// <summary>
	/// Index of the icon shown. It is -1 before the first one is chosen, so the +1 step in
	/// _changeMcStatusIcon lands on 0.
	/// </summary>
	protected int								_conditionIdxIcon;		//アイコン
	/// <summary>
	/// Frames left before the next icon rotation.
	/// </summary>
	protected int								_statusCountIcon;		//アイコン
	protected MovieClip							_mcStatusIcon;			//アイコン

	protected ArrayList						_aConditionIdEffect;
	protected int								_conditionIdxEffect;	//エフェクト
	protected int								_statusCountEffect;		//エフェクト
	protected MovieClip							_mcStatusEffectFront;	//エフェクト
	protected MovieClip							_mcStatusEffectBack;	//エフェクト
	protected MovieClip							_mcStatusEffectGround;	//エフェクト
	/// <summary>
	/// True when the ground clip sits on the battle-wide ground sprite rather than this clip, so
	/// draw() must reposition it.
	/// </summary>
	protected bool								_bStatusUseGroundLayer;	//エフェクト

	// 避けるモード
	protected int								_count;
	/// <summary>
	/// Start and end offsets of the inner clip for the current dodge stage.
	/// </summary>
	protected AsPoint							_startPos;
	protected AsPoint							_endPos;

	/// <summary>
	/// Scale from before this frame's update, compared in draw() to detect a change.
	/// </summary>
	protected double							_oldScale;

	//顔文字
	private readonly bool						_DELAYCOUNT_DEBUG = false;
	/// <summary>
	/// Debug text, created only when _DELAYCOUNT_DEBUG is true.
	/// </summary>
	protected TextField							_text_fld;

	//時間経過警告キャッシュ
	public List< int > m_aNearEndConditionId { get; set; }

	/**
	 * コンストラクタ
	 */
	public MCBattleMonster( BattleMonster mons, bool bCoffin )
	{
		// _mons is set before construct(), so overrides such as _getDepthField can use it if
		// construct() reaches them.
		_mons		= mons;

		construct( mons.m_profMons.m_speciesId, bCoffin );

		_aConditionIdIcon		= new ArrayList();

		_conditionIdxIcon		= -1;
		_statusCountIcon			= 0;

		_aConditionIdEffect		= new ArrayList();

		_conditionIdxEffect		= -1;
		_statusCountEffect		= 0;

		_oldScale = 0;
		_mode = _MODE_NONE;

		//顔文字
		if (_DELAYCOUNT_DEBUG) {
			_text_fld = new TextField();
			_text_fld.width = 100;
			_text_fld.height = 20;
			_text_fld.text = "***";
			_sprCaption.addChild(_text_fld);
		}
	}

	/**
	 * swfパスリスト
	 */
	new public static ArrayList getSwfPath()
	{
		// Entry 0 is the state-change swf that all condition clips below are created from.
		var	swf = new ArrayList( new string[] {
				"Effect/StateChange.swf",
				MCMonster.getShadowImagePath(),
			} );

		return swf;
	}

	/**
	 * 解放
	 */
	public override void release()
	{
		// Clips are removed from their parents before the lists and the monster are cleared.
		_releaseMcStatusIcon();
		_releaseMcStatusEffect();

		_aConditionIdIcon			= null;
		_aConditionIdEffect			= null;
		_mons						= null;

		base.release();
	}

	/**
	 * 制御
	 */
	public override void control( bool bPause )
	{
		switch( _mode )
		{
		case _MODE_AVOID1:
		case _MODE_AVOID2:	_updateAvoid();		break;
		}

		if (_DELAYCOUNT_DEBUG && _mons != null) {
			_text_fld.text = "" + _mons.m_aiProf.m_delayCount + "/" + _mons.m_aiProf.m_aiMode;
		}

		// The old scale is saved before it is overwritten, so draw() can see whether it changed.
		_oldScale = _specificScale;
		_specificScale = _mons.m_profMons.m_specificScale;

		_procCondition();

		base.control( bPause );
	}

	/**
	 * 描画
	 */
	public override void draw()
	{
		base.draw();

		_updateGroundEffect();

		//特殊スケールの再設定
		if( _specificScale != _oldScale ) {
			// Runs only on frames where the specific scale changed.
			_mons.changeScale();
		}
	}

	////////////////////////////////////////////////////////////////
	//


	/**
	 * 描画深度変化時アクセッサ呼び出し
	 */
	override protected DepthField _getDepthField()
	{
		return		_mons.m_manager.m_battleParam.m_depthField;
	}

	/**
	 * ステータス変化追加
	 */
	public void addCondition( int conditionId )
	{
		int idx;

		// Unknown condition IDs are ignored, and an ID already in its list is not added twice.
		ConditionData condData = ConditionDataManager.getInstance().getConditionData( conditionId );
		if( condData != null )
		{
			if( condData.m_bEffect )
			{
				idx = _aConditionIdEffect.IndexOf( conditionId );
				if( 0 > idx )
				{
					_aConditionIdEffect.Add( conditionId );

					// For the first entry the index resets to -1, so the change step selects 0 and
					// shows it at once; later entries wait for the rotation.
					if( _aConditionIdEffect.Count == 1 )
					{
						_conditionIdxEffect = -1;
						_changeMcStatusEffect();
					}
				}
			}
			else
			{
				idx = _aConditionIdIcon.IndexOf( conditionId );
				if( 0 > idx )
				{
					_aConditionIdIcon.Add( conditionId );

					if( _aConditionIdIcon.Count == 1 )
					{
						_conditionIdxIcon = -1;
						_changeMcStatusIcon();
					}
				}
			}
		}
	}

	/**
	 * ステータス変化更新
	 */
	public void updateConditionIcon()
	{
		if( _aConditionIdIcon.Count > 0 )
		{
			// This advances to the next icon and restarts the timer. With one icon, (0+1)%1 is 0,
			// so the same icon is rebuilt with its current stage level.
			_changeMcStatusIcon();
		}
	}

	/**
	 * ステータス変化削除
	 */
	public void removeCondition( int conditionId )
	{
		int idx;

		ConditionData condData = ConditionDataManager.getInstance().getConditionData( conditionId );
		if( condData != null )
		{
			if( condData.m_bEffect )
			{
				idx = _aConditionIdEffect.IndexOf( conditionId );
				if( 0 <= idx )
				{
					// Index bookkeeping after removal. If the shown entry was removed, the index
					// steps back so the change step lands on the entry that slid into its slot. If
					// an earlier entry was removed, the index shifts down to keep the same
					// condition. For [A,B,C] showing C, removing A gives index 1, still C;
					// removing C gives 1, then (1+1)%2 = 0, which is A.
					AScomp.splice( _aConditionIdEffect, idx, 1, null );

					if( _aConditionIdEffect.Count == 0 )
					{
						_releaseMcStatusEffect();
					}
					else if( _conditionIdxEffect == idx )
					{
						_conditionIdxEffect--;
						_changeMcStatusEffect();
					}
					else if( _conditionIdxEffect > idx )
					{
						_conditionIdxEffect--;
					}
				}
			}
			else
			{
				idx = _aConditionIdIcon.IndexOf( conditionId );
				if( 0 <= idx )
				{
					// Same index bookkeeping as the effect branch above.
					AScomp.splice( _aConditionIdIcon, idx, 1, null );

					if( _aConditionIdIcon.Count == 0 )
					{
						_releaseMcStatusIcon();
					}
					else if( _conditionIdxIcon == idx )
					{
						_conditionIdxIcon--;
						_changeMcStatusIcon();
					}
					else if( _conditionIdxIcon > idx )
					{
						_conditionIdxIcon--;
					}
				}
			}
		}
	}

	/**
	 * 避けるモード開始
	 */
	public void avoidStart( bool bPlayer, bool bFront )
	{
		// Stage 1 always starts from the resting position.
		_changeAvoid1( bPlayer, bFront );
	}

	/**
	 * 避けるモード終了
	 */
	public void avoidStop()
	{
		// The clip returns to offset (0,0) even if stopped partway through a stage.
		if( _mode != _MODE_NONE )
		{
			_mode = _MODE_NONE;
			_count = 0;
			_mcMons.x = 0;
			_mcMons.y = 0;
		}
	}

	/**
	 * 技エフェクト毎にモンスター演出を差し込むための一時的な処理
	 * -1 : 再生状態にする
	 */
	public void setMotionFrame( int frame )
	{
		// -1 resumes playing the "monster" child; any other value stops it at that frame.
		if( frame == -1 )
		{
			( ( ( MovieClip )_mcMons.getChildByName( "monster" ) ) ).play();
		}
		else
		{
			ZnUtils.StopLabel( _mcMons.getChildByName( "monster" ), frame );
		}
	}

	////////////////////////////////////////////////////////////////
	//

	/**
	 * 毎フレーム状態変化処理
	 */
	protected void _procCondition()
	{
		if( _aConditionIdIcon.Count > 0 )
		{
			if( _statusCountIcon > 0 )
			{
				// The timer drops by the frames elapsed. At zero or below, it rotates only when
				// there are two or more entries; a single entry keeps showing and the timer stays
				// expired.
				_statusCountIcon -= ASutil.GetProgressFrame();
			} else {
				//1個のときは切り替え不要
				if( _aConditionIdIcon.Count > 1 ) {
					_changeMcStatusIcon();
				}
			}
		}

		if( _aConditionIdEffect.Count > 0 )
		{
			if( _statusCountEffect > 0 )
			{
				_statusCountEffect -= ASutil.GetProgressFrame();
			} else {
				//1個のときは切り替え不要
				if( _aConditionIdEffect.Count > 1 ) {
					_changeMcStatusEffect();
				}
			}
		}

		if( m_aNearEndConditionId != null ){
			// Each frame this sets the timeAlertEffect part on the shown icon from
			// m_aNearEndConditionId. The index checks skip the step while no icon has been
			// selected.
			if( _conditionIdxIcon != -1 ) {
				if( _conditionIdxIcon < _aConditionIdIcon.Count ) {
					var cond = ConditionDataManager.getInstance().getConditionData( ( int ) _aConditionIdIcon[ _conditionIdxIcon ] );

					if( cond != null ) {
						//アイコン限定にしちゃってる
						if( _mcStatusIcon != null ) {
							_updateTimeAlertEffect(
								_mcStatusIcon
								, m_aNearEndConditionId.Contains( cond.m_id )
							);
						}
					}
				}
			}
		}
	}

	/**
	 * ステータス変化アイコン変更
	 */
	protected void _changeMcStatusIcon()
	{
		_releaseMcStatusIcon();

		// The modulo wraps the rotation: with 3 icons, index 2 goes to 0. Callers in this class
		// call it only with a non-empty list, since an empty one would make the modulo divide by
		// zero.
		_conditionIdxIcon = ( _conditionIdxIcon + 1 ) % _aConditionIdIcon.Count;
		_createMcStatusIcon();

		// The rotation timer restarts for each icon shown.
		_statusCountIcon = _CONDITION_ICON_FRAME;
	}

	/**
	 * ステータス変化アイコン生成
	 */
	protected void _createMcStatusIcon()
	{
		ConditionData condData = ConditionDataManager.getInstance().getConditionData( ( int )_aConditionIdIcon[_conditionIdxIcon] );
		// Icons are made only for non-effect conditions that have a symbol, from symbol+"_front"
		// in the state-change swf.
		if( condData != null && !condData.m_bEffect && condData.m_symbol != null )
		{
			string	id = condData.m_symbol + "_front";
			_mcStatusIcon = ResourceManager.getInstance().createResource( id, getSwfPath()[ 0 ] as string );
			if( _mcStatusIcon != null )
			{
				// The alert starts hidden; _procCondition turns it on when the condition is near
				// its end.
				_updateTimeAlertEffect(
					_mcStatusIcon
					, false
				);

				//成長段階表示MCへ作り変えた
				int condLv = Mathf.Min( _mons.m_conditionManager.getConditionStageNum( condData.m_id ), 2 );
				if( condLv > 0 )
				{
					// A downIcon child is used first; upIcon is tried only when there is none.
					if ( _mcStatusIcon.getChildByNameNullable( "downIcon" ) != null ) {
						ZnUtils.StopLabel( _mcStatusIcon.getChildByName( "downIcon" ), "lv" + condLv );
					}
					else if( _mcStatusIcon.getChildByNameNullable( "upIcon" ) != null ) {
						ZnUtils.StopLabel( _mcStatusIcon.getChildByName( "upIcon" ), "lv" + condLv );
					}
				}

				_sprCaption.addChild( _mcStatusIcon );
			}
		}
	}

	/**
	 * ステータス変化アイコン解放
	 */
	protected void _releaseMcStatusIcon()
	{
		if( _mcStatusIcon != null ) {
			_mcStatusIcon.parent.removeChild( _mcStatusIcon );
			_mcStatusIcon = null;
		}
	}

	/**
	 * ステータス変化効果変更
	 */
	protected void _changeMcStatusEffect()
	{
		_releaseMcStatusEffect();

		_conditionIdxEffect = ( _conditionIdxEffect + 1 ) % _aConditionIdEffect.Count;
		// Rotation works as in _changeMcStatusIcon.
		_createMcStatusEffect();

		_statusCountEffect = _CONDITION_EFFECT_FRAME;
	}

	/**
	 * ステータス変化効果生成
	 */
	protected void _createMcStatusEffect()
	{
		string					id;
		ConditionData			condData = ConditionDataManager.getInstance().getConditionData( ( int ) _aConditionIdEffect[_conditionIdxEffect] );
		// The front, back and ground clips are each optional; a symbol with no matching resource
		// leaves that layer empty.
		if( condData != null && condData.m_bEffect && condData.m_symbol != null )
		{
			id = condData.m_symbol + "_front";
			string	idBack = condData.m_symbol + "_back";
			string	idGround = condData.m_symbol + "_ground";

			McManager.NoErrorCheck();
			_mcStatusEffectFront = ResourceManager.getInstance().createResource( id, getSwfPath()[ 0 ] as string );
			if( _mcStatusEffectFront != null )
			{
				_updateTimeAlertEffect(
					_mcStatusEffectFront
					, false
				);
				_sprFrontBottom.addChild( _mcStatusEffectFront );
			}

			McManager.NoErrorCheck();
			_mcStatusEffectBack = ResourceManager.getInstance().createResource( idBack, getSwfPath()[ 0 ] as string );
			if( _mcStatusEffectBack != null )
			{
				_updateTimeAlertEffect(
					_mcStatusEffectBack
					, false
				);
				_sprBackBottom.addChild( _mcStatusEffectBack );
			}

			McManager.NoErrorCheck();
			_mcStatusEffectGround = ResourceManager.getInstance().createResource( idGround, getSwfPath()[ 0 ] as string );
			if( _mcStatusEffectGround != null )
			{
				_updateTimeAlertEffect(
					_mcStatusEffectGround
					, false
				);
				// Sky monsters keep the ground clip in their own sprite. Others put it on the
				// battle ground sprite, so _updateGroundEffect must place it each draw.
				if( _profSpecies.m_bSky ) {
					_sprGroundBottom.addChild( _mcStatusEffectGround );
					_bStatusUseGroundLayer = false;
				}
				else {
					_mons.m_manager.m_battleParam.m_sprGround.addChild( _mcStatusEffectGround );
					_bStatusUseGroundLayer = true;
				}
			}
		}
	}

	/**
	 * こうかエフェクトのアラーム更新
	 */
	private void _updateTimeAlertEffect( pumpkin.display.MovieClip top, bool bValid )
	{
		// Clips without a timeAlertEffect part are left unchanged.
		if ( top.getChildByTreeNullable( "timeAlertEffect" ) == null ) {
			return;
		}
		
		top.getChildByTree( "timeAlertEffect" ).visible = bValid;
	}

	/**
	 * ステータス変化効果解放
	 */
	protected void _releaseMcStatusEffect()
	{
		// Each layer may be null, since creation skips resources that are missing.
		if( _mcStatusEffectFront != null ) {
			_mcStatusEffectFront.parent.removeChild( _mcStatusEffectFront );
			_mcStatusEffectFront = null;
		}
		if( _mcStatusEffectBack != null ) {
			_mcStatusEffectBack.parent.removeChild( _mcStatusEffectBack );
			_mcStatusEffectBack = null;
		}
		if( _mcStatusEffectGround != null ) {
			_mcStatusEffectGround.parent.removeChild( _mcStatusEffectGround );
			_mcStatusEffectGround = null;
		}
	}

	/**
	 * 地面状態エフェクト更新
	 */
	protected void _updateGroundEffect()
	{
		// A ground clip on the shared ground layer copies this monster's bottom position and
		// scale, relative to that layer, on every draw.
		if( _mcStatusEffectGround != null && _bStatusUseGroundLayer )
		{
			PosScale posScale = calcBottomPosScale( _mcStatusEffectGround.parent );
			_mcStatusEffectGround.x = posScale.pos.x;
			_mcStatusEffectGround.y = posScale.pos.y;
			_mcStatusEffectGround.scaleX = _mcStatusEffectGround.scaleY = posScale.scale;
		}
	}

	////////////////////////////////////////////////////////////////
	// 避けるモード
	//

	protected static readonly int AVOID_FRAME	= ASutil.Calc15FrameRateTo( 2 );

	/**
	 * 避けるモード１
	 */
	protected void _changeAvoid1( bool bPlayer, bool bFront )
	{
		_mode = _MODE_AVOID1;
		_count = 0;
		// The sign of the offset is chosen by side and direction: a player moves x by -5,
		// otherwise +5; front moves y by +30, otherwise -30.
		float x = bPlayer ? -5 : 5;
		float y = bFront ? 30 : -30;
		_startPos	= new AsPoint();
		_endPos		= new AsPoint( x, y );
	}

	/**
	 * 避けるモード２
	 */
	protected void _changeAvoid2()
	{
		_mode = _MODE_AVOID2;
		_count = 0;
		// Stage 2 goes from stage 1's end offset back to (0,0).
		_startPos	= _endPos.clone();
		_endPos		= new AsPoint();
	}

	/**
	 * 避けるモード更新
	 */
	protected void _updateAvoid()
	{
		// _count adds up elapsed frames, so the motion follows real progress; any overshoot is
		// dropped when the next stage resets it to 0.
		_count += ASutil.GetProgressFrame();

		AsPoint pos = new AsPoint();
		pos.x = Interpolate.GetF( 0, AVOID_FRAME, _startPos.x, _endPos.x, 0, _count );
		// Unlike x, y passes an extra argument of a quarter of its distance, for example 7.5 for a
		// move from 0 to 30.
		pos.y = Interpolate.GetF( 0, AVOID_FRAME, _startPos.y, _endPos.y, ( _endPos.y - _startPos.y ) / 4, _count );

		_mcMons.x = pos.x;
		_mcMons.y = pos.y;

		// The end of stage 1 starts stage 2; the end of stage 2 returns to rest through avoidStop.
		if( _count >= AVOID_FRAME ) {
			if( _mode == _MODE_AVOID1 ) {
				_changeAvoid2();
			} else {
				avoidStop();
			}
		}
	}
}
