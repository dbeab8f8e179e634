/*
 * Carries a single decision from a strategy to whatever carries it out. Each setAction method
 * overwrites _action and, where needed, the target id or skill; all other fields keep their
 * previous values. Attack results are filled in separately by setDamage. The owner and the
 * condition list are fixed at construction, and the list only grows.
 */
using System.Collections;

/// <summary>
/// 思考のリクエスト
/// 思考ルーチンは自分がなにをしてほしいのかをここに書いて返す
/// </summary>
public class AIRequestData {
  public const int REQUEST_WAIT = 0;
  public const int REQUEST_WALK = 1;            // 移動繰り返し
  public const int REQUEST_FORMATION = 2;       // ゴールフォーメーションへ移動
  public const int REQUEST_ESCAPE = 3;          // エスケープ
  public const int REQUEST_FOLLOW = 4;          // 目標に追従
  public const int REQUEST_ATTACK = 5;          // 目標を攻撃
  public const int REQUEST_REMOTE = 6;          //	遠距離攻撃
  public const int REQUEST_SKILL = 7;           // スキル
  public const int REQUEST_FOLLOW_CARRIAGE = 8; // 馬車に追従
  public const int REQUEST_ATTACK_CARRIAGE = 9; // 馬車に攻撃
  public const int REQUEST_REMOTE_CARRIAGE = 10;// 遠距離攻撃馬車
  public const int REQUEST_METAL_DASH = 12;     // メタルスラ的ダッシュ
  public const int REQUEST_FIGHT = 13;          // 特に指定なし随時戦わせる

  /// <summary>
  /// These four values go into the target id slot when the action is REQUEST_METAL_DASH;
  /// AIThinkNormalMetalSlime passes _get_dash_direction() there. They are not creature ids.
  /// </summary>
  public const int REQUESTPRM_METAL_DASH_RU = 0;    // 真右上
  public const int REQUESTPRM_METAL_DASH_RD = 1;    // 真右下
  public const int REQUESTPRM_METAL_DASH_LU = 2;    // 真左上
  public const int REQUESTPRM_METAL_DASH_LD = 3;    // 真左下


  /// <summary>
  /// Only the constructor and the m_scriptRequest setter change this flag.
  /// </summary>
  protected bool _scriptRequest;          // スクリプト強制指示
  protected CreatureBase _requestOwner;

  protected int _action;
  protected AsPoint _pos;
  /// <summary>
  /// -1 means no target. Setters that take no id leave the old value in place.
  /// </summary>
  protected int _targetId = -1;
  protected SkillBase _skill = null;

  /// <summary>
  /// Created once in the constructor, so m_condition is never null. Nothing in this class removes
  /// entries from it.
  /// </summary>
  ArrayList _condition;

  /// <summary>
  /// setDamage is the only method here that raises this flag, and nothing here lowers it again.
  /// </summary>
  protected bool _preCalcFlag = false;
  protected bool _attackResult = false;
  protected int _damage = 0;

  public AIRequestData(CreatureBase requestOwner) {
    _requestOwner = requestOwner;
    _action = REQUEST_WAIT;
    _targetId = -1;
    _skill = null;
    _condition = new ArrayList();
    _preCalcFlag = false;
    _scriptRequest = false;
  }

  public bool m_scriptRequest {
    get { return _scriptRequest; }
    set { _scriptRequest = value; }
  }

  public int m_action {
    get { return _action; }
    set { _action = value; }
  }

  public AsPoint m_pos {
    get { return _pos; }
    set { _pos = value; }
  }
  public int m_targetId {
    get { return _targetId; }
    set { _targetId = value; }
  }
  public SkillBase m_skill {
    get { return _skill; }
    set { _skill = value; }
  }

  public bool m_attackResult {
    get { return _attackResult; }
    set { _attackResult = value; }
  }
  public int m_damage {
    get { return _damage; }
    set { _damage = value; }
  }

  public ArrayList	m_condition {
    get { return _condition; }
  }
  public UnityEngine.Object addCondition {
    // A write-only setter that appends. Every assignment adds another entry, including duplicates
    // and nulls.
    set { _condition.Add(value); }
  }

  /// <summary>
  /// ダメージの値の設定
  /// </summary>
  /// <param name="result"></param>
  /// <param name="damage"></param>
  public void setDamage(bool result, int damage) {
    // Records the damage and the hit result, and marks the damage as already calculated.
    _damage = damage;
    _attackResult = result;
    _preCalcFlag = true;
  }

  /// <summary>
  /// 逃げるリクエストセット
  /// </summary>
  public void setActionEscape(bool result) {
    // Reuses _attackResult to carry the escape flag; _targetId is left unchanged.
    _action = REQUEST_ESCAPE;
    _attackResult = result;
  }

  /// <summary>
  /// 陣形へ移動するリクエスト値セット
  /// </summary>
  public void setActionFormation() {
    // Leaves _targetId and _skill as they were, so readers must check _action before using them.
    _action = REQUEST_FORMATION;
  }

  /// <summary>
  /// 目標へ向かって移動するリクエスト値
  /// </summary>
  public void setActionFollow(int targetId) {
    _action = REQUEST_FOLLOW;
    _targetId = targetId;
  }

  /// <summary>
  /// 目標へ向かって近距離攻撃を実行する
  /// </summary>
  /// <param name="targetId"></param>
  public void setActionAttack(int targetId) {
    _action = REQUEST_ATTACK;
    _targetId = targetId;
  }

  /// <summary>
  /// 目標と距離を採って遠距離攻撃を実行する
  /// </summary>
  /// <param name="targetId"></param>
  public void setActionRemote(int targetId) {
    _action = REQUEST_REMOTE;
    _targetId = targetId;
  }

  /// <summary>
  /// 馬車に追従する
  /// </summary>
  public void setActionFollowCarriage() {
    // Neither carriage action touches _targetId.
    _action = REQUEST_FOLLOW_CARRIAGE;
  }

  /// <summary>
  /// 馬車に攻撃
  /// </summary>
  public void setActionAttackCarriage() {
    _action = REQUEST_ATTACK_CARRIAGE;
  }

  /// <summary>
  /// 特定のスキルを実行する
  /// </summary>
  /// <param name="targetId"></param>
  /// <param name="skill"></param>
  public void setActionSkill(int targetId, SkillBase skill) {
    // Sets the target and skill together. Other actions do not clear _skill afterwards.
    _action = REQUEST_SKILL;
    _targetId = targetId;
    _skill = skill;
  }

  /// <summary>
  /// Sets only the action, so any earlier target or skill stays in place.
  /// </summary>
  public void setActionFight() {
    _action = REQUEST_FIGHT;
  }

  public void setActionMetalDash(int targetId) {
    // Here targetId carries one of the REQUESTPRM_METAL_DASH direction values.
    _action = REQUEST_METAL_DASH;
    _targetId = targetId;
  }
}
