/// <summary>
/// Animates a monster's experience gauge by scaling two bar clips, nowExpMc and nextExpMc, to
/// percentages of the current level's experience span. setMons loads the level and span, and
/// startAddExpAnim loads a list of level thresholds and starts the add phase. control(), called
/// once per frame, runs the handler for the current phase. Experience is interpolated up to the
/// next threshold, and each threshold reached bumps _levelCount, fires the level-up callback and
/// pauses. A final wait then invokes the end callback. skipAddExpAnim drives the same handlers at
/// once to reach the final values.
/// </summary>
public class MonsterSyntheExpGauge
{
	public static int EVENT_END = 0;
	public static int EVENT_CAN_SKIP = 1;

	protected const int _PHASE_NONE = 0;
	protected const int _PHASE_ADD_EXP = 1;
	protected const int _PHASE_WAIT_LVUP = 2;
	protected const int _PHASE_WAIT_END = 3;
	/// <summary>
	/// Selects which handler control() runs each frame.
	/// </summary>
	protected int _phase = _PHASE_NONE;

	protected int _frame;
	protected int _endFrame;

	protected pumpkin.display.MovieClip _baseMc;
	protected pumpkin.display.MovieClip _expTextMc;
	protected pumpkin.display.MovieClip _lvupMc;
	protected EffectLevelupInStayOut			_lvupEffect;

	// 現在表示中の値
	protected int _level;
	protected int _nowExp;
	protected int _minExp;
	protected int _maxExp;
	protected int _maxLevel;

	// アニメーションで使用
	protected int _startExp;
	protected int _addExp;
	/// <summary>
	/// Cumulative experience thresholds: entry _levelCount is the current level's floor and entry
	/// _levelCount+1 its ceiling. When the ceiling entry is missing, the max experience is the -1
	/// sentinel.
	/// </summary>
	protected System.Collections.ArrayList _aNextExp;
	protected int _levelCount;
	protected int _expProspected;

	protected static readonly int _ADD_ONE_LV_FRAME = ASutil.Calc15FrameRateTo( 4 );
	protected static readonly int _WAIT_LVUP_FRAME = ASutil.Calc15FrameRateTo( 38 );
	protected static readonly int _WAIT_END_FRAME = ASutil.Calc15FrameRateTo( 15 );

	protected static readonly int _GAUGE_SPEED = ASutil.Calc15FrameRateTo( 8 );

	protected ZnCallback.DefaultCallback	_updateLevelUp;
	protected ButtonBase					_skipButton;

	/// <summary>
	/// Ratios are percentages from 0 to 100: the displayed values step toward the _next targets set
	/// by _updateGauge.
	/// </summary>
	protected int _nowRatio;
	protected int _plusRatio;
	protected int _nextNowRatio;
	protected int _nextPlusRatio;
	
	private ProfileExpTable _expTable;
	protected EndAnimCallback	_cbEndAnim;

	///////////
	public MonsterSyntheExpGauge( pumpkin.display.MovieClip baseMc, pumpkin.display.MovieClip expTextMc, pumpkin.display.MovieClip lvupMc, ButtonBase skipButton, ZnCallback.DefaultCallback cbUpdateLevelUp )
	{
		_baseMc = baseMc;
		_expTextMc = expTextMc;
		_lvupMc = lvupMc;
		_updateLevelUp = cbUpdateLevelUp;
		_skipButton = skipButton;
		
		if( _lvupMc != null ) {
			_lvupEffect = new EffectLevelupInStayOut( _lvupMc );
		}

		// With every experience value at zero, _updateGauge below finds max not above min and sets
		// both targets to 0.
		_nextNowRatio = _nowRatio = 0;
		_nextPlusRatio = _plusRatio = 0;
		pumpkin.display.MovieClip clipNowExp = _baseMc.getChildByName( "nowExpMc" ) as pumpkin.display.MovieClip;
		clipNowExp.scaleX = 0.0f;
		pumpkin.display.MovieClip clipNextExp = _baseMc.getChildByName( "nextExpMc" ) as pumpkin.display.MovieClip;
		clipNextExp.scaleX = 0.0f;

		_nowExp = 0;
		_minExp = 0;
		_maxExp = 0;

		_updateGauge();
	}

