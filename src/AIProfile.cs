/*
 * Holds one battle monster's AI state and hands the actual thinking to a strategy object chosen in
 * setAIType. The constructor stores the monster, sets the command to FIGHT, clears the counters
 * and calls resetAI. Until setAIType runs, _think is null, and the guarded members return neutral
 * values (false, null, -1 or 0). AIThinkNone is treated exactly like a missing strategy. The
 * attack delay and the aipoint counters live here; the chosen action comes back through the
 * strategy's AIRequestData.
 */
using System.Collections;

public class AIProfile {
  // ターンが回ってきて「どういう行動をするか？」を考える際の考え方ルート
  public const int AI_TYPE_NONE = -1;       // モンスターでは無し
  /// <summary>
  /// setAIType builds a dedicated strategy only for NORMAL, AIMCARRIAGE, METALSLIME and SCRIPT.
  /// Every other value, including NONE, STENCHPIT and IDOMAJIN, gets AIThinkNone.
  /// </summary>
  public const int AI_TYPE_NORMAL = 1;      // 一般的な思考
  public const int AI_TYPE_AIMCARRIAGE = 2; // 馬車を狙う思考
  public const int AI_TYPE_METALSLIME = 3;  // メタルスライムテンション上がると逃げる
  public const int AI_TYPE_STENCHPIT = 4;   // 動かない人食い箱(スキル配置をする)

  public const int AI_TYPE_IDOMAJIN = 5;    // どんどん真ん中に向かって行く

  public const int AI_TYPE_SCRIPT = 10;     // スクリプト制御・AIに従わない(従えない)思考
  BattleMonster _monster = null;

  /// <summary>
  /// The current strategy. _isThinkNone counts both null and AIThinkNone as having no strategy.
  /// </summary>
  AIBase2 _think;

  /// <summary>
  /// A positive value means the monster is still waiting. startDelayCount loads it with
  /// m_attackDelay, and addDelayCount keeps it between 0 and that value.
  /// </summary>
  float _delayCount;          // 攻撃のウェイト
  /// <summary>
  /// resetAIThink clears this back to 0.
  /// </summary>
  int _retryCount;          // リトライ回数

  // 動的に使用するパラメータ //
  int _userData;

  // AIのさじ加減パラメータ　//
  int _aipoint;              // 攻撃されたら攻撃する対象を絞ってくるのに使うポイント
  int _aidist;
  /// <summary>
  /// Each updateGroupAI call adds _aipoint here when _aipoint is positive. noticeAttacked and
  /// resetAI zero it. For example, an _aipoint of 5 over three calls gives 15.
  /// </summary>
  int _aipoint_group;        // 全モンスターAIポイント
  int _aiCommand;           // 「戦闘」「にげる」　などの指示命令のタイプ

  /// <summary>
  /// -1 means no target. This value is separate from the target id held in the strategy's request.
  /// </summary>
  int _targetId = -1;       // ターゲット

  /// <summary>
  ///  コンストラクタ
  /// </summary>
  /// <param name="monster"></param>
  public AIProfile(BattleMonster monster) {
    _monster = monster;
    _think = null;
    _aiCommand = (int)AIConst.ECommand.FIGHT;
    _delayCount = 0F;
    _retryCount = 0;
    // _think is still null at this point, so the resetAI below only zeroes the aipoint counters.
    // The strategy's own reset happens later, in setAIType.
    _targetId = -1;
    // AIパラメータ初期化
    resetAI();
  }

  /// <summary>
  /// Once both references are null, _isThinkNone is true, so the guarded forwarding calls return
  /// their neutral values.
  /// </summary>
  public void release() {
    _monster = null;
    _think = null;
  }

  /// <summary>
  /// ユーザー作業用データ操作
  /// </summary>
  public int m_userData {
    get { return _userData; }
    set { _userData = value; }
  }

  /// <summary>
  /// AIポイント
  /// </summary>
  public int m_aipoint {
    get { return _aipoint; }
    set { _aipoint = value; }
  }
  public int m_aidist {
    get { return _aidist; }
    set { _aidist = value; }
  }
  public int m_aipoint_group {
    get { return _aipoint_group; }
    set { _aipoint_group = value; }
  }
  public int m_aiCommand {
    get { return _aiCommand; }
    set { _aiCommand = value; }
  }
  public int m_retryCount {
    get { return _retryCount; }
    set { _retryCount = value; }
  }

