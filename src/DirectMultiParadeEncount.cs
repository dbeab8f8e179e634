/*
 * Walks the enemy side (division 1) in from the right at the start of a wave while an encounter
 * caption shows the wave count. The constructor's _setup places each enemy at a start X beyond the
 * screen, records its end X and a random start delay, and starts the message. Each _control frame
 * ticks the message until it asks for release and moves the enemies along an interpolated offset.
 * The direct ends once the message is gone and _frame reaches _endFrame plus the largest delay. At
 * that point enemies leave direct mode, switch to the fight motion, and cbEnd runs.
 */
using System.Collections;
using System;
using System.Collections.Generic;

class DirectMultiParadeEncount : DirectBase
{
	protected CreatureManager _creatureManager;
	protected EffectOneMcAndMessage _effMessage;
	protected int _division;
	protected float _startOffsetX;
	protected float _endOffsetX;
	protected int _frame;
	protected int _endFrame;
	protected int _maxDelayFrame;
	protected ArrayList _aEndPosX = new ArrayList();
	protected List<int> _frameList = new List<int>();
	protected List<int> _delayList = new List<int>();

	private string _encountMsg;
	private string _waveCountMsg;
	private Action _cbEnd;

	public DirectMultiParadeEncount(CreatureManager creatureManager, string encountMessage, string waveMessage,
									float startOffsetX, float endOffsetX, int frame, Action cbEnd )
	{
		_creatureManager = creatureManager;
		_division = 1;	// 動かすのは敵だけ
		_startOffsetX = startOffsetX;
		_endFrame = frame;
		_frame = 0;
		_cbEnd = cbEnd;
		_encountMsg = encountMessage;
		_waveCountMsg = waveMessage;

		_setup();
	}

	public static ArrayList getSwfPath() {
		ArrayList aPath = new ArrayList( new string[] {
			"Caption/CaptionWaveMessage.swf",
		} );
		return aPath;
	}

	public override void release() {
		base.release();

		_cbEnd = null;
		if ( _effMessage != null ) { _effMessage.release(); }
		_effMessage = null;
	}

	protected override void _control()
	{
		if ( _effMessage != null ) {
			_effMessage.control();
			if ( _effMessage.m_bRequestRelease == true ) {
				_effMessage.release();
				_effMessage = null;
			}
		}
		if ( _bEnd == false ) {
			_moveMonsterPos();
			if ( _checkEndDirect() ) { _endDirect(); }
		}
	}

	protected void _setup()
	{
		ArrayList aCreature = _creatureManager.getCreatures(_division);
		float zoom = 1.0f / _creatureManager.m_battleParam.m_bgManager.m_scale;
		float scrollPos = _creatureManager.m_battleParam.m_bgManager.m_offset +
		                  _creatureManager.m_battleParam.m_bgInfo.m_scrollPos;

		// After the loop, maxPosX holds the smallest m_posX and minPosX the largest. With no
		// enemies they stay 999999 and 0.
		float maxPosX = 999999f;
		float minPosX = 0f;
		foreach ( BattleMonster mons in aCreature ) {
			if ( mons.m_posX < maxPosX ) { maxPosX = mons.m_posX; }
			if ( mons.m_posX > minPosX ) { minPosX = mons.m_posX; }
		}
		// This centers the formation width in half the screen. Example with zoom 1 and enemies at
		// X 100 and 300: the width is 200, so the value is (512 - 200) / 2 = 156, and _endOffsetX
		// becomes 512 + 156 + 80 + scrollPos.
		float diffRetreatFormation = ( 512f * zoom - ( minPosX - maxPosX ) ) / 2;
		float addDefaultRetreat = 80;

		_endOffsetX   = 512f * zoom + diffRetreatFormation + addDefaultRetreat + scrollPos;
		// Start X is one full screen width plus 128 past the scrolled view, so enemies begin off
		// the right edge.
		_startOffsetX = 1024f * zoom + scrollPos + 128;

		int delay = 0;
		foreach (BattleMonster mons in aCreature) {
			mons.setDirectMode(true);

			// diffX is each enemy's distance from the leftmost one, so the formation keeps its
			// shape at both the start and end positions.
			float diffX   = mons.m_posX - maxPosX;
			float retrVal = diffX + _endOffsetX;
			mons.m_posX  = (diffX + _startOffsetX);

			// Only the y of this point is read, in _moveMonsterPos, before the x is replaced.
			mons.m_profMons.m_formationPos = new AsPoint(mons.m_posY, mons.m_posY);

			_aEndPosX.Add( retrVal );
			_delayList.Add( delay );
			_frameList.Add( 0 );

			mons.setMotion("walk", false, false);

			// The first enemy gets delay 0 and each later one an integer from 1 to 5. The draw
			// made after the last enemy is never used.
			if ( _maxDelayFrame < delay ) { _maxDelayFrame = delay; }
			delay = UnityEngine.Random.Range(1, 6);
		}

		pumpkin.display.MovieClip waveMc = ResourceManager.getInstance().createResource( "WaveMessageMc", (string)getSwfPath()[0] );

		TextControl.setText( waveMc.getChildByTree("WaveTextMc.WaveTextDt"),
							 _waveCountMsg, false, true );

		_effMessage = new EffectOneMcAndMessage(_encountMsg, waveMc,
			_creatureManager.m_battleParam.getPrioritySpr(113), null);
		_effMessage.playIn();
	}

	protected void _moveMonsterPos()
	{
		_frame++;
		ArrayList aMons = _creatureManager.getCreatures(_division);
		// The parallel lists are indexed by position, so getCreatures must return the enemies in
		// the same order and count as in _setup.
		for (int i = 0, max = aMons.Count; i < max; i++) {
			if (_delayList[i] > 0) {
				_delayList[i] --;
				continue;
			}
			// An enemy stops once its own frame count passes _endFrame, so its last step is at
			// _endFrame + 1.
			if (_endFrame < _frameList[i]) { continue; }
			_frameList[i] ++;
			MultiBattleMonster mons = aMons[i] as MultiBattleMonster;
			float endPosX = AScomp.toFloat(_aEndPosX[i]);
			float inc = Interpolate.GetF(0, _endFrame, _startOffsetX, 0, -(_startOffsetX / 4), _frameList[i]);
			AsPoint relativePos = mons.getMoveEnemyPoint();

			// The interpolated offset is added to the end X. The relative move point is added only
			// to the drawn position, not to the stored formation X.
			mons.m_posX = endPosX + inc + relativePos.x;
			mons.m_posY = mons.m_profMons.m_formationPos.y + relativePos.y;

			mons.m_profMons.m_formationPos = new AsPoint(endPosX + inc, mons.m_profMons.m_formationPos.y);
		}
	}

	protected bool _checkEndDirect() {
		bool bRetr = true;
		// The direct cannot end while the message effect is alive, even after all enemies have
		// finished walking.
		if ( _effMessage != null ||
			 _frame < (_endFrame + _maxDelayFrame) ) { bRetr = false; }

		return bRetr;
	}

	protected void _endDirect() {
		_bEnd = true;
		ArrayList aMons = _creatureManager.getCreatures( _division );
		foreach ( BattleMonster mons in aMons ) {
			mons.setDirectMode( false );
			mons.setMotion("fight", false, false);
		}
		if ( _cbEnd != null ) { _cbEnd(); }
	}
}
