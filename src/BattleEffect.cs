/// <summary>
/// Builds the battle skill visuals: area markers that show a skill's range, a projectile, the hit,
/// start, caster and pre-projectile clips, smoke, a target icon, a tension icon, a trait clip and a
/// one-shot effect that calls back at its damage frame. Most constructors load a clip from a
/// skill's swf or a fixed swf, pick a layer, then scale or mirror it to match the monster. Most
/// control methods return early while _pauseCount is positive; otherwise they move the clip to a
/// global position read from a BattleMonster every frame. Several classes expose the frame of a
/// "damage" or "next" label so callers can time game events. EffectSmokeProf is separate: a small
/// phase machine driving a smoke clip over a MonsterIcon.
/// </summary>
public class EffectSkillBoundHereCircle : EffectSkillBoundCircle
{
    public EffectSkillBoundHereCircle(BattleMonster mons, pumpkin.display.DisplayObjectContainer parent, SkillParam skillParam)
        : base(mons, parent, skillParam)
    { }

    public override void release()
    {
        base.release();
    }

    public override void control()
    {
        // While paused the marker stays where it was last placed.
        if (_pauseCount > 0) return;

        // Re-read every frame, so the circle stays centred on the caster while it moves.
        setGlobalPos(_mons.m_globalPos);
    }
}

/// <summary>
/// Line-shaped range marker: a fixed width, a height set from the skill distance, and mirrored when
/// the caster is flipped.
/// </summary>
public class EffectSkillBoundLine : EffectSkillBound
{
    public EffectSkillBoundLine(BattleMonster mons, pumpkin.display.DisplayObjectContainer parent, SkillParam skillParam)
    {
        pumpkin.display.MovieClip mcEffect;
        // The player side uses the plain symbol and the other side uses the "_enemy" variant;
        // every bound marker in this file picks its clip this way.
        if (mons.m_bDivPlayer)
            mcEffect = ResourceManager.getInstance().createResource("SkillEff_a_Mc", "Effect/SkillAreaEffect.swf");
        else
            mcEffect = ResourceManager.getInstance().createResource("SkillEff_a_enemyMc", "Effect/SkillAreaEffect.swf");
        // The lines below read _mcEffect, _mons and _skillParam, which this constructor never
        // assigns itself, so construct has to run first.
        construct(mons, mcEffect, parent, skillParam);

        // Width is forced to 1024 whatever the clip's native size; setting width changes scaleX,
        // which the flip on the next line then negates.
        _mcEffect.width = 1024;
        if (_mons.m_bFlipX) _mcEffect.scaleX = _mcEffect.scaleX * -1;

        // Stretches the clip so its height matches the skill distance; a clip 50 high at scaleY 1
        // with m_distance 200 gets scaleY 4.
        _mcEffect.scaleY = _skillParam.m_distance / _mcEffect.height;
    }

    public override void release()
    {
        base.release();
    }
}

/// <summary>
/// Marker for a single target, found by id each frame instead of holding a reference to the target.
/// </summary>
public class EffectSkillBoundOne : EffectSkillBound
{
    public EffectSkillBoundOne(BattleMonster mons, pumpkin.display.DisplayObjectContainer parent, SkillParam skillParam, int targetId)
    {
        pumpkin.display.MovieClip mcEffect;
        if (mons.m_bDivPlayer)
            mcEffect = ResourceManager.getInstance().createResource("SkillEff_s_Mc", "Effect/SkillAreaEffect.swf");
        else
            mcEffect = ResourceManager.getInstance().createResource("SkillEff_s_enemyMc", "Effect/SkillAreaEffect.swf");
        // targetId goes through construct so that control can look the target up later through
        // _targetId.
        construct(mons, mcEffect, parent, skillParam, targetId);
    }

    public override void release()
    {
        base.release();
    }

    public override void control()
    {
        if (_pauseCount > 0) return;

        // If no monster has this id any more, the lookup gives null and the marker keeps its last
        // position.
        BattleMonster mons = _mons.m_manager.getMonster(_targetId);
        if (mons != null)
            setGlobalPos(mons.m_orgGlobalPos);
    }
}

public class EffectSkillBoundRadiation : EffectSkillBound
{
    /// <summary>
    /// Divisors that turn m_distance into scale; a distance of 380 gives scaleX 1 and scaleY about
    /// 1.81.
    /// </summary>
    protected const float _BREATH_SIZE_W = 380;
    protected const float _BREATH_SIZE_H = 210;