  /// <summary>
  /// ターゲットセット
  /// </summary>
  /// <param name="i"></param>
  public void setTargetId(int i) { _targetId = i; }
  /// <summary>
  /// ターゲットセットリセット
  /// </summary>
  public void resetTargetId() { _targetId = -1; }

  /// <summary>
  /// ターゲットフォーメーション位置
  /// </summary>
  public int m_targetId {
    get { return _targetId; }
  }

  /// <summary>
  /// Returns 0 only when there is no strategy object at all. AIThinkNone reports MODE_SEARCH here.
  /// </summary>
  public int m_aiMode {
    get {
      if(_think != null) { return _think.m_mode; }
      return 0;
    }
  }

  public AIBase2 m_think {
    get { return _think; }
  }

  /// <summary>
  /// 検索距離を最大にする
  /// </summary>
  public void setSearchDistanceMax() {
    // Changes only the strategy's search distance; setSearchDistanceDefault restores it from the
    // species profile. Both methods do nothing without a real strategy.
    if(_isThinkNone() == false) {
      _think.m_searchDistance = 1433.6f;
    }
  }

  /// <summary>
  /// 検索距離をデフォルトに戻す
  /// </summary>
  public void setSearchDistanceDefault() {
    if(_isThinkNone() == false) {
      _think.m_searchDistance = _monster.m_dispProfSpecies.m_searchDistance;
    }
  }

  /// <summary>
  /// リクエストデータを取得するテスト用
  /// </summary>
  /// <returns></returns>
  public AIRequestData getRequest() {
    // Returns null when there is no strategy. AIThinkNone's own m_request is null as well.
    if(_isThinkNone()) { return null; }

    return _think.m_request;
  }

  /// <summary>
  /// AIタイプ設定
  /// </summary>
  /// <param name="aitype"></param>
  public void setAIType(int aitype) {
    // Strategy constructors read monster state when they are created. For example, AIThinkNormal
    // reads m_aiCommand through the monster's m_aiProf, so the command must be set before this
    // call.
    switch(aitype) {
    case AI_TYPE_NORMAL:
      _think = new AIThinkNormal(_monster);
      break;
    case AI_TYPE_AIMCARRIAGE:
      _think = new AIThinkNormalAimCarriage(_monster);
      break;
    case AI_TYPE_METALSLIME:
      _think = new AIThinkNormalMetalSlime(_monster);
      break;
    case AI_TYPE_SCRIPT:
      _think = new AIThinkScript(_monster);
      break;
    default:
      _think = new AIThinkNone(_monster);
      break;
    }
    // Only a real strategy is registered. The AI manager receives the new config first, and then
    // the strategy resets.
    if(!_isThinkNone()) {
      _monster.m_manager.m_aiManager.applyForceConfig(_think.m_config);
      _think.reset();
    }
  }

  /// <summary>
  /// Only two labels select a special strategy. The third listed label, any unknown string and null
  /// all fall to AI_TYPE_NORMAL, so this method never produces AIThinkNone or AIThinkScript.
  /// </summary>
  public void setAITypeString(string aitype) {
    switch(aitype) {
    case "馬車狙い系":
      setAIType(AI_TYPE_AIMCARRIAGE);
      break;
    case "メタルスライム系":
      setAIType(AI_TYPE_METALSLIME);
      break;
    case "人食い箱系":
      setAIType(AI_TYPE_NORMAL);
      break;
    default:
      setAIType(AI_TYPE_NORMAL);
      break;
    }
  }

  /// <summary>
  /// 外部からの更新
  /// </summary>
  /// <returns></returns>
  public bool update(ArrayList targets) {
    // Without a strategy this returns false; otherwise it returns whatever the strategy's update
    // returns.
    if(_isThinkNone()) { return false; }

    return _think.update(targets);
  }

  /// <summary>
  /// 敵の出現
  /// </summary>
  public bool isEnemyEncount() {
    if(_isThinkNone()) { return false; }

    return _think.isEnemyEncout();
  }

  /// <summary>
  /// Checks only for null, unlike _isThinkNone, so an AIThinkNone's flag is still read and written
  /// here.
  /// </summary>
  public bool m_bActionStart {
    get { return _think == null ? false : _think.m_bActionStart; }
    set { if(_think != null) _think.m_bActionStart = value; }
  }