	/// <summary>
	/// control must not run after this call, because _controlGauge reads _baseMc.
	/// </summary>
	public void release()
	{
		_skipButton = null;

		if( _lvupEffect != null ) {
			_lvupEffect.release();
		}
		_lvupEffect = null;

		_lvupMc = null;
		_baseMc = null;
	}

	public int m_temporaryTotalExp {
		get { return _expProspected; }
		// Only the target for the nextExpMc bar changes, and the bar then slides there in
		// _controlGauge. The value is clamped to the current level's span.
		set {
			_expProspected = value;
			_updateGauge();
		}
	}

	public int m_levelCount {
		get { return _levelCount; }
		set { _levelCount = value; }
	}

	///////////
	public void control()
	{
		switch( _phase ) {
			case _PHASE_NONE: break;
			case _PHASE_ADD_EXP: _controlAddExp(); break;
			case _PHASE_WAIT_LVUP: _controlWaitLvup(); break;
			case _PHASE_WAIT_END: _controlWaitEnd(); break;
		}
		// Runs in every phase, including _PHASE_NONE, so bars keep moving toward their targets
		// after an animation ends.
		_controlGauge();
		// The skip button is enabled once, after the sound manager's isPlayMe() reports false, and
		// only while _canPlayMe is true.
		if( _canPlayMe
		&&	!AsSoundManager.getInstance().isPlayMe()
		&&	_skipButton != null ) {
			// startAddExpAnim resets _canButtonEnable, so the button is enabled at most once per
			// animation.
			if(!_skipButton.isEnable() && _canButtonEnable){
				_skipButton.enable( true );
				_canButtonEnable = false;
			}
		}

		if( _lvupEffect != null ) {
			_lvupEffect.control();
		}
	}
	
	public void setMons( ProfileMonster profMons )
	{
		_level = profMons.m_level;
		_maxLevel = profMons.m_levelMax;
		_levelCount = 0;

		_nextNowRatio = _nowRatio = 0;
		_nextPlusRatio = _plusRatio = 0;

		_nowExp = profMons.m_nowExp;
		_minExp = profMons.m_preExp;
		_maxExp = profMons.m_nextExp;
		_updateGauge();

		// The ratios were zeroed above, so both bars start empty and then grow toward the new
		// targets.
		_baseMc.getChildByName( "nowExpMc" ).scaleX = AScomp.toFloat( _nowRatio ) / 100.0f;
		_baseMc.getChildByName( "nextExpMc" ).scaleX = AScomp.toFloat( _plusRatio ) / 100.0f;
	}

	private bool _canPlayMe = false;
	private bool _canButtonEnable = true;
	public void startAddExpAnim( int nowExp, int addExp, System.Collections.ArrayList aNextExp, EndAnimCallback cbEndAnim )
	{
		_startExp = nowExp;
		_addExp = addExp;
		_aNextExp = aNextExp.Clone() as System.Collections.ArrayList;
		_cbEndAnim = cbEndAnim;
		
		_levelCount = 0;
		_phase = _PHASE_ADD_EXP;
		_frame = 0;
		
		_calcAddExpEndFrame();
		// Only the first segment gets this two-frame minimum; segments started from
		// _controlWaitLvup are not clamped.
		_endFrame = ZnUtils.max( _endFrame, 2 );
		
		_canPlayMe = true;
		_canButtonEnable = true;
	}