    public EffectSkillBoundRadiation(BattleMonster mons, pumpkin.display.DisplayObjectContainer parent, SkillParam skillParam)
    {
        pumpkin.display.MovieClip mcEffect;
        if (mons.m_bDivPlayer)
            mcEffect = ResourceManager.getInstance().createResource("SkillEff_b_Mc", "Effect/SkillAreaEffect.swf");
        else
            mcEffect = ResourceManager.getInstance().createResource("SkillEff_b_enemyMc", "Effect/SkillAreaEffect.swf");
        construct(mons, mcEffect, parent, skillParam);

        // Angle first, then scale, then the mirror step, which negates the values set here.
        _mcEffect.rotation = _mons.m_breathAngle;
        _mcEffect.scaleX = skillParam.m_distance / _BREATH_SIZE_W;
        _mcEffect.scaleY = skillParam.m_distance / _BREATH_SIZE_H;
        // Mirroring a rotated clip takes both steps: negating scaleX alone would reflect the shape
        // but keep the original angle, so the breath would point the wrong way.
        if (_mons.m_bFlipX)
        {
            _mcEffect.rotation = _mcEffect.rotation * -1;
            _mcEffect.scaleX = _mcEffect.scaleX * -1;
        }
    }

    public override void release()
    {
        base.release();
    }

    public override void control()
    {
        if (_pauseCount > 0) return;

        // Follows the caster's breath origin rather than its body position.
        setGlobalPos(_mons.m_breathGlobalPos);
    }
}

public class EffectSkillBoundSlash : EffectSkillBound
{
    protected const float _SLASH_SIZE = 80;

    public EffectSkillBoundSlash(BattleMonster mons, pumpkin.display.DisplayObjectContainer parent, SkillParam skillParam)
    {
        pumpkin.display.MovieClip mcEffect;
        if (mons.m_bDivPlayer)
            mcEffect = ResourceManager.getInstance().createResource("SkillEff_d_Mc", "Effect/SkillAreaEffect.swf");
        else
            mcEffect = ResourceManager.getInstance().createResource("SkillEff_d_enemyMc", "Effect/SkillAreaEffect.swf");
        construct(mons, mcEffect, parent, skillParam);

        // Only the length follows the distance; a clip 100 wide with m_distance 300 gets scaleX 3,
        // while scaleY stays 1.
        _mcEffect.scaleX = _skillParam.m_distance / _mcEffect.width;
        _mcEffect.scaleY = 1;
    }
    /// <summary>
    /// Angle of -20 degrees, stored in radians.
    /// </summary>
    public static float SLASH_ANGLE = ZnUtils.deg2rad(-20.0f);

    public override void release()
    {
        base.release();
    }
}

/// <summary>
/// Circle marker fixed at a point in the caster's layer coordinates instead of on a monster.
/// </summary>
public class EffectSkillBoundTargetCircle : EffectSkillBoundCircle
{
    protected AsPoint _targetPos;

    public EffectSkillBoundTargetCircle(BattleMonster mons, pumpkin.display.DisplayObjectContainer parent, SkillParam skillParam, AsPoint targetPos)
        : base(mons, parent, skillParam)
    {
        _targetPos = targetPos;
    }

    public override void release()
    {
        base.release();
    }

    public override void control()
    {
        if (_pauseCount > 0) return;

        // Converted again every frame, not once, so the marker follows any change in how the layer
        // maps to the screen.
        AsPoint gpos = _mons.layerToGlobal(_targetPos);
        setGlobalPos(gpos);
    }
}

/// <summary>
/// Line marker placed once, at the caster's x and the target's y.
/// </summary>
public class EffectSkillBoundTargetLine : EffectSkillBoundLine
{
    public EffectSkillBoundTargetLine(BattleMonster mons, pumpkin.display.DisplayObjectContainer parent, SkillParam skillParam, AsPoint targetPos)
        : base(mons, parent, skillParam)
    {
        // The mixed point (caster m_posX, target y) is mapped to global space through priority
        // sprite 6 of the battle.
        UnityEngine.Vector2 po = _mons.m_manager.m_battleParam.getPrioritySpr(6).localToGlobal(new UnityEngine.Vector2(_mons.m_posX, targetPos.y));
        setGlobalPos(new AsPoint(po.x, po.y));
    }

    public override void release()
    {
        base.release();
    }

    /// <summary>
    /// Apart from the pause check this does nothing, so the line stays where the constructor put
    /// it.
    /// </summary>
    public override void control()
    {
        if (_pauseCount > 0) return;

    }
}

