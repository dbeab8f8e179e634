/*
 * Drives one monster's use of a skill as a phase machine that is stepped once per control call.
 * Pre-chant waits for the delay turns and for the manager's skill order, then MonsterSkillCore
 * checks the skill and pays for it. On success the action goes through fade start, chant effect,
 * fade end, an optional own-side effect and execution; on failure it jumps straight to skill end.
 * The fade phases advance only when _bDirectQue is set, and execution waits until the spawned
 * emission is gone. SkillHarmless2 skips all of this and just walks for a fixed time.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;

public class MonsterSkill : MonsterAction
{
	/// <summary>
	/// A target id is kept as the single target only when the skill needs one; otherwise
	/// m_singleTargetId stays -1. Non-harmless skills draw their area marker at once, before phase
	/// 1 starts the delay count.
	/// </summary>
	public MonsterSkill(BattleMonster mons, SkillBase skill, int targetId) : base(mons)
	{
		this._init();
		this._skill = skill;
		this._targetId = targetId;
		this._targetPos = null;
		this._bEnd = false;
		this._bPauseFade = false;
		this._core = null;
		this._singleTargetId = -1;
		if (skill.m_bNeedSingleTarget)
		{
			this._singleTargetId = targetId;
		}
		this._bInitEffectMonsMessage = true;
		// _phase must start at 0 so that the following _setPhase sees a change and runs the entry
		// step for phase 1 or 10.
		this._phase = 0;
		if (skill is SkillHarmless2)
		{
			this._setPhase(10);
		}
		else
		{
			this._createEffectBound();
			this._setPhase(1);
		}
	}

	protected virtual void _init()
	{
	}

	public override void release()
	{
		this._skill.resetUseByTrait();
		this._mons.m_manager.removeSkillArray(this._mons);
		// The three listeners are detached only while the monster still holds the emission. The
		// monster is also removed from the manager's skill queue, and the bound and start effects
		// are dropped.
		if (this._emissionSkill != null)
		{
			if (this._mons.isExistEmission(this._emissionSkill))
			{
				this._emissionSkill.removeEventListener("BATEVENT_SKILL_PRE_HIT", new EventDispatcher.EventCallback(this._cbSkillPreHit));
				this._emissionSkill.removeEventListener("BATEVENT_SKILL_PRE_HIT_CANCEL", new EventDispatcher.EventCallback(this._cbSkillPreHitCancel));
				this._emissionSkill.removeEventListener("BATEVENT_SKILL_HIT_END", new EventDispatcher.EventCallback(this._cbSkillHitEnd));
			}
		}
		this._releaseEffectBound();
		this._releaseEffectStart();
		base.release();
	}

	public override void control()
	{
		// The skill-name message is created on the first control call rather than in the
		// constructor, and only once.
		if (this._bInitEffectMonsMessage)
		{
			this._bInitEffectMonsMessage = false;
			this._initEffectMonsMessage();
		}
		// The skill motion starts on the control call after pre-chant is entered, because
		// _setPreChant only raises this flag.
		if (this._bSetMotionSkill)
		{
			this._bSetMotionSkill = false;
			this._mons.setMotion("skill", false, false);
		}
		switch (this._phase)
		{
		case 1:
			this._controlPreChant();
			break;
		case 2:
			this._controlFadeStart();
			break;
		case 3:
			this._controlChant();
			break;
		case 4:
			this._controlFadeEnd();
			break;
		case 5:
			this._controlMyEffect();
			break;
		case 6:
			this._controlExec();
			break;
		case 7:
			this._controlSkillEnd();
			break;
		case 10:
			this._controlHarmless();
			break;
		}
	}

	public override void end()
	{
		this._closeEffectMessage();
		// If the fade was started but no hit-end callback ended it, listeners are told to cancel
		// it.
		if (this._bPauseFade)
		{
			this._mons.dispatchEvent(new BattleEvent("BATEVENT_EFFECT_FADE_CANCEL", null, null));
		}
	}

	public override bool m_bEnd
	{
		get
		{
			return this._bEnd;
		}
	}

	public int m_singleTargetId
	{
		get
		{
			return this._singleTargetId;
		}
	}

	public override bool isWaitType()
	{
		return true;
	}

	public bool m_bChant
	{
		get
		{
			// True from pre-chant through fade end, that is, phases 1 to 4.
			return this._phase >= 1 && this._phase <= 4;
		}
	}

	public SkillBase m_skill
	{
		get
		{
			return this._skill;
		}
	}

	public ArrayList m_aTargets
	{
		get
		{
			// Recomputed on every read from the current target and the stored target position.
			return this._skill.searchBoundMonster(this._mons.m_manager.getMonster(this._targetId), this._targetPos);
		}
	}

	public int m_targetId
	{
		get
		{
			return this._targetId;
		}
	}

	public bool isPreChant()
	{
		return this._phase == 1;
	}

	public bool isPreChantFinish()
	{
		return this.isPreChant() && this._isUseOk();
	}

	public void updateEffectBound()
	{
		this._releaseEffectBound();
		this._createEffectBound();
	}

	public bool m_bCritical
	{
		get
		{
			return this._bCritical;
		}
	}

	protected void _setPhase(int phase)
	{
		// Entry steps run only on a real change, so setting the current phase again does nothing.
		if (this._phase != phase)
		{
			this._phase = phase;
			switch (this._phase)
			{
			case 1:
				this._setPreChant();
				break;
			case 2:
				this._setFadeStart();
				break;
			case 3:
				this._setChant();
				break;
			case 4:
				this._setFadeEnd();
				break;
			case 5:
				this._setMyEffect();
				break;
			case 6:
				this._setExec();
				break;
			case 7:
				this._setSkillEnd();
				break;
			case 10:
				this._setHarmless();
				break;
			}
		}
	}

	/// <summary>
	/// Counts the delay down only while waiting in pre-chant. For example, an enchant turn of 2
	/// needs two calls before _isUseOk passes.
	/// </summary>
	public override void decDelay()
	{
		if (this._phase == 1)
		{
			this._enchentTurn--;
		}
	}

	protected virtual void _setDelay()
	{
		this._enchentTurn = this._skill.m_skillParam.m_enchantTurn;
	}

	protected void _setPreChant()
	{
		// Clears the manager's AI-delay stop. MonsterSkillCore.preChant sets it again once the
		// skill actually starts.
		this._mons.m_manager.m_bStopAiDelay = false;
		this._bSetMotionSkill = true;
		this._setDelay();
	}

	protected virtual bool _isUseOk()
	{
		return this._enchentTurn <= 0;
	}

	/// <summary>
	/// Override point for a different core. The base builds a MonsterSkillCore whose target changes
	/// call back into _setTarget.
	/// </summary>
	protected virtual MonsterSkillCore _createMonsterSkillCore(BattleMonster mons, SkillBase skill, int targetId, AsPoint targetPos, MonsterSkillCore.setTargetFunc changeTargetFunc)
	{
		return new MonsterSkillCore(this._mons, this._skill, this._targetId, this._targetPos, new MonsterSkillCore.setTargetFunc(this._setTarget));
	}

	protected void _controlPreChant()
	{
		// Entering dash mode abandons the skill during pre-chant without passing through skill
		// end.
		if (this._mons.checkDashMode())
		{
			this._bEnd = true;
			return;
		}
		if (this._isUseOk())
		{
			// Even when ready, the monster waits until the manager has it at the top of its skill
			// queue. It is then removed from that queue so the next monster can move up.
			if (!this._mons.m_manager.isTopSkill(this._mons))
			{
				return;
			}
			this._mons.m_manager.removeSkillArray(this._mons);
			this._bDispCancel = false;
			this._mons.setNoDragMode(true);
			this._core = this._createMonsterSkillCore(this._mons, this._skill, this._targetId, this._targetPos, new MonsterSkillCore.setTargetFunc(this._setTarget));
			// preChant returns 0 when the skill starts. In that case the tension is captured
			// before any reserved clear and is later passed to the emission. Any other result
			// drops the marker and goes to skill end.
			if (this._core.preChant() == 0)
			{
				this._tension = this._mons.m_tensionValue;
				if (this._skill.m_bClearTension())
				{
					this._mons.reserveClearTension();
				}
				this._setPhase(2);
			}
			else
			{
				this._releaseEffectBound();
				this._setPhase(7);
			}
		}
	}

	protected void _setTarget(int targetId, bool bUpdateEffect)
	{
		this._targetId = targetId;
		if (bUpdateEffect)
		{
			this.updateEffectBound();
		}
	}

	protected void _setFadeStart()
	{
		this._bPauseFade = true;
		// Raises the caster above the faded screen; _setFadeEnd resets the depth to 0.
		this._mons.m_specialDepth = 676;
		this._mons.dispatchEvent(new BattleEvent("BATEVENT_EFFECT_FADE_START", this._mons, Config.MONSTER_SKILL_FADE_FRAME));
	}

	protected void _controlFadeStart()
	{
		if (this._bDirectQue)
		{
			this._bDirectQue = false;
			this._setPhase(3);
		}
	}

	protected virtual void _setChant()
	{
		this._effectChant = new EffectChant(this._mons);
		this._mons.m_effectManager.addEffect(this._effectChant);
		// The start effect, start sound and critical roll happen only if the skill starts on this
		// target. The skill's critical flag is reset first and set again only when the roll
		// succeeds.
		if (this._skill.isSkillStartByTarget(this._mons, this._targetId))
		{
			this._effectStart = new EffectSkillStart(this._mons, this._skill);
			this._mons.m_effectManager.addEffect(this._effectStart);
			if (this._skill.m_skillParam.m_seStart != -1)
			{
				AsSoundManager.getInstance().playSe(this._skill.m_skillParam.m_seStart, 1f, 2, 0);
			}
			this._bCritical = this._checkCritical();
			this._skill.setCritical(false);
			if (this._bCritical)
			{
				Sprite prioritySpr = this._mons.m_manager.m_battleParam.getPrioritySpr(106);
				string message = MessageManager.getInstance().getMessage(1011);
				this._criticalMsg = new EffectMonsMessage(this._mons, prioritySpr, message, -120f, -1);
				this._mons.m_effectManager.addEffect(this._criticalMsg);
				this._skill.setCritical(this._bCritical);
				this._mons.m_effectManager.addEffect(new EffectMagicCritical(this._mons));
				AsSoundManager.getInstance().playSe(127, 1f, 2, 0);
				// A critical plays its own sound and returns before the default chant sound.
				return;
			}
		}
		AsSoundManager.getInstance().playSe(26, 1f, 2, 0);
	}

	protected virtual bool _checkCritical()
	{
		return HitInfoHelper.getInstance().checkCritical(this._mons, this._skill, 0, 1f, false);
	}

	protected virtual void _controlChant()
	{
		// The chant ends once the effect manager no longer holds the chant effect.
		if (!this._mons.m_effectManager.isExist(this._effectChant))
		{
			this._effectChant = null;
			this._setPhase(4);
		}
	}

	protected void _setFadeEnd()
	{
		this._mons.m_specialDepth = 0;
		this._mons.dispatchEvent(new BattleEvent("BATEVENT_EFFECT_FADE_IN", this, Config.MONSTER_SKILL_FADE_FRAME));
	}

	protected void _controlFadeEnd()
	{
		if (this._bDirectQue)
		{
			this._bDirectQue = false;
			this._setPhase(5);
		}
	}

	protected void _releaseEffectStart()
	{
		if (this._effectStart != null)
		{
			this._mons.m_effectManager.releaseEffect(this._effectStart);
			this._effectStart = null;
		}
	}

	protected void _setMyEffect()
	{
		if (MonsterSkill.isMyEffect(this._skill))
		{
			EffectSkillMy effectSkillMy = new EffectSkillMy(this._mons, this._skill);
			// The own-side effect's m_nextFrame is counted down by one per control call before
			// execution. Without the "my_front" resource, the phase moves straight on to
			// execution.
			this._effectMyWait = effectSkillMy.m_nextFrame;
			this._mons.m_effectManager.addEffect(effectSkillMy);
			if (this._skill.m_skillParam.m_seMy != -1)
			{
				AsSoundManager.getInstance().playSe(this._skill.m_skillParam.m_seMy, 1f, 2, 0);
			}
		}
		else
		{
			this._setPhase(6);
		}
	}

	protected void _controlMyEffect()
	{
		this._effectMyWait--;
		if (this._effectMyWait <= 0)
		{
			this._setPhase(6);
		}
	}

	protected void _setExec()
	{
		// Area and start effects are removed before execution. When exec returns true the skill is
		// done at once and the fade is ended here. Otherwise an emission carries the skill out,
		// and phase 6 waits for that emission to be gone.
		this._releaseEffectBound();
		this._releaseEffectStart();
		if (this._skill.exec())
		{
			this._mons.dispatchEvent(new BattleEvent("BATEVENT_EFFECT_FADE_END", null, null));
			this._setPhase(7);
		}
		else
		{
			if (EffectSkillBullet.isBulletSkill(this._skill))
			{
				this._emissionSkill = this._createEmissionSkillBullet(this._mons, this._tension, this._skill, this._targetId, this._core.m_aTarget);
			}
			else
			{
				this._emissionSkill = this._createMultiEmissionSkillAction(this._mons, this._tension, this._skill, this._targetId, this._targetPos, this._core.m_aTarget);
			}
			// The hit-end listener resumes the manager's action and ends the fade. release removes
			// these listeners while the emission still exists.
			this._emissionSkill.addEventListener("BATEVENT_SKILL_PRE_HIT", new EventDispatcher.EventCallback(this._cbSkillPreHit));
			this._emissionSkill.addEventListener("BATEVENT_SKILL_PRE_HIT_CANCEL", new EventDispatcher.EventCallback(this._cbSkillPreHitCancel));
			this._emissionSkill.addEventListener("BATEVENT_SKILL_HIT_END", new EventDispatcher.EventCallback(this._cbSkillHitEnd));
			this._mons.addEmission(this._emissionSkill);
		}
	}

	protected virtual EmissionSkillBullet _createEmissionSkillBullet(BattleMonster mons, int tension, SkillBase skill, int targetId, ArrayList aTarget)
	{
		return new EmissionSkillBullet(mons, tension, skill, targetId, aTarget);
	}

	protected virtual EmissionSkillAction _createMultiEmissionSkillAction(BattleMonster mons, int tension, SkillBase skill, int targetId, AsPoint targetPos, ArrayList aTarget)
	{
		return new EmissionSkillAction(mons, tension, skill, targetId, targetPos, aTarget);
	}

	protected void _controlExec()
	{
		if (!this._mons.isExistEmission(this._emissionSkill))
		{
			this._setPhase(7);
		}
	}

	protected void _cbSkillPreHit(CEvent cevent)
	{
		this._cbSkillPreHitCancel(null);
	}

	protected void _cbSkillPreHitCancel(CEvent cevent)
	{
	}

	protected void _cbSkillHitEnd(CEvent cevent)
	{
		this._endWaitAction();
	}

	protected void _endWaitAction()
	{
		// Clearing _bPauseFade keeps end from sending a fade cancel after the fade has already
		// been ended here.
		this._mons.m_manager.resumeAction(this._mons);
		this._mons.dispatchEvent(new BattleEvent("BATEVENT_EFFECT_FADE_END", null, null));
		this._bPauseFade = false;
	}

	protected virtual void _setSkillEnd()
	{
		this._skill.actionEnd();
		this._closeEffectMessage();
		// Most skills play the "_loop_end" motion and finish when it ends; skill id 249 finishes
		// at once.
		if (this._isPlaySkillEnd())
		{
			this._mons.m_mcMons.setMonsterMotion("_loop_end");
		}
		else
		{
			this._bEnd = true;
			// Phase 0 has no case in control, so nothing more is stepped after this.
			this._setPhase(0);
		}
	}

	protected void _controlSkillEnd()
	{
		if (this._mons.m_mcMons.m_bEndMotion)
		{
			this._bEnd = true;
			this._setPhase(0);
		}
	}

	protected bool _isPlaySkillEnd()
	{
		int id = this.m_skill.m_skillParam.m_id;
		switch (id)
		{
		case 249:
			return false;
		}
		return true;
	}

	protected void _setHarmless()
	{
		this._mons.setScrollFollow(false);
		this._mons.setMotion("walk", false, false);
		// Counted down by the frames elapsed per call, so the walk lasts about 90 frames. For
		// example, if each call advances 2 frames, it takes 45 calls.
		this._animFrame = 90;
	}

	protected void _controlHarmless()
	{
		this._animFrame -= ASutil.GetProgressFrame();
		if (this._animFrame <= 0)
		{
			this._closeEffectMessage();
			this._bEnd = true;
			this._setPhase(0);
		}
	}

	protected void _closeEffectMessage()
	{
		if (this._effMsg != null)
		{
			this._effMsg.close();
			this._effMsg = null;
		}
		if (this._criticalMsg != null)
		{
			this._criticalMsg.close();
			this._criticalMsg = null;
		}
	}

	protected void _createEffectBound()
	{
		// Any start effect is dropped first. The target position is recomputed from the current
		// target, so updateEffectBound after a target change moves the marker. Bound types not
		// listed here create no new marker.
		this._releaseEffectStart();
		Sprite m_sprShadow = this._mons.m_manager.m_battleParam.m_depthField.m_sprShadow;
		this._targetPos = HitInfoHelper.getInstance().calcSkillTargetPos(this._skill.m_skillParam, this._mons, this._mons.m_manager.getMonster(this._targetId));
		switch (this._skill.m_skillParam.m_bound)
		{
		case 0:
		case 2:
		case 8:
			this._effectBound = new EffectSkillBoundOne(this._mons, m_sprShadow, this._skill.m_skillParam, this._targetId);
			break;
		case 4:
			this._effectBound = new EffectSkillBoundRadiation(this._mons, m_sprShadow, this._skill.m_skillParam);
			break;
		case 5:
			this._effectBound = new EffectSkillBoundTargetCircle(this._mons, m_sprShadow, this._skill.m_skillParam, this._targetPos);
			break;
		case 6:
			this._effectBound = new EffectSkillBoundHereCircle(this._mons, m_sprShadow, this._skill.m_skillParam);
			break;
		case 15:
			this._effectBound = new EffectSkillBoundTargetSlash(this._mons, m_sprShadow, this._skill.m_skillParam, this._targetPos);
			break;
		case 16:
			this._effectBound = new EffectSkillBoundTargetLine(this._mons, m_sprShadow, this._skill.m_skillParam, this._targetPos);
			break;
		}
		if (this._effectBound != null)
		{
			this._mons.m_effectManager.addEffect(this._effectBound);
		}
	}

	protected void _releaseEffectBound()
	{
		if (this._effectBound != null)
		{
			this._mons.m_effectManager.releaseEffect(this._effectBound);
			this._effectBound = null;
		}
	}

	public static bool isMyEffect(SkillBase skill)
	{
		McManager.NoErrorCheck();
		return ResourceManager.getInstance().createResource("my_front", skill.m_skillParam.m_swfPath) != null;
	}

	protected virtual void _initEffectMonsMessage()
	{
		Sprite prioritySpr = this._mons.m_manager.m_battleParam.getPrioritySpr(106);
		this._effMsg = new EffectMonsMessage(this._mons, prioritySpr, this._skill.m_name, -80f, -1);
		this._mons.m_effectManager.addEffect(this._effMsg);
	}

	/// <summary>
	/// Start-check codes handled by MonsterSkillCore: 0 and 4 let the skill start, while 1 to 3
	/// stop it with a message.
	/// </summary>
	public const int SKILL_START_SUCCESS = 0;

	public const int SKILL_START_SEAL = 1;

	public const int SKILL_START_MP = 2;

	public const int SKILL_START_TARGET = 3;

	public const int SKILL_START_CONTINUE = 4;

	/// <summary>
	/// Phase values: 1 to 7 in normal order, 10 for the harmless walk, and 0 once finished.
	/// </summary>
	protected const int _PHASE_NONE = 0;

	protected const int _PHASE_PRE_CHANT = 1;

	protected const int _PHASE_FADE_START = 2;

	protected const int _PHASE_CHANT = 3;

	protected const int _PHASE_FADE_END = 4;

	protected const int _PHASE_MY_EFFECT = 5;

	protected const int _PHASE_EXEC = 6;

	protected const int _PHASE_SKILL_END = 7;

	protected const int _PHASE_HARMLESS = 10;

	protected const string _EFFECT_SYMBOL = "my_front";

	protected bool _bEnd;

	protected SkillBase _skill;

	protected int _targetId;

	protected AsPoint _targetPos;

	protected EffectMonsMessage _effMsg;

	protected EffectMonsMessage _criticalMsg;

	protected int _singleTargetId;

	protected int _phase;

	protected int _animFrame;

	/// <summary>
	/// Remaining delay turns in pre-chant, reduced by decDelay and set from the skill's enchant
	/// turn.
	/// </summary>
	protected int _enchentTurn;

	/// <summary>
	/// Tension captured when the skill starts, handed to the skill emission.
	/// </summary>
	protected int _tension;

	protected EffectSkillBound _effectBound;

	protected EffectChant _effectChant;

	protected EffectSkillStart _effectStart;

	protected int _effectMyWait;

	protected Emission _emissionSkill;

	protected bool _bPauseFade;

	protected bool _bCritical;

	protected MonsterSkillCore _core;

	protected bool _bSetMotionSkill;

	protected bool _bInitEffectMonsMessage;
}