	public void skipAddExpAnim()
	{
		_nowExp = _startExp + _addExp;
		_updateGauge();

		if( _levelCount + 1 < _aNextExp.Count ) {
			// Strictly less: reaching a threshold exactly does not count here. With thresholds
			// [0,100,250] and _nowExp 260, _levelCount goes 0→1→2 and stops when index 3 is
			// missing.
			while( _levelCount + 1 < _aNextExp.Count && AScomp.toInt( _aNextExp[ _levelCount + 1 ] ) < _nowExp ) {
				_levelCount ++;
			}
		}

		// 増えたレベルに合わせて、レベルを更新する。
		if( _updateLevelUp != null ) {
			_updateLevelUp();
		}

		_phase = _PHASE_ADD_EXP;
		_calcAddExpEndFrame();
		// Setting _frame to the end makes _controlAddExp land on the segment's final value and
		// choose the next phase.
		_frame = _endFrame;
		_controlAddExp();

		// Pushing past the level-up wait makes _controlWaitLvup finish at once whatever the phase,
		// and one more add step follows.
		_frame = _WAIT_LVUP_FRAME;
		_controlWaitLvup();
		_controlAddExp();
	}

	public void updateGauge()
	{
		_updateGauge();
	}
	
	///////////
	/**
 	* ゲージの制御.
 	*/
	protected void _controlGauge()
	{
		int expRatio = _nowRatio;
		int plusRatio = _plusRatio;

		// Only one bar moves per call: the plus bar waits until the now bar reaches its target.
		if( expRatio != _nextNowRatio ) {
			_nowRatio = AScomp.toInt( expRatio + UnityEngine.Mathf.Ceil( _getSpeed( expRatio, _nextNowRatio ) ) );
		}
		else if( plusRatio != _nextPlusRatio ) {
			_plusRatio = AScomp.toInt( plusRatio + UnityEngine.Mathf.Ceil( _getSpeed( plusRatio, _nextPlusRatio ) ) );
		}

		_baseMc.getChildByName( "nowExpMc" ).scaleX = AScomp.toFloat( _nowRatio ) / 100.0f;
		_baseMc.getChildByName( "nextExpMc" ).scaleX = AScomp.toFloat( _plusRatio ) / 100.0f;
	}

	protected float _getSpeed( float now, float next )
	{
		// The step is capped by the remaining gap, so the bar never overshoots, and the sign
		// follows the direction.
		float speed = UnityEngine.Mathf.Min( (float)_GAUGE_SPEED, AScomp.Abs( next - now ) );
		if( now > next ) {
			return -speed;
		}
		else {
			return speed;
		}
	}

	protected void _updateGauge()
	{
		int expRatio = 0;
		int plusRatio = 0;

		// -1 means there is no next level, and both ratios stay 0.
		if( _maxExp != -1 ) {
			if( _maxExp > _minExp ) {
				int exp = ZnUtils.limit( _nowExp, _minExp, _maxExp );
				// Example: min 100, max 200, now 150 gives floor(50/100*100) = 50. Values outside
				// the span clamp to 0 or 100.
				expRatio = AScomp.toInt( UnityEngine.Mathf.Floor( AScomp.toFloat( exp - _minExp ) / AScomp.toFloat( _maxExp - _minExp ) * 100 ) );
				exp = ZnUtils.limit( _expProspected, _minExp, _maxExp );
				plusRatio = AScomp.toInt( UnityEngine.Mathf.Floor( AScomp.toFloat( exp - _minExp ) / AScomp.toFloat( _maxExp - _minExp ) * 100 ) );
			}
		}
		else {
			// 経験値最大
			expRatio = 0;
		}

		_nextNowRatio = expRatio;
		_nextPlusRatio = plusRatio;
	}