/// <summary>
/// Slash marker anchored to a fixed layer point, repositioned each frame the same way as
/// EffectSkillBoundTargetCircle.
/// </summary>
public class EffectSkillBoundTargetSlash : EffectSkillBoundSlash
{
    protected AsPoint _targetPos;

    public EffectSkillBoundTargetSlash(BattleMonster mons, pumpkin.display.DisplayObjectContainer parent, SkillParam skillParam, AsPoint targetPos)
        : base(mons, parent, skillParam)
    {
        _targetPos = targetPos;
    }

    public override void release()
    {
        base.release();
    }

    public override void control()
    {
        if (_pauseCount > 0) return;

        AsPoint gpos = _mons.layerToGlobal(_targetPos);
        setGlobalPos(gpos);
    }
}

/// <summary>
/// Projectile flying from one monster to another, using the "bullet" symbol from the skill's own
/// swf.
/// </summary>
public class EffectSkillBullet : EffectBulletBattle
{
    protected const string _EFFECT_SYMBOL = "bullet";

    protected SkillBase _skill;

    public EffectSkillBullet(BattleMonster fromMons, SkillBase skill, BattleMonster targetMons, AsPoint hitPosOfs)
    {
        _skill = skill;
        // Same symbol and path that isBulletSkill probes, so a skill that passes that check can
        // build this clip.
        pumpkin.display.MovieClip mcBullet = ResourceManager.getInstance().createResource(_EFFECT_SYMBOL, skill.m_skillParam.m_swfPath);
        float scale = fromMons.m_effectScale;
        mcBullet.scaleY = scale;
        mcBullet.scaleX = scale;
        // Drawn into the battle-wide effect sprite rather than into either monster's layers.
        construct(mcBullet, fromMons.m_manager.m_battleParam.m_sprEffect, fromMons, targetMons, hitPosOfs);
    }

    /// <summary>
    /// Shortest flight length in frames, handed to each movement algorithm below.
    /// </summary>
    protected static readonly int _MOVE_FRAME_MIN = Config.MONSTER_SKILL_FADE_FRAME;
    
    public override void release()
    {
        base.release();
    }

    /// <summary>
    /// Decides whether a skill fires a projectile by trying to create its "bullet" symbol; a
    /// non-null clip means the swf has one.
    /// </summary>
    public static bool isBulletSkill(SkillBase skill)
    {
        McManager.NoErrorCheck();
        return ResourceManager.getInstance().createResource(_EFFECT_SYMBOL, skill.m_skillParam.m_swfPath) != null;
    }

    protected override void _createBulletAlgo()
    {
        // FORM_DIRECT flies with BulletAlgoAbsorb; FORM_CURED and any other orbit value fly with
        // BulletAlgoCurve using the same arguments.
        switch (_skill.m_skillParam.m_orbit)
        {
            case SkillParamOrbit.FORM_DIRECT:
                _bulletAlgo = new BulletAlgoAbsorb(_nowStartPos, _nowEndPos, Config.BULLET_MOVE_FRAME_CF, _MOVE_FRAME_MIN, 1.0f);
                break;
            case SkillParamOrbit.FORM_CURED:
                _bulletAlgo = new BulletAlgoCurve(_nowStartPos, _nowEndPos, 0.3f, Config.BULLET_MOVE_FRAME_CF, _MOVE_FRAME_MIN, 1.0f);
                break;
            default:
                _bulletAlgo = new BulletAlgoCurve(_nowStartPos, _nowEndPos, 0.3f, Config.BULLET_MOVE_FRAME_CF, _MOVE_FRAME_MIN, 1.0f);
                break;
        }
    }
}

/// <summary>
/// Hit clip on the struck monster. It tries the skill's "hit" clips and falls back to "wrap", which
/// changes both its scale and where it is anchored.
/// </summary>
public class EffectSkillHit : EffectFbg
{
    protected BattleMonster _mons;
    protected SkillBase _skill;
    protected AsPoint _hitPosOfs;
    protected bool _bFlipX;
    /// <summary>
    /// True when the "hit" clips were missing and the "wrap" clips were loaded instead.
    /// </summary>
    protected bool _bWrap;
    /// <summary>
    /// Frame of the "damage" label after conversion by ASutil.Calc15FrameRateTo.
    /// </summary>
    protected int _damageFrame;
    protected pumpkin.display.MovieClip _backColorMc;