  /// <summary>
  /// 「攻撃された」票の設置
  /// </summary>
  /// <param name="enemy"></param>
  public void noticeAttacked(BattleMonster enemy) {
    // The group point is zeroed even when there is no strategy. The attacker is recorded only on a
    // real one.
    _aipoint_group = 0;
    if(!_isThinkNone()) {
      _think.setAttackAgainst(enemy);
    }
  }

  /// <summary>
  /// AIパラメータのリセット
  /// </summary>
  public void resetAI() {
    // When called from the constructor this skips the strategy reset, because _think is still null
    // then.
    _aipoint = 0;
    _aipoint_group = 0;
    _aidist = 0;
    if(!_isThinkNone()) {
      _think.reset();
    }
  }

  public void updateGroupAI() {
    // Zero or negative _aipoint is ignored, so the group total never decreases here.
    if(_aipoint > 0) { _aipoint_group += _aipoint; }
  }

  /// <summary>
  /// 思考再開
  /// </summary>
  public void resetAIThink() {
    if(_isThinkNone()) {
      return;
    }

    // Sends the strategy back to search, restarts the full attack delay and clears the retry
    // count. With no strategy, nothing changes, not even the delay.
    _think.setMode(AIBase.MODE_SEARCH, 0);
    startDelayCount();

    _retryCount = 0;
  }

  /// <summary>
  /// 攻撃されたフラグのリセット
  /// </summary>
  public void controlAttacked() {
    if(_isThinkNone()) {
      return;
    }

    // The reset is issued only when the attacked flag is actually set.
    if(_think.m_attacked) {
      _think.resetAttacked();
    }
  }

  /// <summary>
  /// ディレイを設置
  /// </summary>
  public float m_delayCount {
    get { return _delayCount; }
    set { _delayCount = value; }
  }

  /// <summary>
  /// 通常ディレイカウント開始
  /// </summary>
  public void startDelayCount() {
    // Reads the monster's current status, so _monster must not have been released.
    _delayCount = _monster.m_status.m_attackDelay;
  }
  /// <summary>
  /// ディレイ値の操作
  /// </summary>
  /// <param name="i"></param>
  public void addDelayCount( float i ) {
    // The result is clamped between 0 and m_attackDelay. With attackDelay 30 and a current value
    // of 10: adding -15 gives -5, which becomes 0; adding +25 gives 35, which becomes 30.
    _delayCount += i;
    if(_delayCount < 0) {
      _delayCount = 0;
    } else {
      if(_delayCount > _monster.m_status.m_attackDelay) {
        _delayCount = _monster.m_status.m_attackDelay;
      }
    }
  }

  /// <summary>
  /// ディレイ待ちかどうか
  /// </summary>
  /// <returns></returns>
  public bool isDelayCountWaiting() {
    // Only a strictly positive count means the monster is waiting; 0 means it is ready.
    if(_delayCount > 0) { return true; }
    return false;
  }

  /// <summary>
  /// 思考処理取得
  /// </summary>
  /// <returns></returns>
  public AIConfigData	m_AIConfigData {
    // This reads _think directly, so setAIType must already have run. AIThinkNone counts as set
    // for this purpose.
    get { return _think.m_config; }
  }

  /// <summary>
  /// スキル実行ができるかどうか
  /// </summary>
  /// <param name="skill"></param>
  /// <returns></returns>
  public int retrySkillTarget(SkillBase skill) {
    // Returns -1 when there is no strategy; otherwise it returns the strategy's skill decision.
    if(_isThinkNone()) { return -1; }

    return _think.retryDecisionSkill(skill);
  }

  /// <summary>
  /// ターゲットを取得
  /// </summary>
  /// <returns></returns>
  public BattleMonster getNearTarget() {
    // This method and the two below use _think without a guard, so they require setAIType to have
    // run first.
    return _think.m_searchTarget;
  }

  public void enableEnemyAI() {
    _think.enableEnemyAI();
  }

  public bool isAttackCommand() {
    return _think.isAttackCommand();
  }

  /// <summary>
  /// Uses an as-cast, so subclasses of AIThinkNone also count as having no strategy.
  /// </summary>
  bool _isThinkNone() {
    return (_think == null)
        || ((_think as AIThinkNone) != null);
  }
}