	///////////
	protected void _calcAddExpEndFrame()
	{
		// _levelCount must index an existing entry.
		int startExp = AScomp.toInt( _aNextExp[ _levelCount ] );
		int maxNextExp = _aNextExp.Count > ( _levelCount + 1 ) ? AScomp.toInt( _aNextExp[ _levelCount + 1 ] ) : -1;

		if( maxNextExp != -1 ) {
			int lvupSpanExp = maxNextExp - startExp;
			int nowExp = ZnUtils.min( _startExp + _addExp, maxNextExp );

			float startRatio = AScomp.toFloat( _startExp - startExp ) / AScomp.toFloat( lvupSpanExp );
			float nowRatio = AScomp.toFloat( nowExp - startExp ) / AScomp.toFloat( lvupSpanExp );

			// Example: thresholds [0,100], _startExp 20, _addExp 50 give nowExp 70 and ratios 0.2
			// to 0.7, so the segment lasts half of _ADD_ONE_LV_FRAME, truncated.
			_endFrame = AScomp.toInt( ( nowRatio - startRatio ) * _ADD_ONE_LV_FRAME );
		}
		else {
			// With no next level there is no interpolation, and _controlAddExp sets the value at
			// once.
			_endFrame = 0;
		}
	}

	///////////
	protected void _controlAddExp()
	{
		_frame += ASutil.GetProgressFrame();

		_minExp = AScomp.toInt( _aNextExp[ _levelCount ] );
		_maxExp = _getMaxExpByLevelCountPlus1();

		int now = 0;
		if( _maxExp != -1 ) {
			now = ZnUtils.min( _startExp + _addExp, _maxExp );
			if( _endFrame > 0 ) {
				_nowExp = Interpolate.Get( 0, _endFrame, _startExp, now, 0, _frame );
			}
			else {
				_nowExp = now;
			}
		}

		_updateGauge();

		// During adding the bars jump straight to the targets, bypassing _controlGauge's stepping.
		_nowRatio = _nextNowRatio;
		_plusRatio = _nextPlusRatio;

		// An add of 0 ends the segment on its first call.
		if( _frame >= _endFrame || _addExp == 0 ) {
			// Keeps only the experience still to add beyond this segment.
			_addExp -= now - _startExp;
			_startExp = now;

			// Ending exactly on the ceiling means a level was gained.
			if( _maxExp != -1 && now == _maxExp ) {
				_levelCount ++;

				// 増えたレベルに合わせて、レベルを更新する。
				if( _updateLevelUp != null ) {
					_updateLevelUp();
				}
				
				_phase = _PHASE_WAIT_LVUP;
				_frame = 0;
			}
			else {
				_phase = _PHASE_WAIT_END;
				_frame = 0;
			}
		}
	}

	protected void _controlWaitLvup()
	{
		bool muteMe = AsSoundManager.getInstance().isMeMute();
		
		_frame += ASutil.GetProgressFrame();
		// Also ends early once the ME is muted and no longer playing.
		if( ( muteMe && !AsSoundManager.getInstance().isPlayMe() ) || _frame >= _WAIT_LVUP_FRAME )
		{
			// 0 is clamped up to _minExp by _updateGauge, so the bar shows empty for the new
			// level.
			_nowExp = 0;
			_minExp = AScomp.toInt( _aNextExp[ _levelCount ] );
			_maxExp = _getMaxExpByLevelCountPlus1();

			_updateGauge();

			_phase = _PHASE_ADD_EXP;
			_frame = 0;
			_calcAddExpEndFrame();
		}
	}

	protected void _controlWaitEnd()
	{
		_frame += ASutil.GetProgressFrame();
		if( _frame >= _WAIT_END_FRAME ) {
			_phase = _PHASE_NONE;
			
			if(	_cbEndAnim != null ) {
				// Cleared before the call, so it fires once and the callback may start a new
				// animation.
				EndAnimCallback cb = _cbEndAnim;
				_cbEndAnim = null;
				cb( this );
			}
		}
	}
	
	private int _getMaxExpByLevelCountPlus1()
	{
		// Returns the -1 sentinel when the list has no entry past the current level.
		return _aNextExp.Count <= _levelCount+1 ? -1 : AScomp.toInt( _aNextExp[ _levelCount+1 ] );
	}

	public delegate void EndAnimCallback( MonsterSyntheExpGauge gauge );
}