    public EffectSkillHit(BattleMonster mons, SkillBase skill, bool bFlipX, AsPoint hitPosOfs=null, bool bRandom=false)
        : base(true)
    {
        _mons = mons;
        _skill = skill;
        _bFlipX = bFlipX;
        // With bRandom set, any hitPosOfs passed in is ignored and replaced by a random damage
        // point, converted from global space into the monster clip's local space.
        _hitPosOfs = bRandom ? new AsPoint(mons.m_mcMons.globalToLocal(mons.calcRandomDamageGlobalPos().v)) : hitPosOfs;
        _bWrap = false;

        _effectType = EffectFbg.EFFECT_TYPE.SETTING;

        MCMonster mcMons = _mons.m_mcMons;
        // Monsters in tactical sky draw their ground part in their own ground layer; all others
        // use the battle's shared ground sprite.
        pumpkin.display.DisplayObjectContainer sprGround = _mons.m_bTacticalSky ? mcMons.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround;
        _createFbgClip(_skill.m_skillParam.m_swfPath, "hit", mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, sprGround);
        // A missing "hit" clip is found by checking isExistMcFbg afterwards, then "wrap" is loaded
        // into the same layers.
        if (!isExistMcFbg())
        {
            _bWrap = true;
            _createFbgClip(_skill.m_skillParam.m_swfPath, "wrap", mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, sprGround);
        }
        AsPoint dsOfs = new AsPoint();
        // Wrap clips take the monster's bottom-position scale against the ground layer; hit clips
        // take m_effectScale and reset _defScale to 1.
        if (_bWrap)
        {
            dsOfs.x = dsOfs.y = AScomp.toFloat(mcMons.calcBottomPosScale(sprGround).scale);
        }
        else
        {
            dsOfs.x = dsOfs.y = AScomp.toFloat(mcMons.m_effectScale);
            _defScale = 1;
        }
        // Only reversible skills are mirrored, and only along x.
        if (_skill.m_skillParam.m_bReversible && bFlipX)
            dsOfs.x *= -1f;
        setScaleFgb(dsOfs);

        pumpkin.display.MovieClip smcc = _aEffectMc[(int)_EffectMcKind.BACK_CM] as pumpkin.display.MovieClip;
        // getChildByNameNullable is checked first so that getChildByName only runs when the
        // "backColor" child exists.
        if (smcc != null && smcc.getChildByNameNullable("backColor") != null)
        {
            _backColorMc = smcc.getChildByName("backColor") as pumpkin.display.MovieClip;
            // The child itself is hidden; each frame its colour transform is sent to the monster
            // as a BATEVENT_SET_BACK_COLOR event instead.
            _backColorMc.visible = false;
        }
        _damageFrame = _searchLabelFbg("damage");
        _damageFrame = ASutil.Calc15FrameRateTo(_damageFrame);

        // Placed once here so the clip is in position before the first control call.
        _updatePos();
    }

    public override void release()
    {
        if (_backColorMc != null)
        {
            // Sends the event with no colour transform, unlike the per-frame events in
            // _updateBackColor.
            _mons.dispatchEvent(new BattleEvent("BATEVENT_SET_BACK_COLOR", this));
            _backColorMc = null;
        }
        _mons = null;
        _skill = null;
        base.release();
    }

    public int m_damageFrame
    {
        get { return _damageFrame; }
    }

    public override void control()
    {
        if (_pauseCount > 0) return;

        _updatePos();
        _updateBackColor();
    }

    public BattleMonster m_mons
    {
        get { return _mons; }
    }

    public SkillBase m_skill
    {
        get { return _skill; }
    }

    public AsPoint m_hitPosOfs
    {
        // Returns a copy, so callers cannot change the stored offset.
        get { return _hitPosOfs!=null ? _hitPosOfs.clone() : null; }
    }

    public bool m_bFlipX
    {
        get { return _bFlipX; }
    }

    protected void _updatePos()
    {
        // Anchor priority: wrap clips sit at the monster's bottom; otherwise an offset is added to
        // m_pos in layer space, e.g. m_pos (100,50) plus offset (10,-20) gives (110,30) before
        // conversion; with neither, the monster's original global position is used.
        AsPoint po;
        if (_bWrap)
        {
            po = _mons.m_bottomGlobalPos;
        }
        else if (_hitPosOfs != null)
        {
            po = _mons.layerToGlobal(_mons.m_pos.add(_hitPosOfs));
        }
        else
        {
            po = _mons.m_orgGlobalPos;
        }
        setGlobalPosFgb(po);
    }

    protected void _updateBackColor()
    {
        if (_backColorMc != null)
        {
            // The transform is copied before dispatch, so listeners get their own object rather
            // than the clip's current one.
            pumpkin.geom.ColorTransform ls_cTmr = ASutil.NewColorTransform(_backColorMc.colorTransform);
            _mons.dispatchEvent(new BattleEvent("BATEVENT_SET_BACK_COLOR", this, ls_cTmr));
        }
    }
}

