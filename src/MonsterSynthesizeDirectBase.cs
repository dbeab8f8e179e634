/*
 * Plays a synthesis animation, stepped frame by frame as a state machine of phases. The owner
 * calls control() every frame; it runs the per-frame handler of the current phase and then applies
 * the screen shake, while _step() changes phase and runs that phase's one-time setup. The sequence
 * is a timed wait, a zoom-in, an opening telop, a power-up, staggered attack jumps onto the base
 * monster ending in a smash, a result telop, the experience and level-up display, an open-ended
 * message wait ended by messageWaitFinish(), and a zoom-out to PHASE_EXIT. _count is the frame
 * counter shared by all phases, and each phase setup resets it. skip() can jump ahead to the
 * experience phase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class MonsterSynthesizeDirectBase
{
	/// <summary>
	/// _phase starts at 0, which is PHASE_NONE. PHASE_NONE and PHASE_EXIT have no setup or
	/// per-frame handler, so entering PHASE_EXIT just stops the machine.
	/// </summary>
	protected const int PHASE_NONE = 0;
	protected const int PHASE_WAIT = 1;
	protected const int PHASE_ZOOM_IN = 2;
	protected const int PHASE_IN_TELOP = 3;
	protected const int PHASE_START = 4;
	protected const int PHASE_POWER_IN = 7;
	protected const int PHASE_MONS_ATTACK = 8;
	protected const int PHASE_END_TELOP = 9;
	protected const int PHASE_ADD_EXP = 10;
	protected const int PHASE_MESSAGE_WAIT = 11;
	protected const int PHASE_ZOOM_OUT = 12;
	protected const int PHASE_EXIT = 13;
	
	protected int _phase;

	protected MovieClip _baseMc;
	protected Sprite _captionSpr;
	
	protected MonsterSynthesizeParam _baseMonsterParam;
	protected MonsterSynthesizeParamAdd _addMonsterParam;

	protected int _count;
	protected int _countJingle;

	/// <summary>
	/// The zoom runs bgTopMc from its scale at construction down to 0.8, and from its y at
	/// construction to y + 20. The zoom-out runs the same ranges in reverse.
	/// </summary>
	protected float _scaleStart;
	protected float _scaleEnd;
	
	protected float _moveStartY;
	protected float _moveEndY;

	protected MovieClip _telopMc;
	protected MovieClip _expPlusMc;
	
	protected int _waitCount;
	
	protected int _nextPhase;
	
	protected float _zoom;
	
	protected AsPoint _basePos;

	/// <summary>
	/// _nowPos is the resting position of bgTopMc. _controlShake writes it back to bgTopMc every
	/// frame, so any move of bgTopMc has to go through _nowPos or it is overwritten.
	/// </summary>
	protected AsPoint _nowPos;
	
	/// <summary>
	/// While set, _controlShake jitters bgTopMc around _nowPos by _shakeSize. Power-in uses a size
	/// of 6 and the smash uses 10.
	/// </summary>
	protected bool _bShake = false;
	protected float _shakeSize;
	
	protected ButtonBase _skipButton;
	
	protected EffectLevelupInStayOut _lvupEffect = null;
	
	protected ProfileMonsterLevelup _levelUpData;
	
	protected MovieClip _animeMc = null;
    private bool _bSkip = false;

	/// <summary>
	/// These are cumulative frame thresholds for the power-in phase, compared against _count.
	/// _prevCount holds the count from the previous frame so that each threshold fires only on the
	/// frame it is crossed.
	/// </summary>
	protected int _powEfcWait;
	protected int _powFontPreWait;
	protected int _powFontLoopWait;
	protected int _powFontEndWait;
	protected int _prevCount;
	
	/// <summary>
	/// Attack jumps created for the attack phase. They are released and the list is cleared when
	/// that phase ends or when skip() runs.
	/// </summary>
	private List<SynthesizeAttackJump> _addMonsAttackList = new List<SynthesizeAttackJump>();
	
	/// <summary>
	/// Both counters count frames since the last hit or smash: _shakeCount ends the smash shake and
	/// _auraCount decides when the attack phase can end. _smashWait counts down to the smash once
	/// every jump has hit.
	/// </summary>
	private int _auraCount;
	private int _shakeCount;
	private int _smashWait;

    public delegate UnityEngine.Object _attack_cbAddAttackCallback();

	public MonsterSynthesizeDirectBase(Sprite captionSpr, MovieClip baseMc, MonsterSynthesizeParam baseParam, MonsterSynthesizeParamAdd add, ButtonBase skipButton, ProfileMonsterLevelup levelUpData)
	{
		_captionSpr = captionSpr;
		_baseMc = baseMc;
		_baseMonsterParam = baseParam;
		_addMonsterParam = add;
		_skipButton = skipButton;
		_levelUpData = levelUpData;
		
		// The start positions are recorded so that later phases can place the icons back from
		// them.
		_baseMonsterParam.m_monster.m_orgPos = _baseMonsterParam.m_monster.m_pos;

		foreach (SynthesizeIcon icon in add.m_aMonster)
		{
			icon.m_orgPos = icon.m_pos;
		}

		_nowPos = _basePos = new AsPoint(_baseMc.getChildByName("bgTopMc").x, _baseMc.getChildByName("bgTopMc").y);
		_scaleStart = _baseMc.getChildByName("bgTopMc").scaleX;
		_scaleEnd = 0.8f;
		
		_moveStartY = _baseMc.getChildByName("bgTopMc").y;
		_moveEndY = _baseMc.getChildByName("bgTopMc").y + 20f;

		AsSoundManager.getInstance().fadeOutBgm(30, false);
		
		// The object starts in PHASE_WAIT, and the zoom-in begins after ZOOM_BEFORE_WAIT frames.
		_wait(PHASE_ZOOM_IN, ConfigMSAnime.ZOOM_BEFORE_WAIT);
	}
	
	/// <summary>
	/// The base class never reports message wait or end. The subclasses override both properties to
	/// expose those phases to the owner.
	/// </summary>
	public virtual bool m_bMessageWait
	{
		get
		{
			return false;
		}
	}
	
	public virtual bool m_bEnd
	{
		get
		{
			return false;
		}
	}
	
	/// <summary>
	/// Set only when the result animation is shown in _stepEndTelop, so a skipped run leaves it
	/// unset.
	/// </summary>
	public bool m_bDisplayNews { get; protected set; }
	
	/// <summary>
	/// Removes the result animation, the telop and the experience label, and releases the level-up
	/// effect. The caption sprite is dropped, so no telop may be created after this call.
	/// </summary>
	public virtual void release()
	{
		endSynthesizeAnime();
		_releaseTelop();
		_releaseExpPlus();
		
		if (_lvupEffect != null)
		{
			_lvupEffect.release();
		}
		
		_lvupEffect = null;

		_captionSpr = null;
	}
	
	/// <summary>
	/// Once _animeMc is null, calling this again does nothing.
	/// </summary>
	public void endSynthesizeAnime()
	{
		if (_animeMc != null && _animeMc.parent != null)
		{
			_animeMc.parent.removeChild(_animeMc);
		}
		
		_animeMc = null;
	}

	/// <summary>
	/// A request to re-enter the current phase is ignored, so each setup runs once per change.
	/// _phase is assigned before the setup runs, so a setup that calls _step itself, as _stepStart
	/// does, ends in the newer phase.
	/// </summary>
	protected virtual void _step(int phase)
	{
		if (_phase == phase)
		{
			return;
		}
		
		_phase = phase;

		switch (phase)
		{
			case PHASE_WAIT:
				_stepWait();
				break;
			
			case PHASE_ZOOM_IN:
				_stepZoomIn();
				break;
			
			case PHASE_IN_TELOP:
				_stepInTelop();
				break;
			
			case PHASE_START:
				_stepStart();
				break;
			
			case PHASE_POWER_IN:
				_stepPowerIn();
				break;
			
			case PHASE_MONS_ATTACK:
				_stepMonsAttack();
				break;
			
			case PHASE_END_TELOP:
				_stepEndTelop();
				break;
			
			case PHASE_ADD_EXP:
				_stepAddExp();
				break;
			
			case PHASE_MESSAGE_WAIT:
				_stepMessageWait();
				break;
			
			case PHASE_ZOOM_OUT:
				_stepZoomOut();
				break;
		}
	}
	
	/// <summary>
	/// Phase logic runs first, so the shake uses the _nowPos and _bShake values updated on this
	/// frame.
	/// </summary>
	public virtual void control()
	{
		_control();
		_controlShake();
	}


	protected virtual void _control()
	{
		switch (_phase)
		{
			case PHASE_WAIT:
				_controlWait();
				break;
			
			case PHASE_ZOOM_IN:
				_controlZoomIn();
				break;

			case PHASE_IN_TELOP:
				_controlInTelop();
				break;
			
			case PHASE_START:
				_controlStart();
				break;
			
			case PHASE_POWER_IN:
				_controlPowerIn();
				break;

			case PHASE_MONS_ATTACK:
				_controlMonsAttack();
				break;
			
			case PHASE_END_TELOP:
				_controlEndTelop();
				break;
			
			case PHASE_ADD_EXP:
				_controlAddExp();
				break;
			
			case PHASE_MESSAGE_WAIT:
				_controlMessageWait();
				break;
			
			case PHASE_ZOOM_OUT:
				_controlZoomOut();
				break;
		}
		
		if (_lvupEffect != null)
		{
			_lvupEffect.control();
		}
	}
	
	/// <summary>
	/// The x jitter is recentred by subtracting half of _shakeSize; y gets no such offset. When
	/// shaking stops, bgTopMc snaps back to _nowPos exactly.
	/// </summary>
	protected virtual void _controlShake()
	{
		if (_bShake)
		{
			_baseMc.getChildByName("bgTopMc").x = _nowPos.x + ZnRandom.globalInstance().getRange16(0, _shakeSize) - _shakeSize / 2f;
			_baseMc.getChildByName("bgTopMc").y = _nowPos.y + ZnRandom.globalInstance().getRange16(0, _shakeSize);
		}
		else
		{
			_baseMc.getChildByName("bgTopMc").x = _nowPos.x;
			_baseMc.getChildByName("bgTopMc").y = _nowPos.y;
		}
	}

	protected virtual void _stepWait()
	{
	}
		
	protected virtual void _controlWait()
	{
        // The count falls by the frames elapsed, so a large step can overshoot below zero. The
        // pending phase is entered on the first frame at or below zero.
        _waitCount -= ASutil.GetProgressFrame();
		if (_waitCount <= 0)
		{
			_step(_nextPhase);
		}
	}
			
	/// <summary>
	/// If the machine is already waiting, _step ignores the call, but the target phase and the
	/// count are still replaced, so the newest wait wins.
	/// </summary>
	protected virtual void _wait(int phase, int wait)
	{
		_nextPhase = phase;
		_waitCount = wait;
		_step(PHASE_WAIT);
	}

	protected virtual void _stepZoomIn()
	{
		_stepAddMonsGather();
		
		_count = 0;
	}
	
	protected virtual void _controlZoomIn()
	{
		_controlAddMonsGather();
		
		_count += ASutil.GetProgressFrame();
		
		DisplayObject bgMc = _baseMc.getChildByName("bgTopMc");
		
        // Scale goes from _scaleStart to _scaleEnd over ZOOM_IN_FRAME frames of _count, and
        // _nowPos.y follows the same kind of curve.
        float s = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _scaleStart, _scaleEnd, (_scaleEnd-_scaleStart)/4, _count);
        _baseMc.getChildByName("bgTopMc").scaleY = s;
        bgMc.scaleX = s;

        _nowPos.y = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _moveStartY, _moveEndY, (_moveEndY - _moveStartY) / 4, _count);
		
		// Start and end are both the recorded original x, so the base icon, the top icon and the
		// gathered icons are held at their start x.
		AsPoint point = _baseMonsterParam.m_monster.m_orgPos;
        point.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_IN_FRAME, point.x, point.x, 0, _count);
		_baseMonsterParam.m_monster.m_pos = point;
		
		point = _addMonsterParam.m_topMonster.m_orgPos;
        point.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_IN_FRAME, point.x, point.x, 0, _count);
		_addMonsterParam.m_topMonster.m_pos = point;
		
		ArrayList icons = _selectGatherTarget();
		for (int i = 0; i < icons.Count; ++i)
		{
			point = (icons[i] as SynthesizeIcon).m_orgPos;
            point.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_IN_FRAME, point.x, point.x, 0, _count);
			(icons[i] as SynthesizeIcon).m_pos = point;
		}
		
        // Both the icon move and the zoom have to finish, so the longer of the two decides when
        // the telop starts.
        if (_count >= ConfigMSAnime.MONSTER_IN_FRAME && _count >= ConfigMSAnime.ZOOM_IN_FRAME)
		{
			_step(PHASE_IN_TELOP);
		}
	}
		
	/// <summary>
	/// Puts every participating icon into its stay motion and shows the opening telop.
	/// </summary>
	protected virtual void _stepInTelop()
	{
		_baseMonsterParam.m_monster.setMotion("stay", true);
		_addMonsterParam.m_topMonster.setMotion("stay", true);
		ArrayList icons = _selectGatherTarget();
		foreach ( SynthesizeIcon icon in icons )
		{
			icon.setMotion("stay", true);
		}
		
		AsSoundManager.getInstance().playSe( 60 );
		_createTelop("startMc");
		_count = 0;
	}

	protected virtual void _controlInTelop()
	{
		// Frames are counted only while the telop rests on its stay label, so its in animation
		// does not use up IN_TELOP_WAIT.
		if (_telopMc.currentLabel == "stay")
		{
			_count += ASutil.GetProgressFrame();
			
			if (_count >= ConfigMSAnime.IN_TELOP_WAIT)
			{
				ZnUtils.playLabel(_telopMc, "out");
			}
		}
        else if (_telopMc.currentLabel == "end")
		{
			// When the out animation reaches end, the telop is removed before the phase moves on.
			_releaseTelop();
			_step(PHASE_START);
		}
	}

	/// <summary>
	/// Any earlier telop is removed first, so at most one exists at a time. After a skip, the new
	/// telop is stopped on stay instead of playing in, so it appears at once.
	/// </summary>
	protected void _createTelop(string className)
	{
		_releaseTelop();
		
		_telopMc = ResourceManager.getInstance().createResource(className, MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string) as MovieClip;
		_captionSpr.addChild(_telopMc);
		
		if (_bSkip) {
			ZnUtils.StopLabel(_telopMc, "stay");
		} else {
			ZnUtils.playLabel(_telopMc, "in");
		}
	}
	
	protected virtual void _releaseTelop()
	{
		_telopMc = ZnUtils.removeParent<MovieClip>(_telopMc);
	}
	
	/// <summary>
	/// Builds the gained-experience label from _levelUpData.addedExp, attaches it under
	/// baseMonsterMc.expPlusMc and holds it on stay. Any earlier label is removed first.
	/// </summary>
	protected void _createExpPlus()
	{
		_releaseExpPlus();

		_expPlusMc = ResourceManager.getInstance().createResource("expPlusMc", MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string) as MovieClip;
		
		int getExp = _levelUpData.addedExp;
		
		TextControl.setText(_expPlusMc.getChildByTree("expMaxMc.textDt"), "獲得" + getExp);
		TextControl.setText(_expPlusMc.getChildByTree("expMaxMc.text2Dt"), "經驗值");

		(_baseMc.getChildByTree("baseMonsterMc.expPlusMc") as DisplayObjectContainer).addChild(_expPlusMc);
		
		ZnUtils.StopLabel(_expPlusMc, "stay");
	}
	
	protected virtual void _releaseExpPlus()
	{
		_expPlusMc = ZnUtils.removeParent<MovieClip>(_expPlusMc);
	}
	
	/// <summary>
	/// Clears the skip flag so that later telops play in and _stepEndTelop runs. It then moves
	/// straight on to power-in within the same call.
	/// </summary>
	protected virtual void _stepStart()
	{
		_bSkip = false;
		_step(PHASE_POWER_IN);
	}
	
	protected virtual void _controlStart()
	{
	}
	
	/// <summary>
	/// In any phase up to the attack, the zoom is set to its final values, the base monster is
	/// placed and set to stay, and shake, effects and attack jumps are cleared. The machine then
	/// jumps to the experience phase, so the result telop setup never runs. From the result telop
	/// the machine goes straight to experience, and from experience on only _onSkip runs. _bSkip
	/// stays set until _stepStart clears it.
	/// </summary>
	public virtual void skip()
	{
        _bSkip = true;
	
		switch (_phase)
		{
			case PHASE_WAIT:
			case PHASE_ZOOM_IN:
			case PHASE_IN_TELOP:
			case PHASE_START:
			case PHASE_POWER_IN:
			case PHASE_MONS_ATTACK:
				DisplayObject bgMc = _baseMc.getChildByName("bgTopMc");
				
				// Evaluating the curves at frame ZOOM_IN_FRAME gives the end values of the
				// zoom-in.
				float s = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _scaleStart, _scaleEnd, (_scaleEnd-_scaleStart)/4, ConfigMSAnime.ZOOM_IN_FRAME);
				_baseMc.getChildByName("bgTopMc").scaleY = s;
				bgMc.scaleX = s;
				
				_nowPos.y = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _moveStartY, _moveEndY, (_moveEndY - _moveStartY) / 4, ConfigMSAnime.ZOOM_IN_FRAME);
				
				AsPoint point = _baseMonsterParam.m_monster.m_orgPos;
				point.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_IN_FRAME, point.x, point.x, 0, ConfigMSAnime.MONSTER_IN_FRAME);
				_baseMonsterParam.m_monster.m_pos = point;
				_baseMonsterParam.m_monster.setMotion("stay", true);
				_baseMonsterParam.m_monster.m_mcMons.m_bPause = false;

				_bShake = false;

				_baseMonsterParam.m_monster.m_effectManager.clearEffect();
				_addMonsterParam.m_topMonster.m_effectManager.clearEffect();

				for (int i = 0; i < _addMonsAttackList.Count; ++i)
				{
					_addMonsAttackList[i].release();
				}
				
				_addMonsAttackList.Clear();
				
				_step(PHASE_ADD_EXP);
				break;

			case PHASE_END_TELOP:
				_step(PHASE_ADD_EXP);
				break;
			
			case PHASE_ADD_EXP:
				break;
		}

		// The hook runs on every skip, whatever the phase.
		_onSkip();
	}
	
	protected virtual void _onSkip()
	{
	}

	/// <summary>
	/// The thresholds add up. For example, a font pre wait of 10, a font frame count of 30 and an
	/// end wait of 20 give shaking from frame 10 to frame 40 and the attack at frame 60.
	/// </summary>
	protected virtual void _stepPowerIn()
	{
		_count = 0;
		_prevCount = 0;

		_powEfcWait = ConfigMSAnimeNormal.ADD_TENSION_EFEC_PRE_WAIT;
		_powFontPreWait = ConfigMSAnimeNormal.ADD_TENSION_FONT_PRE_WAIT;
		_powFontLoopWait = ConfigMSAnimeNormal.ADD_TENSION_FONT_FRAME + _powFontPreWait;
		_powFontEndWait = ConfigMSAnimeNormal.ADD_TENSION_FONT_END_WAIT + _powFontLoopWait;

        _addMonsterParam.m_topMonster.setMotion("fight");
        _baseMonsterParam.m_monster.setMotion("fight");

		ArrayList icons = _selectGatherTarget();
		foreach ( SynthesizeIcon icon in icons )
		{
			icon.setMotion("fight", true);
		}
	}
		
	protected virtual void _controlPowerIn()
	{
		_prevCount = _count;

        _count += ASutil.GetProgressFrame();
		
		// The power-up sound and effect start once, on the base icon, the top icon and every
		// gathered icon.
		if (_count >= _powEfcWait && _prevCount < _powEfcWait)
		{
			AsSoundManager.getInstance().playSe(67);
			_baseMonsterParam.m_monster.startEffect(MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string, "effect");
			_addMonsterParam.m_topMonster.startEffect(MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string, "effect");
			foreach (SynthesizeIcon icon in _selectGatherTarget())
			{
				icon.startEffect(MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string, "effect");
			}
		}

		// Each threshold is tested on its own, so a large frame step that crosses several of them
		// fires each one in order.
		if (_count >= _powFontPreWait && _prevCount < _powFontPreWait)
		{
			_bShake = true;
			_shakeSize = 6;
		}
		if (_count >= _powFontLoopWait && _prevCount < _powFontLoopWait)
		{
			_bShake = false;
		}
		if (_count >= _powFontEndWait && _prevCount < _powFontEndWait)
		{
			_step(PHASE_MONS_ATTACK);
		}
	}

	protected virtual void _stepMonsAttack()
	{
		SynthesizeIcon target = _baseMonsterParam.m_monster;
		SynthesizeIcon source = _addMonsterParam.m_topMonster;

		ArrayList icons = _selectGatherTarget();
		for (int i = 0; i < icons.Count; ++i)
		{ 
			// The delay is ATTACK_INTERVAL times (icons.Count - i - 1). With three gathered icons
			// and an interval of 10, icons 0, 1 and 2 start after 20, 10 and 0 frames.
			SynthesizeAttackJump attackJump = new SynthesizeAttackJump(_baseMc, icons[i] as SynthesizeIcon, target, (ConfigMSAnime.ATTACK_INTERVAL)*((icons.Count-i-1)), true, _cbAttackHit);
			_addMonsAttackList.Add(attackJump);
		}
		
		// The top monster waits icons.Count intervals, 30 in that example, so it always jumps
		// last.
		SynthesizeAttackJump addMonsAttackJump = new SynthesizeAttackJump(_baseMc, source, target, (ConfigMSAnime.ATTACK_INTERVAL)*((icons.Count)), false, _cbAttackHit);
		_addMonsAttackList.Add(addMonsAttackJump);
	}

	protected virtual void _controlMonsAttack()
	{
		// These flags stay true only if every jump reports hit, and every jump reports ended, on
		// this frame.
		bool bHitFinish = true;
		bool bEnd = true;
		
		for (int i = 0; i < _addMonsAttackList.Count; ++i)
		{
			SynthesizeAttackJump attackJump = _addMonsAttackList[i];
			attackJump.control();
			
			if (!attackJump.isHit())
			{
				bHitFinish = false;
			}
			
			if (!attackJump.isEnd())
			{
				bEnd = false;
			}
		}
		
		// The countdown runs only once every jump has hit, and each hit rewinds it to
		// AURA_SMASH_WAIT, so the smash fires that many frames after the final hit.
		if (bHitFinish)
		{
			_smashWait -= ASutil.GetProgressFrame();
			
			// After a smash _smashWait is parked far above zero, so the smash fires once until a
			// new hit resets it.
			if (_smashWait <= 0)
			{
				for (int i = 0; i < _addMonsAttackList.Count; ++i)
				{
					_addMonsAttackList[i].smash();
				}
				
				_cbSmash();
				_smashWait = int.MaxValue;
			}
		}

        // Each hit and the smash reset this counter, so the smash shake stops after
        // AURA_SHAKE_FRAME frames.
        _shakeCount += ASutil.GetProgressFrame();
		
		if (_bShake && _shakeCount > ConfigMSAnime.AURA_SHAKE_FRAME)
		{
			_bShake = false;
		}

        _auraCount += ASutil.GetProgressFrame();
		
		// The phase ends only when every jump has ended and AURA_SMASH_FRAME frames have passed
		// since the last hit or smash. The jumps are released before the phase changes.
		if (bEnd && _auraCount > ConfigMSAnime.AURA_SMASH_FRAME)
		{
			_bShake = false;
			for (int i = 0; i < _addMonsAttackList.Count; ++i)
			{
				_addMonsAttackList[i].release();
			}
			
			_addMonsAttackList.Clear();
			
			_step(PHASE_END_TELOP);
		}
	}
	
	/// <summary>
	/// Each jump calls this when it hits the base monster. It plays the hit sound and effect, and
	/// switches the motion to stay only when the monster is not already in stay. It also resets the
	/// shake and aura counters and arms the smash countdown.
	/// </summary>
	protected void _cbAttackHit()
	{
		AsSoundManager.getInstance().playSe(18);
		_baseMonsterParam.m_monster.startEffect(MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string, "effect");

        if (_baseMonsterParam.m_monster.m_motionLabel != "stay")
        {
            _baseMonsterParam.m_monster.setMotion("stay");
        }
        _shakeCount = 0;
        _auraCount = 0;
        _smashWait = ConfigMSAnime.AURA_SMASH_WAIT;
	}
	
	/// <summary>
	/// Sets a larger shake and the skill motion, then resets both counters so the attack phase
	/// lasts at least AURA_SMASH_FRAME more frames.
	/// </summary>
	protected void _cbSmash()
	{
		AsSoundManager.getInstance().playSe(67);
		_baseMonsterParam.m_monster.startEffect(MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string, "effect2");

        if (_baseMonsterParam.m_monster.m_motionLabel != "skill")
        {
            _baseMonsterParam.m_monster.setMotion("skill");
        }

		_bShake = true;
		_shakeSize = 10;
		
		_shakeCount = 0;
		_auraCount = 0;
	}

	/// <summary>
	/// The subclasses create the result telop through _endTelopStart before calling this method. A
	/// skipped run returns without showing the result animation. That animation is created once and
	/// reused, given to the base monster, attached hidden and started from in.
	/// </summary>
	protected virtual void _stepEndTelop()
	{
        if (_bSkip) {
            return;
        }
        
        if (_animeMc == null) {
			_animeMc = ResourceManager.getInstance().createResource("monsAnimMc", MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string) as MovieClip;
		}

		_baseMonsterParam.m_monster.m_mcMons.m_bPause = false;
		_baseMonsterParam.m_monster.setAnime(_animeMc);
		_baseMonsterParam.m_monster.setMotion("stay", true);
		_animeMc.visible = false;
		_baseMc.addChild(_animeMc);

		m_bDisplayNews = true;
		ZnUtils.playLabel(_animeMc, "in");
	}
	
	/// <summary>
	/// Plays the jingle, creates the named telop and restarts _count; jingleWait is stored in
	/// _countJingle.
	/// </summary>
	protected virtual void _endTelopStart(int jingle, int jingleWait, string name)
	{
		AsSoundManager.getInstance().playSe( jingle );
		_createTelop( name);
		_count = 0;
		_countJingle = jingleWait;
	}
		
	protected virtual void _controlEndTelop()
	{
		// Frames are counted only while the telop rests on stay. After more than EXP_PLUS_WAIT
		// frames, the result animation is detached and the experience phase begins.
		if (_telopMc != null && _telopMc.currentLabel == "stay")
		{
			_count += ASutil.GetProgressFrame();
			
			if (_count > ConfigMSAnime.EXP_PLUS_WAIT)
			{
				if (_animeMc != null && _animeMc.parent != null)
				{
					_animeMc.parent.removeChild(_animeMc);
				}
					
				_step(PHASE_ADD_EXP);
			}
		}
	}

	/// <summary>
	/// Sets the synth experience to 0, shows the gained label and replaces any earlier level-up
	/// effect.
	/// </summary>
	protected virtual void _stepAddExp()
	{
		_baseMonsterParam.setSynthExp(0);
		
		_createExpPlus();

		if (_lvupEffect != null)
		{
			_lvupEffect.release();
		}

		_lvupEffect = null;

		// The effect appears only when levels are gained. The flag says whether the new level
		// reaches the cap: level 48 with ofsLevel 2 and m_levelMax 50 gives true.
		if (_levelUpData.ofsLevel > 0)
		{
			ProfileMonster profile = _baseMonsterParam.m_monster.m_profMons;
			
			_lvupEffect = new EffectLevelupInStayOut( _baseMc.getChildByTree("baseMonsterMc.lvupEffect") as DisplayObjectContainer );
			_lvupEffect.stopStay(_levelUpData.ofsLevel, profile.m_level + _levelUpData.ofsLevel == profile.m_levelMax);
		}
		
		_count = 0;
	}
		
	/// <summary>
	/// Without a level-up effect, the message wait starts on the first frame. With one, it waits
	/// until more than EXP_PLUS_WAIT frames have passed.
	/// </summary>
	protected virtual void _controlAddExp()
	{
		_count += ASutil.GetProgressFrame();
		
		if (_lvupEffect != null)
		{
			if (_count > ConfigMSAnime.EXP_PLUS_WAIT)
			{
				_step(PHASE_MESSAGE_WAIT);
			}
		}
		else
		{
			_step(PHASE_MESSAGE_WAIT);
		}
	}

	/// <summary>
	/// Callback for the end of the experience gauge. The gauge argument is not read, and a repeat
	/// call while already in message wait does nothing.
	/// </summary>
	protected void _addExpEndAction(MonsterSyntheExpGauge guage)
	{
		_step(PHASE_MESSAGE_WAIT);
	}
		
	/// <summary>
	/// The base message wait does nothing. The owner polls m_bMessageWait and calls
	/// messageWaitFinish() to leave it.
	/// </summary>
	protected virtual void _stepMessageWait()
	{
	}
		
	protected virtual void _controlMessageWait()
	{
	}

	/// <summary>
	/// Works from any phase, because it jumps straight to the zoom-out.
	/// </summary>
	public void messageWaitFinish()
	{
		_step(PHASE_ZOOM_OUT);
	}
		
	/// <summary>
	/// Starts the out animations of the telop and the level-up effect and removes the experience
	/// label while the zoom reverses.
	/// </summary>
	protected virtual void _stepZoomOut()
	{
		if (_telopMc != null)
		{
			ZnUtils.playLabel(_telopMc, "out");
		}
		
		if (_lvupEffect != null)
		{
			ProfileMonster profile = _baseMonsterParam.m_monster.m_profMons;
			_lvupEffect.startOut(_levelUpData.ofsLevel, profile.m_level + _levelUpData.ofsLevel == profile.m_levelMax);
		}
		
		_releaseExpPlus();
		
		_count = 0;
	}
		
	protected virtual void _controlZoomOut()
	{
        _count += ASutil.GetProgressFrame();
		
		DisplayObject bgMc = _baseMc.getChildByName("bgTopMc");
		
        // Scale returns to _scaleStart and _nowPos.y returns to _moveStartY.
        float s = Interpolate.GetF(0, ConfigMSAnime.ZOOM_OUT_FRAME, _scaleEnd, _scaleStart, (_scaleStart - _scaleEnd) / 4, _count);
        _baseMc.getChildByName("bgTopMc").scaleY = s;
        bgMc.scaleX = s;

        _nowPos.y = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _moveEndY, _moveStartY, (_moveStartY - _moveEndY) / 4, _count);

		AsPoint point = _baseMonsterParam.m_monster.m_orgPos;
        point.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_OUT_FRAME, point.x, point.x, 0, _count);
		_baseMonsterParam.m_monster.m_pos = point;
		
        // Leaving needs both durations elapsed, a telop present, and any level-up effect reporting
        // m_bEnd. The base monster is then unflipped and set to stay.
        if (_count >= ConfigMSAnime.MONSTER_OUT_FRAME && _count >= ConfigMSAnime.ZOOM_OUT_FRAME)
		{
            if (_telopMc != null || (_telopMc != null && _telopMc.currentLabel == "end"))
			{
                if (_lvupEffect == null || (_lvupEffect != null && _lvupEffect.m_bEnd))
				{				
					_baseMonsterParam.m_monster.m_bFlipX = false;
					_baseMonsterParam.m_monster.setMotion("stay");
					
					_step(PHASE_EXIT);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns a new list of the add-side monsters without the first entry. m_aMonster needs at
	/// least one entry, or RemoveAt(0) throws ArgumentOutOfRangeException. Removing from the copy
	/// leaves m_aMonster itself unchanged.
	/// </summary>
	protected ArrayList _selectGatherTarget()
	{
		ArrayList gatherIcons = new ArrayList(_addMonsterParam.m_aMonster);
		gatherIcons.RemoveAt(0);
		
		return gatherIcons;
	}
		
	/// <summary>
	/// Hooks for the gathering movement, called once when the zoom-in starts and on every zoom-in
	/// frame. They are empty here.
	/// </summary>
	protected virtual void _stepAddMonsGather()
	{
	}
		
	protected virtual void _controlAddMonsGather()
	{
	}
}
