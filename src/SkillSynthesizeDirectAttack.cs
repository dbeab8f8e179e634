/*
 * Plays a scripted combine animation in which supporter icons fire balls into the added icon's
 * ball, which then drops onto the base icon and bursts in a flash. Callers assign icons with
 * setIcon, call start, then call control repeatedly. Each call advances the current phase and
 * every live ball. Timed phases count frames in _frame; ABSORB and ATTACK also wait on ball
 * callbacks, which remove finished balls and move the phase on. Four events report screen shake,
 * monster removal and the end to the owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pumpkin;
using pumpkin.events;
using pumpkin.display;
using pumpkin.swf;


internal class SkillSynthesizeDirectAttack : ISkillSynthesizeDirect
{
    /// <summary>
    /// Phases run in declaration order from POWER_IN to END; NONE is the state before start.
    /// </summary>
    private enum _PHASE
    {
        NONE,
        POWER_IN,
        BULLET_IN,
        ABSORB,
        ATTACK,
        FLASH,
        END
    }

    private DisplayObjectContainer _effParent;
    private DisplayObjectContainer _baseMc;
    private MovieClip _flashMc;
    private MovieClip _flashBallMc;
    private SynthesizeIcon _baseIcon;
    private SynthesizeIcon _addIcon;
    private SkillSynthesizeBullet _addBall;
    private AsPoint _ballTargetPos;
    private List<SynthesizeIcon> _supporterIconList = new List<SynthesizeIcon>();
    private List<SkillSynthesizeBullet> _ballList = new List<SkillSynthesizeBullet>();
    private _PHASE _phase;
    /// <summary>
    /// Frame counter shared by the timed phases; each phase entry that uses it resets it to zero,
    /// and control adds ASutil.GetProgressFrame() to it.
    /// </summary>
    private int _frame;
    private static readonly int _FRAME_POWER_IN = ASutil.Calc15FrameRateTo(15);
    private static readonly int _FRAME_BALL_IN = ASutil.Calc15FrameRateTo(18);
    private static readonly int _FRAME_ABSORB = ASutil.Calc15FrameRateTo(10);
    private static readonly int _FRAME_ABSORB_DELAY = ASutil.Calc15FrameRateTo(8);
    /// <summary>
    /// Travel frames for each supporter ball, indexed by supporter position, so at most ten
    /// supporters can be shown.
    /// </summary>
    private static readonly List<int> _FRAME_ABSORB_LIST = new List<int>()
    {
        ASutil.Calc15FrameRateTo(7),
        ASutil.Calc15FrameRateTo(8),
        ASutil.Calc15FrameRateTo(8),
        ASutil.Calc15FrameRateTo(9),
        ASutil.Calc15FrameRateTo(9),
        ASutil.Calc15FrameRateTo(9),
        ASutil.Calc15FrameRateTo(9),
        ASutil.Calc15FrameRateTo(10),
        ASutil.Calc15FrameRateTo(11),
        ASutil.Calc15FrameRateTo(10)
    };
    /// <summary>
    /// Caps on how far above an icon a ball starts: index 0 is the added icon, indexes 1 to 10 are
    /// supporters.
    /// </summary>
    private List<float> _BALL_OFFSET_LIMIT = new List<float>()
    {
        190f,
        115f, 125f, 145f, 160f,
        115f, 140f, 160f,
        115f, 140f, 160f,
    };

    private List<int> _BALL_START_DELAY = new List<int>()
    {
        0, // 本体
         ASutil.Calc15FrameRateTo(3), ASutil.Calc15FrameRateTo(1), ASutil.Calc15FrameRateTo(4), ASutil.Calc15FrameRateTo(2),
        ASutil.Calc15FrameRateTo(5), ASutil.Calc15FrameRateTo(4), ASutil.Calc15FrameRateTo(3),
        ASutil.Calc15FrameRateTo(2), ASutil.Calc15FrameRateTo(5), ASutil.Calc15FrameRateTo(1),
    };

    /// <summary>
    /// Each event starts with an empty handler so it can be raised with no subscriber; after
    /// release sets them to null, raising one throws NullReferenceException.
    /// </summary>
    public event Action m_directAttackEnded = () => { };
    public event Action m_directAttackMonsterRemove = () => { };
    public event Action m_directShakeStart = () => { };
    public event Action m_directShakeEnd = () => { };


    public SkillSynthesizeDirectAttack(DisplayObjectContainer effParent, DisplayObjectContainer baseMc)
    {
        _effParent = effParent;
        _baseMc = baseMc;
    }

    /// <summary>
    /// Plays a launch sound for supporter balls only; the main ball carries the added icon's id and
    /// stays silent.
    /// </summary>
    private void _ballMoveStarted(int uniqueId)
    {
        if (_addIcon.m_profMons.m_uniqId != uniqueId)
        {
            AsSoundManager.getInstance().playSe(140, 1f, 2, 0);
        }
    }

    public void release()
    {
        m_directAttackEnded = null;
        m_directAttackMonsterRemove = null;
        m_directShakeStart = null;
        m_directShakeEnd = null;
        _baseMc = null;
        _baseIcon = _addIcon =null;
        _supporterIconList = null;
    }

    /// <summary>
    /// A supporter ball reaching the main ball is removed and the main ball grows; the main ball
    /// arriving at the base icon starts FLASH instead.
    /// </summary>
    private void _ballMoveEnded(SkillSynthesizeBullet ball)
    {
        if (_addBall != ball)
        {
            _removeBall(ball);
            _addBall.plusBallScale();
            if (_addBall.getMc().currentLabel == "stay")
            {
                ZnUtils.playLabel(_addBall.getMc(), "big");
            }
        }
        else
        {
            _setPhase(_PHASE.FLASH);
        }
    }

    /// <summary>
    /// Finds the icon whose id matches the ball and plays its skill motion; only the first matching
    /// supporter is changed.
    /// </summary>
    private void _monsterBallInStarted(int uniqueId)
    {
        AsSoundManager.getInstance().playSe(67, 1f, 2, 0);
        if (_addIcon.m_profMons.m_uniqId == uniqueId)
        {
            _setMotion(_addIcon, "skill", "effect2", true);
        }
        else
        {
            foreach (var icon in _supporterIconList)
            {
                if (icon.m_profMons.m_uniqId == uniqueId)
                {
                    _setMotion(icon, "skill", "effect2", true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Setting the current phase again does nothing, so entry actions run once and END cannot fire
    /// m_directAttackEnded twice.
    /// </summary>
    private void _setPhase(_PHASE phase)
    {
        if (_phase == phase)
        {
            return;
        }

        _phase = phase;

        switch (_phase)
        {
            case _PHASE.POWER_IN: _phasePowerIn(); break;
            case _PHASE.BULLET_IN: _phaseBulletIn(); break;
            case _PHASE.ABSORB: _phaseAbsorb(); break;
            case _PHASE.ATTACK: _phaseAttack(); break;
            case _PHASE.FLASH: _phaseFlash(); break;
            case _PHASE.END: _phaseEnd(); break;
        }
    }

    /// <summary>
    /// Balls are updated after the phase step, so a ball callback raised here can change the phase
    /// seen on the next call.
    /// </summary>
    public void control()
    {
        switch (_phase)
        {
            case _PHASE.POWER_IN: _controlPowerIn(); break;
            case _PHASE.BULLET_IN: _controlBulletIn(); break;
            case _PHASE.ABSORB: _controlAbsorb(); break;
            case _PHASE.ATTACK: _controlAttack(); break;
            case _PHASE.FLASH: _controlFlash(); break;
        }

        if (_addBall != null)
        {
            _addBall.control();
        }

        if (_ballList != null)
        {
            _ballList.ForEach(ball => { ball.control(); });
        }
    }

    public void enable(bool bEnable)
    {
    }

    public void start()
    {
        _setPhase(_PHASE.POWER_IN);
    }

    /// <summary>
    /// Jumps to the final state from any phase, raising the same events the flash would have raised
    /// before ending.
    /// </summary>
    public void skip()
    {
        m_directShakeEnd();
        m_directAttackMonsterRemove();
        _addIcon = null;
        _supporterIconList.Clear();
        _removeBall(_addBall);
        _addBall = null;
        // Walks backwards because _removeBall also removes the ball from _ballList.
        for (int f = _ballList.Count - 1; f >= 0; --f)
        {
            SkillSynthesizeBullet ball = _ballList[f];
            _removeBall(ball);
        }
        _ballList.Clear();
        if (_baseIcon != null)
        {
            _setMotion(_baseIcon, "stay", string.Empty);
            _baseIcon.releaseEffect();
        }
        ZnUtils.StopLabel(_baseMc.getChildByTree("bgTopMc.baseCircleMc"), "stop");
        ZnUtils.StopLabel(_baseMc.getChildByTree("bgTopMc.addCircleMc"), "stop");
        _setPhase(_PHASE.END);
    }

    /// <summary>
    /// The list is stored by reference, so Clear in skip or _controlFlash also empties the caller's
    /// list.
    /// </summary>
    public void setIcon(SynthesizeIcon baseIcon, SynthesizeIcon addIcon, List<SynthesizeIcon> list)
    {
        _baseIcon = baseIcon;
        _addIcon = addIcon;
        _supporterIconList = list;
    }


    private void _phasePowerIn()
    {
        m_directShakeStart();
        _frame = 0;
        AsSoundManager.getInstance().playSe(67, 1f, 2, 0);
        _setMotion(_baseIcon, "fight", "effect", true);
        _setMotion(_addIcon, "fight", "effect", true);
        // Supporters get bForce false, so they change motion without starting the effect.
        _supporterIconList.ForEach(icon => { _setMotion(icon, "stay", "effect", false); });
        ZnUtils.playLabel(_baseMc.getChildByTree("bgTopMc.baseCircleMc"), "in");
        ZnUtils.playLabel(_baseMc.getChildByTree("bgTopMc.addCircleMc"), "in");
    }

    private void _controlPowerIn()
    {
        _frame += ASutil.GetProgressFrame();
        if (_frame >= _FRAME_POWER_IN)
        {
            m_directShakeEnd();
            _setPhase(_PHASE.BULLET_IN);
        }
    }

    private void _phaseBulletIn()
    {
        _frame = 0;
        // The main ball's start point is taken above the added icon using offset index 0.
        AsPoint targetPos = _ballInitPosition(_addIcon, 0);
        _ballTargetPos = new AsPoint(targetPos.x, targetPos.y);
        for (int f = 0, length = _supporterIconList.Count; f < length; ++f)
        {
            SynthesizeIcon icon = _supporterIconList[f];
            targetPos = _ballInitPosition(icon, f + 1);
            // Supporter f uses travel frames [f] but offset and delay index f+1, because index 0
            // of those two tables belongs to the main ball.
            _ballList.Add(_createBall(targetPos, _ballTargetPos, icon.m_profMons.m_uniqId, _FRAME_ABSORB_LIST[f], _BALL_START_DELAY[f + 1], false));
        }
        // The drop point uses the same y formula as the flash in _phaseFlash, so the burst appears
        // where the main ball lands.
        AsPoint baseDropPos = new AsPoint(_baseIcon.m_globalPos.x, _baseIcon.m_posY);
        baseDropPos.y += (_baseMc.getChildByName("bgTopMc").y + 20);
        _addBall = _createBall(_ballTargetPos, baseDropPos, _addIcon.m_profMons.m_uniqId, SkillSynthesizeBullet.FRAME_ATTACK_MOVE, _BALL_START_DELAY[0], true);
    }

    private void _controlBulletIn()
    {
        _frame += ASutil.GetProgressFrame();
        if (_frame >= _FRAME_BALL_IN)
        {
            _setPhase(_PHASE.ABSORB);
        }
    }

    private void _phaseAbsorb()
    {
        _frame = 0;
        // Launches are staggered: with three supporters the delays are _FRAME_ABSORB_DELAY plus
        // zero, one and two converted frames.
        int startDelay = _FRAME_ABSORB_DELAY;
        for (int f = 0, length = _ballList.Count; f < length; ++f)
        {
            SkillSynthesizeBullet ball = _ballList[f];
            ball.startMove(startDelay);
            startDelay += ASutil.Calc15FrameRateTo(1);
        }
    }

    /// <summary>
    /// The timer runs only once every supporter ball has been removed; with no supporters it starts
    /// at once, so ATTACK begins after _FRAME_ABSORB frames.
    /// </summary>
    private void _controlAbsorb()
    {
        if (_ballList.Count == 0)
        {
            _frame += ASutil.GetProgressFrame();
            if (_frame >= _FRAME_ABSORB)
            {
                _setPhase(_PHASE.ATTACK);
            }
        }
    }

    private void _phaseAttack()
    {
        AsSoundManager.getInstance().playSe(141, 1f, 2, 0);
        _addBall.startMove(0);
    }

    /// <summary>
    /// Nothing is timed here; ATTACK ends when the main ball's m_moveEnded reaches _ballMoveEnded.
    /// </summary>
    private void _controlAttack()
    {
    }

    /// <summary>
    /// The flash ball copies the main ball's current scale, which includes every plusBallScale
    /// growth, before the main ball is released.
    /// </summary>
    private void _phaseFlash()
    {
        AsSoundManager.getInstance().playSe(142, 1f, 2, 0);
        AsPoint baseIconPos = _baseIcon.m_globalPos;
        _flashBallMc = ResourceManager.getInstance().createResource("effectFlashBallMc", "SkillSynthesize/SkillSynthesize.swf");
        _flashBallMc.x = baseIconPos.x;
        _flashBallMc.y = _baseIcon.m_posY + _baseMc.getChildByName("bgTopMc").y + 20;
        _flashBallMc.scaleX = _addBall.getMc().scaleX;
        _flashBallMc.scaleY = _addBall.getMc().scaleY;
        _effParent.addChild(_flashBallMc);
        _flashMc = ResourceManager.getInstance().createResource("effectFlashMc", "SkillSynthesize/SkillSynthesize.swf");
        _flashMc.x = _flashBallMc.x;
        _flashMc.y = _flashBallMc.y;
        _effParent.addChild(_flashMc);
        _removeBall(_addBall);
        _addBall = null;
        m_directShakeStart();
    }

    /// <summary>
    /// The "stay" block runs on every control call while the flash timeline sits on that label,
    /// each time raising shake end and monster removal.
    /// </summary>
    private void _controlFlash()
    {
        if (_flashMc.currentLabel == "stay")
        {
            m_directShakeEnd();
            m_directAttackMonsterRemove();
            _addIcon = null;
            _supporterIconList.Clear();
            _setMotion(_baseIcon, "stay", string.Empty);
            ZnUtils.StopLabel(_baseMc.getChildByTree("bgTopMc.baseCircleMc"), "stop");
            ZnUtils.StopLabel(_baseMc.getChildByTree("bgTopMc.addCircleMc"), "stop");
        }

        if (_flashMc.currentLabel == "end")
        {
            _setPhase(_PHASE.END);
        }
    }

    private void _phaseEnd()
    {
        // Keeps the result of removeParent in the fields for the flash clips.
        _flashMc = ZnUtils.removeParent(_flashMc);
        _flashBallMc = ZnUtils.removeParent(_flashBallMc);
        m_directAttackEnded();
    }

    /// <summary>
    /// A null icon is skipped, which lets _controlFlash and skip clear _addIcon without breaking
    /// later motion calls.
    /// </summary>
    private void _setMotion(SynthesizeIcon icon, string label, string labelEffect, bool bForce = false)
    {
        if (icon == null)
        {
            return;
        }
        icon.setMotion(label, bForce, false);
        if (bForce)
        {
            icon.startEffect("SkillSynthesize/SkillSynthesize.swf", labelEffect);
        }
    }

    /// <summary>
    /// Each ball is wired to this object's three handlers; _removeBall unwires them, and every ball
    /// must pass through it to stop callbacks.
    /// </summary>
    private SkillSynthesizeBullet _createBall(AsPoint startPos, AsPoint endPos, int uniqueId, int maxFrame, int startDelayFrame, bool bMain)
    {
        SkillSynthesizeBullet ball = new SkillSynthesizeBullet(_effParent, startPos, endPos, uniqueId, maxFrame, startDelayFrame, bMain);
        ball.m_moveStarted += _ballMoveStarted;
        ball.m_moveEnded += _ballMoveEnded;
        ball.m_ballInStarted += _monsterBallInStarted;
        return ball;
    }

    private void _removeBall(SkillSynthesizeBullet ball)
    {
        if (ball == null)
        {
            return;
        }
        if (_ballList.Contains(ball) == true)
        {
            _ballList.Remove(ball);
        }
        ball.m_moveStarted -= _ballMoveStarted;
        ball.m_moveEnded -= _ballMoveEnded;
        ball.m_ballInStarted -= _monsterBallInStarted;
        ball.release();
        ball = null;
    }

    /// <summary>
    /// The ball starts at the icon's x and above its y by its clip height, capped per index: a 200
    /// high icon at index 0 starts 190 above bgTopMc.y plus m_posY.
    /// </summary>
    private AsPoint _ballInitPosition(SynthesizeIcon icon, int index)
    {
        AsPoint pos = new AsPoint();
        float height = icon.m_mcMons.height;
        if (height > _BALL_OFFSET_LIMIT[index])
        {
            height = _BALL_OFFSET_LIMIT[index];
        }
        pos.x = icon.m_globalPos.x;
        pos.y = _baseMc.getChildByName("bgTopMc").y + icon.m_posY - height;
        return pos;
    }
}