/// <summary>
/// Clip labelled "my" on the caster, scaled to its bottom position and kept at its bottom as it
/// moves.
/// </summary>
public class EffectSkillMy : EffectFbg
{
    protected int _nextFrame;
    protected BattleMonster _mons;
    protected SkillBase _skill;

    public EffectSkillMy(BattleMonster mons, SkillBase skill)
        : base(true)
    {
        _mons = mons;
        _skill = skill;

        MCMonster mcMons = _mons.m_mcMons;
        pumpkin.display.DisplayObjectContainer sprGround = _mons.m_bTacticalSky ? mcMons.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround;
        _createFbgClip(_skill.m_skillParam.m_swfPath, "my", mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, sprGround);
        AsPoint dsOfs = new AsPoint();
        dsOfs.x = dsOfs.y = AScomp.toFloat(mcMons.calcBottomPosScale(sprGround).scale);
        // Mirrors on the monster clip's flip flag, and only for reversible skills.
        if (_skill.m_skillParam.m_bReversible && _mons.m_mcMons.m_bFlipX)
            dsOfs.x *= -1f;
        setScaleFgb(dsOfs);

        // Unlike EffectSkillHit, this frame is returned as found, without Calc15FrameRateTo.
        _nextFrame = _searchLabelFbg("next");
    }

    public override void release()
    {
        _mons = null;
        _skill = null;
        base.release();
    }

    public int m_nextFrame
    {
        get { return _nextFrame; }
    }

    public override void control()
    {
        if (_pauseCount > 0) return;

        setGlobalPosFgb(_mons.m_bottomGlobalPos);
    }
}

/// <summary>
/// Same set-up as EffectSkillMy, but loads the skill's "pre_bullet" clips.
/// </summary>
public class EffectSkillPreBullet : EffectFbg
{
    protected int _nextFrame;
    protected BattleMonster _mons;
    protected SkillBase _skill;

    public EffectSkillPreBullet(BattleMonster mons, SkillBase skill)
        : base(true)
    {
        _mons = mons;
        _skill = skill;

        MCMonster mcMons = _mons.m_mcMons;
        pumpkin.display.DisplayObjectContainer sprGround = _mons.m_bTacticalSky ? mcMons.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround;
        _createFbgClip(_skill.m_skillParam.m_swfPath, "pre_bullet", mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, sprGround);
        AsPoint dsOfs = new AsPoint();
        dsOfs.x = dsOfs.y = AScomp.toFloat(mcMons.calcBottomPosScale(sprGround).scale);
        if (_skill.m_skillParam.m_bReversible && _mons.m_mcMons.m_bFlipX)
            dsOfs.x *= -1f;
        setScaleFgb(dsOfs);

        // Frame of the "next" label, returned unconverted.
        _nextFrame = _searchLabelFbg("next");
    }

    public override void release()
    {
        _mons = null;
        _skill = null;
        base.release();
    }

    public int m_nextFrame
    {
        get { return _nextFrame; }
    }

    public override void control()
    {
        if (_pauseCount > 0) return;

        setGlobalPosFgb(_mons.m_bottomGlobalPos);
    }
}

/// <summary>
/// Skill start clip placed at the caster's magic position rather than at its feet.
/// </summary>
public class EffectSkillStart : EffectFbg
{
    protected BattleMonster _mons;
    protected SkillBase _skill;

    public EffectSkillStart(BattleMonster mons, SkillBase skill)
        : base(true)
    {
        _mons = mons;
        _skill = skill;

        MCMonster mcMons = _mons.m_mcMons;
        pumpkin.display.DisplayObjectContainer sprGround = _mons.m_bTacticalSky ? mcMons.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround;
        _createFbgClip(_skill.m_skillParam.m_swfPath, "start", mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, sprGround);
        // Takes the monster clip's draw scale with its flip applied, instead of the
        // bottom-position scale used by the other clips here.
        setScaleFgb(_mons.m_mcMons.m_drawScaleFlip);
    }

    public override void release()
    {
        _mons = null;
        _skill = null;
        base.release();
    }

    public override void control()
    {
        if (_pauseCount > 0) return;

        setGlobalPosFgb(_mons.m_magicGlobalPos);
    }
}

/// <summary>
/// Smoke clip on a monster, borrowing the "wrap" clips of the SKILL_ID_DOWNSWOON skill.
/// </summary>
public class EffectSmoke : EffectFbg
{
    protected int _damageFrame;
    protected BattleMonster _mons;

