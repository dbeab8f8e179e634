/// <summary>
/// A metal-slime strategy built on AIThinkNormal. On each update after doWait, it counts down a
/// dash timer; in search mode, when the timer expires it may issue a diagonal dash request instead
/// of thinking. It also rolls for escape in _check_escape, which _enable_escape_check and
/// _config.m_allowEscape can shut off. _get_dash_direction picks one of the four
/// REQUESTPRM_METAL_DASH values from the monster's field position.
/// </summary>
public class AIThinkNormalMetalSlime : AIThinkNormal {
  public const float DASH_PAR = 10f;
  public const float ESCAPE_PAR = 8f;
  public static readonly int DASH_FRAME = ASutil.Calc15FrameRateTo(10); // 10F毎にダッシュチェック
  public static readonly int ESCAPE_FRAME = ASutil.Calc15FrameRateTo(15); // 15F毎に逃走チェック

  /// <summary>
  /// Counts down by elapsed frames. Once it reaches zero or below in search mode, it is reloaded to
  /// DASH_FRAME and a dash roll follows.
  /// </summary>
  protected int _sDashCount = 0;
  /// <summary>
  /// Starts at 0 by C# default and is cleared each time an escape roll comes due.
  /// </summary>
  protected int _countDelayEscape;
  protected bool _bFrontDash;

  public AIThinkNormalMetalSlime(BattleMonster owner)
      : base(owner) {
    _bFrontDash = false;
    _sDashCount = 0;
  }

  public override void reset() {
    base.reset();
  }

  // 更新処理
  public override bool update(System.Collections.ArrayList targets) {
    if(!doWait()) {
      return false;
    }

    if(_sDashCount > 0) {
      _sDashCount -= ASutil.GetProgressFrame();
    }

    // 定時で派生ダッシュ思考
    if(_mode == AIBase.MODE_SEARCH && _sDashCount <= 0) {
      // The timer reloads whether or not the roll succeeds. A roll at or below DASH_PAR (10)
      // dashes and skips the mode dispatch for this tick.
      _sDashCount = DASH_FRAME;
      int rn = ZnRandom.globalInstance().getRange16(0, 99);
      if(rn <= DASH_PAR) {
        _request.setActionMetalDash(_get_dash_direction());
        return true;
      }
    }

    switch(_mode) {
    case MODE_SEARCH:
      // In search mode, escape is considered only during an encounter.
      if(_bEnemyEncount) {
        _countDelayEscape += ASutil.GetProgressFrame();
        if(_check_escape()) {
          return false;
        }
      }
      return _search(targets);
    case MODE_ATTACK_APPROACH:
      // For enemy-side monsters outside PvP, the approach runs first and an escape roll can then
      // override its request. A successful escape returns false.
      if(_owner.m_bDivEnemy && !_owner.m_manager.m_battleParam.m_bPvp) {
        // AI側は攻撃モーションでも逃げる可能性あり
        bool res = _attack_approach(targets);
        if(_check_escape()) {
          return false;
        }
        return res;
      }
      return _attack_approach(targets);
    case MODE_ATTACK_APPROACH_CARRIAGE:
      if(_check_escape()) {
        return false;
      }
      return _attack_approach_carriage(targets);
    case MODE_ESCAPE:
      return doEscape();
    case MODE_USESKILL:
      return doUseSkill();
    }

    return false;
  }

  protected bool _check_escape() {
    if(_enable_escape_check()) {
      _countDelayEscape += ASutil.GetProgressFrame();
      // A roll comes due at once while the request is an attack; otherwise it waits until the
      // counter reaches ESCAPE_FRAME. The counter is cleared before the config check, so a
      // disallowed escape still restarts the wait.
      if(_request.m_action == AIRequestData.REQUEST_ATTACK ||
         _countDelayEscape >= ESCAPE_FRAME) {
        _countDelayEscape = 0;
        // コンフィグで逃走が許可されていなければ終わり
        if(!_config.m_allowEscape) {
          return false;
        }
        int rn = ZnRandom.globalInstance().getRange16(0, 99);
        // A roll at or below ESCAPE_PAR (8) starts the escape.
        if(rn <= ESCAPE_PAR) {
          // ESCAPEへ
          setEscape(true);
          return true;
        }
      }
    }
    return false;
  }

  protected bool _enable_escape_check() {
    // Escape checks are off for the player side, in PvP, and for the MONS_GARBAGE_SLIME species.
    if(_owner.m_bDivPlayer) {
      return false;
    }
    if(_owner.m_manager.m_battleParam.m_bPvp) {
      return false;
    }
    if(_owner.m_profMons.m_speciesId == TableCommon.MONS_GARBAGE_SLIME) {
      return false;
    }
    return true;
  }

  protected int _get_dash_direction() {
    int ret = 0;

    AsPoint np = _owner.m_fieldNormalizePos;

    // An enemy-side monster outside PvP dashes forward when its m_posX is left of its formation x.
    // Otherwise a random roll chooses the side, and position limits can override that choice.
    if(_owner.m_bDivEnemy && !_owner.m_manager.m_battleParam.m_bPvp) {
      AsPoint fp = _owner.m_formationPos;
      float dist = _owner.m_posX - fp.x;
      if(dist < 0) {
        _bFrontDash = true;
      } else {
        _bFrontDash = false;
      }
    } else {
      // 左右
      if(ZnRandom.globalInstance().getRange16(0, 99) <= 50) {
        _bFrontDash = true; // スライムと馬車なら（↑⇔→・↓⇔→）
      } else {
        _bFrontDash = false; // スライムと馬車なら（←⇔↑・←⇔↓）
      }

      // The enemy side mirrors x so that the 0.6 and 0.9 limits apply in the same frame. For
      // example, np.x of 0.2 becomes 0.8, which falls between the limits, so the roll's choice
      // stands.
      if(_owner.m_bDivEnemy) { np.x = 1 - np.x; }

      if(np.x < 0.6) { _bFrontDash = true; }
      if(np.x > 0.9) { _bFrontDash = false; }    // 可動域の関係
    }

    // np.y above 0.5 selects the upper direction. For example, forward with y 0.7 gives RU, and
    // backward with y 0.3 gives LD.
    if(_bFrontDash) {
      // 正転
      if(np.y > 0.5) { ret = AIRequestData.REQUESTPRM_METAL_DASH_RU; } else { ret = AIRequestData.REQUESTPRM_METAL_DASH_RD; }
    } else {
      // 反転
      if(np.y > 0.5) { ret = AIRequestData.REQUESTPRM_METAL_DASH_LU; } else { ret = AIRequestData.REQUESTPRM_METAL_DASH_LD; }
    }

    return ret;
  }
}