    public EffectSmoke(BattleMonster mons)
        : base(true)
    {
        _mons = mons;

        MCMonster mcMons = _mons.m_mcMons;
        pumpkin.display.DisplayObjectContainer sprGround = _mons.m_bTacticalSky ? mcMons.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround;

        // The swf path comes from that skill's parameters, not from a skill passed in.
        SkillParam skillParam = SkillManager.getInstance().getSkillParam(SkillDefine.Id.SKILL_ID_DOWNSWOON);
        _createFbgClip(skillParam.m_swfPath, "wrap", mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, sprGround);

        AsPoint dsOfs = new AsPoint();
        dsOfs.x = dsOfs.y = AScomp.toFloat(mcMons.calcBottomPosScale(sprGround).scale);
        setScaleFgb(dsOfs);

        _damageFrame = _searchLabelFbg("damage");
    }

    public override void release()
    {
        _mons = null;
        base.release();
    }

    public int m_damageFrame
    {
        get { return _damageFrame; }
    }

    public override void control()
    {
        if (_pauseCount > 0) return;

        setGlobalPosFgb(_mons.m_bottomGlobalPos);
    }
}

/// <summary>
/// Plays a smoke clip over a MonsterIcon, hiding the icon partway through. Phases advance NONE,
/// INIT, SMOKE, END; m_bEnd reports END.
/// </summary>
public class EffectSmokeProf
{
    private const int _PHASE_NONE = 0;
    private const int _PHASE_INIT = 1;
    private const int _PHASE_SMOKE = 2;
    private const int _PHASE_END = 3;

    private int _phase;
    private pumpkin.display.DisplayObjectContainer _parent;
    private MonsterIcon _mons;
    private pumpkin.display.MovieClip _smoke;

    public EffectSmokeProf(pumpkin.display.DisplayObjectContainer parent, MonsterIcon mons)
    {
        _parent = parent;
        _mons = mons;
        _smoke = null;
        _phase = _PHASE_NONE;

        // The constructor enters INIT at once, so the smoke clip already exists, hidden, before
        // start is called.
        _setPhase(_PHASE_INIT);
    }

    public static System.Collections.ArrayList getRegistFileNameArray()
    {
        // Index 0 is the swf that _changeInit loads the smoke from.
        System.Collections.ArrayList ret = new System.Collections.ArrayList(new string[]{
            "Skill/Skill_mosyasu.swf"
        });
        return ret;
    }

    public static System.Collections.ArrayList getRegistSeFileNameArray()
    {
        // Holds the same sound id that _changeSmoke plays.
        System.Collections.ArrayList ret = new System.Collections.ArrayList(new int[]{
            80
        });
        return ret;
    }

    public void release()
    {
        // Removes the clip only if it is still attached to a parent.
        if (_smoke != null && _smoke.parent != null)
        {
            _smoke.parent.removeChild(_smoke);
        }
        _smoke = null;
    }

    public void start()
    {
        // A second call during SMOKE does nothing, because _setPhase ignores the current phase; a
        // call after END enters SMOKE again and replays the clip and sound.
        _setPhase(_PHASE_SMOKE);
    }

    private void _setPhase(int phase)
    {
        // Entry actions run only on a real change of phase.
        if (_phase != phase)
        {
            _phase = phase;
            // NONE and END have no entry action.
            switch (_phase)
            {
                case _PHASE_INIT:
                    _changeInit();
                    break;
                case _PHASE_SMOKE:
                    _changeSmoke();
                    break;
            }
        }
    }

    public void control()
    {
        // Only SMOKE does work each frame; INIT waits for start and END stops polling.
        switch (_phase)
        {
            case _PHASE_INIT:
                break;
            case _PHASE_SMOKE:
                _controlSmoke();
                break;
        }
    }

    public bool m_bEnd
    {
        get { return _phase == _PHASE_END; }
    }

    private void _changeInit()
    {
        _smoke = ResourceManager.getInstance().createResource("wrap_front", (string)getRegistFileNameArray()[0]);
        _smoke.x = _mons.m_posX;
        _smoke.y = _mons.m_posY;
        // Scaled to the icon's bottom-position scale times a fixed 0.35.
        _smoke.scaleX = _smoke.scaleY = _mons.calcBottomPosScale().scale * 0.35f;
        _smoke.visible = false;
        _parent.addChild(_smoke);

        // The icon is shown and its shadow layer cleared as soon as the effect is built, before
        // the smoke plays.
        _mons.m_bVisible = true;
        _mons.m_shadowLayer = null;
    }

    private void _changeSmoke()
    {
        _smoke.visible = true;
        ZnUtils.playLabel(_smoke, 1);
        AsSoundManager.getInstance().playSe(80);
    }

    private void _controlSmoke()
    {
        // The labels are checked every frame: reaching "damage" hides the icon under the smoke,
        // and reaching "end" moves to END so m_bEnd turns true.
        if (AScomp.currentFrameLabel(_smoke) == "damage")
        {
            _mons.m_bVisible = false;
        }
        else if (AScomp.currentFrameLabel(_smoke) == "end")
        {
            _setPhase(_PHASE_END);
        }
    }
}

/// <summary>
/// Target icon centred on a battle monster's collision rectangle and shown or hidden through an
/// InStayOutClip. It never asks to be released, and pausing does not affect it.
/// </summary>
public class EffectTargetMarker : EffectOneMc
{
    protected MCBattleMonster _mcMons;
    protected InStayOutClip _effectIsoc;
    protected bool _bDisp;

    public EffectTargetMarker(MCBattleMonster mcMons, pumpkin.display.DisplayObjectContainer parent)
        : base(null, parent, null, false)
    {
        construct(_createResource(), parent, null, false);
        _mcMons = mcMons;

        _effectIsoc = new InStayOutClip(_mcEffect, false);
        _bDisp = false;
    }

    public static string getSwfPath()
    {
        return "Caption/CaptionParadeTargetIcon.swf";
    }

    /// <summary>
    /// Always false, so the marker never asks to be released.
    /// </summary>
    public override bool m_bRequestRelease
    {
        get { return false; }
    }

    /// <summary>
    /// Only a change of state reaches the InStayOutClip, so repeated calls with the same value do
    /// not restart its animation.
    /// </summary>
    public virtual void setDisp(bool bDisp)
    {
        if (_bDisp != bDisp)
        {
            _bDisp = bDisp;
            _effectIsoc.m_bOn = _bDisp;
        }
    }

    public override void control()
    {
        _updatePos();
    }

    protected void _updatePos()
    {
        // Repositioning stops once the InStayOutClip reports that it has ended.
        if (!_effectIsoc.m_bEnd)
        {
            pumpkin.geom.Rectangle rect = _mcMons.m_collisionGlobalRect;
            // Centre of the rectangle; a rect at (100,200) of size 40x60 gives (120,230).
            float x = rect.x + rect.width * 0.5f;
            float y = rect.y + rect.height * 0.5f;
            setGlobalPos(new AsPoint(x, y));
        }
    }

    /// <summary>
    /// Left empty, so pausing has no effect on this marker.
    /// </summary>
    protected override void _pause(bool bPause)
    {
    }

    protected virtual pumpkin.display.MovieClip _createResource()
    {
        return ResourceManager.getInstance().createResource("TargetIconMc", getSwfPath());
    }
}

/// <summary>
/// Tension effect: bottom clips named from the tension value plus an icon in the monster's front
/// layer, both kept in step with the monster.
/// </summary>
public class EffectTension : EffectFbgBottom
{
    protected pumpkin.display.MovieClip _iconMc;
    protected float _scale;

    public EffectTension(BattleMonster mons, int tensionValue)
        : base(mons)
    {
        MCMonster mcMons = mons.m_mcMons;
        // A tensionValue of 3 selects the "tension3" clips and the "tension3_icon" symbol.
        string baseName = "tension" + tensionValue;
        _createFbgClipForMons(getSwfPath(), baseName, _mons);
        _iconMc = ResourceManager.getInstance().createResource(baseName + "_icon", getSwfPath());
        mcMons.m_sprFrontNorm.addChild(_iconMc);

        // updateScale sets _scale first, and _updateDispPos compares against it.
        updateScale();
        _updateDispPos();
    }

    public override void release()
    {
        // Expects the icon to still have a parent.
        _iconMc.parent.removeChild(_iconMc);
        _iconMc = null;
        base.release();
    }

    public static string getSwfPath()
    {
        return "Effect/tensionuploopEffect.swf";
    }

    /// <summary>
    /// Setter only, and it discards the value, so pausing never reaches this effect.
    /// </summary>
    public override int m_pauseCount
    {
        set { }
    }

    public void updateScale()
    {
        AsPoint dsOfs = new AsPoint();
        // Kept in _scale so that _updateDispPos can tell when the monster's bottom scale has
        // changed.
        _scale = AScomp.toFloat(_mons.m_mcMons.calcBottomPosScale(_mons.m_mcMons.parent).scale);
        dsOfs.x = dsOfs.y = _scale;
        setScaleFgb(dsOfs);
    }

    protected override void _updateDispPos()
    {
        base._updateDispPos();
        // The icon follows the monster's original global position, converted into the icon
        // parent's local space.
        AsPoint l_gpos = new AsPoint(_iconMc.parent.globalToLocal(_mons.m_orgGlobalPos.v));
        _iconMc.x = l_gpos.x;
        _iconMc.y = l_gpos.y;
        // Recomputes only when the monster's scale has changed since the last call.
        if (_scale != AScomp.toFloat(_mons.m_mcMons.calcBottomPosScale(_mons.m_mcMons.parent).scale))
        {
            updateScale();
        }
    }
}

/// <summary>
/// Trait clip named "effect" from a swf under "Effect/", drawn in the monster's own layers and kept
/// at its bottom.
/// </summary>
public class EffectTraitTarget : EffectFbg
{
    protected BattleMonster _mons;

    public EffectTraitTarget(BattleMonster mons, string swf)
        : base(true)
    {
        _mons = mons;
        string swfPath = "Effect/" + swf;
        _createFbgClipForMonsSynthesizeIcon(swfPath, "effect");

        AsPoint dsOfs = new AsPoint();
        MCMonster mc = mons.getMc() as MCMonster;
        dsOfs.x = dsOfs.y = AScomp.toFloat(mc.calcBottomPosScale(mc.parent).scale);
        setScaleFgb(dsOfs);
    }

    public override void control()
    {
        if (_pauseCount > 0) return;

        _updateDispPos();
    }

    protected void _createFbgClipForMonsSynthesizeIcon(string swfPath, string baseName)
    {
        MCMonster mc = _mons.getMc() as MCMonster;
        // Always uses the monster's own ground layer, with no check on m_bTacticalSky.
        _createFbgClip(swfPath, baseName, mc.m_sprFrontNorm, mc.m_sprBackNorm,mc.m_sprGroundNorm);
    }
    protected void _updateDispPos()
    {
        setGlobalPosFgb(_mons.m_bottomGlobalPos);
    }
}

/// <summary>
/// Clip from the SKILL_ID_ZAKI skill's "wrap" clips that calls _cbDamage once, when playback
/// reaches its "damage" frame, passing itself so the callback can read m_zakiDamage and m_fromMons.
/// </summary>
public class EffectZaki : EffectFbg
{
    protected int _damageFrame;
    protected BattleMonster _mons;
    /// <summary>
    /// Set by the caller through m_zakiDamage; this class only stores it.
    /// </summary>
    protected DamageInfo _zakiDamage;
    protected BattleMonster _fromMons;
    protected CallbackFunc _cbDamage;

    public delegate void CallbackFunc(EffectZaki effectZaki);

    public EffectZaki(BattleMonster mons, CallbackFunc cbDamage)
        : base(true)
    {
        _mons = mons;

        MCMonster mcMons = _mons.m_mcMons;
        pumpkin.display.DisplayObjectContainer sprGround = _mons.m_bTacticalSky ? mcMons.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround;

        SkillParam skillParam = SkillManager.getInstance().getSkillParam(SkillDefine.Id.SKILL_ID_ZAKI);
        _createFbgClip(skillParam.m_swfPath, "wrap", mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, sprGround);

        AsPoint dsOfs = new AsPoint();
        dsOfs.x = dsOfs.y = AScomp.toFloat(mcMons.calcBottomPosScale(sprGround).scale);
        setScaleFgb(dsOfs);

        _damageFrame = _searchLabelFbg("damage");

        _cbDamage = cbDamage;
    }

    public override void release()
    {
        _mons = null;
        _cbDamage = null;
        base.release();
    }

    public int m_damageFrame
    {
        get { return _damageFrame; }
    }

    public DamageInfo m_zakiDamage
    {
        get { return _zakiDamage; }
        set { _zakiDamage = value; }
    }

    public BattleMonster m_fromMons
    {
        get { return _fromMons; }
        set { _fromMons = value; }
    }

    public override void control()
    {
        if (_pauseCount > 0) return;

        setGlobalPosFgb(_mons.m_bottomGlobalPos);

        // Fires on the first unpaused frame at or past the damage frame; clearing _cbDamage keeps
        // it from firing again, and a release before that frame means it never fires.
        if (_cbDamage != null && m_damageFrame <= m_currentFrameFbg)
        {
            _cbDamage(this);
            _cbDamage = null;
        }
    }
}
