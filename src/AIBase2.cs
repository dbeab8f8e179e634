using System.Collections;

/// <summary>
/// One monster's thinking, run by AIManager2 once a frame through update. It keeps a mode
/// (search, approach and attack, run at the carriage, escape, use a skill), the target it is after
/// and the monster that attacked it last, and it hands its decision to the monster as an
/// AIRequestData (m_request) that AIManager2 passes on through BattleMonster.setRequstAction.
/// Skills are chosen by simulating them on their targets (SkillBase.simulation) and keeping the
/// best result (SkillSimulationInfo.compare).
/// </summary>
public class AIBase2 : AIBase
{
	public const int ALERT_NONE = 0;

	protected BattleMonster _owner;
	protected AIConfigData _config;
	protected AIRequestData _request;

	protected int _mode;
	protected int _wait;					// 思考の待ちフレーム
	protected int _uniqId = -1;				// 狙っている相手
	protected bool _bFollowRequested;		// 接近の指示を出した
	protected bool _attacked;				// 攻撃された
	protected BattleMonster _attackAgainst;	// 最後に攻撃してきた相手
	protected bool _bEnemyEncount;			// 敵と遭遇中
	protected bool _bEscapeResult;
	protected int _eval_targets;			// calcPoint で点の付いた相手の数
	protected Hashtable _aPoint = new Hashtable();
	protected float _searchDistance;
	protected bool _bActionStart;
	protected BattleMonster _searchTarget;	// 最も近い相手

	public AIBase2(BattleMonster owner)
	{
		_owner = owner;
		_config = new AIConfigData();
		_request = new AIRequestData(owner);
		_searchDistance = owner.m_dispProfSpecies.m_searchDistance;
		_mode = MODE_SEARCH;
	}

	public virtual void reset()
	{
		_mode = MODE_SEARCH;
		_wait = 0;
		_uniqId = -1;
		_bFollowRequested = false;
		_attacked = false;
		_attackAgainst = null;
		_bEnemyEncount = false;
		_request.m_action = AIRequestData.REQUEST_WAIT;
		_request.m_targetId = -1;
		_request.m_skill = null;
	}

	public virtual bool update(ArrayList targets) { return false; }

	public virtual bool m_attacked { get { return _attacked; } }
	public virtual int m_mode { get { return _mode; } }
	public virtual AIRequestData m_request { get { return _request; } }
	public AIConfigData m_config { get { return _config; } }
	public float m_searchDistance { get { return _searchDistance; } set { _searchDistance = value; } }
	public BattleMonster m_searchTarget { get { return _searchTarget; } }
	public bool m_bActionStart { get { return _bActionStart; } set { _bActionStart = value; } }

	public void resetAttacked()
	{
		_attacked = false;
		_attackAgainst = null;
	}

	public virtual void setAttackAgainst(BattleMonster enemy)
	{
		_attacked = true;
		_attackAgainst = enemy;
	}

	// 敵側の AI を有効にする(エンカウント後)
	public void enableEnemyAI()
	{
		_bEnemyEncount = false;
		_config.m_searchTarget = true;
	}

	// 攻撃の命令か(にげろ・MPつかうな以外の作戦)
	public bool isAttackCommand()
	{
		return _owner.m_aiProf.m_aiCommand != (int)AIConst.ECommand.LIFE || _attacked;
	}

	// 馬車を守る側が敵と遭遇して戦闘が始まるまで
	public virtual bool isEnemyEncout()
	{
		return _bEnemyEncount;
	}

	//--------------------------------------------------------
	// モード
	//--------------------------------------------------------

	public void setMode(int mode, int wait)
	{
		_mode = mode;
		_wait = wait;
		_bFollowRequested = false;
	}

	// 待ちが終わっていれば true
	protected bool doWait()
	{
		if (_wait > 0) {
			_wait -= ASutil.GetProgressFrame();
			return false;
		}
		return !_owner.m_aiProf.isDelayCountWaiting() || _mode == MODE_ATTACK_APPROACH;
	}

	protected bool doNothing()
	{
		return false;
	}

	protected void setAttackApproach(BattleMonster target)
	{
		setMode(MODE_ATTACK_APPROACH, 0);
		_uniqId = target != null ? target.m_uniqId : -1;
		_owner.m_aiProf.setTargetId(_uniqId);
	}

	protected void setEscape(bool result)
	{
		setMode(MODE_ESCAPE, 0);
		_bEscapeResult = result;
	}

	/// <summary>
	/// Attacks the target once it is in reach and the monster's delay has run out, else asks the
	/// monster to walk up to it, again whenever the monster stands (its walk ended or was broken).
	/// A target that is gone sends the thinking back to search.
	/// </summary>
	protected bool doAttackApproach()
	{
		BattleMonster target = _owner.m_manager.getMonster(_uniqId);
		if (target == null || !target.m_bTargettableAlive) {
			setMode(MODE_SEARCH, 0);
			return false;
		}
		if (_owner.isAttackablePos(target) && !_owner.m_aiProf.isDelayCountWaiting()) {
			if (_owner.m_bTacticalRemote || _owner.m_bCloseRemote) {
				_request.setActionRemote(target.m_uniqId);
			} else {
				_request.setActionAttack(target.m_uniqId);
			}
			setMode(MODE_SEARCH, 0);
			return true;
		}
		if (_bFollowRequested && _owner.m_aiAccept != BattleMonster.AI_ACCEPT_NOW) {
			return false;
		}
		_bFollowRequested = true;
		_request.setActionFollow(target.m_uniqId);
		return true;
	}

	protected bool doAttackCarriage()
	{
		_request.setActionAttackCarriage();
		return true;
	}

	protected bool doEscape()
	{
		_request.setActionEscape(_bEscapeResult);
		setMode(MODE_SEARCH, 0);
		return true;
	}

	// useSkill で決めたスキルの指示
	protected bool doUseSkill()
	{
		setMode(MODE_SEARCH, 0);
		return _request.m_action == AIRequestData.REQUEST_SKILL && _request.m_skill != null;
	}

	//--------------------------------------------------------
	// ターゲット
	//--------------------------------------------------------

	/// <summary>
	/// The nearest living target that the monster's form can reach, by the depth-weighted
	/// distance; every target's plain distance is kept in its AI profile.
	/// </summary>
	protected BattleMonster selectNearestTargets(ArrayList targets)
	{
		BattleMonster near = null;
		float minDist = float.MaxValue;
		foreach (BattleMonster target in targets) {
			target.m_aiProf.m_aidist = AScomp.toInt(_owner.getDistance(target));
			if (!target.m_bTargettableAlive || !_owner.isAttackableTacticalForm(target)) continue;
			float dist = _owner.getDistanceWeightY(target);
			if (dist < minDist) {
				minDist = dist;
				near = target;
			}
		}
		_searchTarget = near;
		return near;
	}

	/// <summary>
	/// The target the monster aims at: the one it was ordered to (AIProfile.m_targetId), else the
	/// one that attacked it, else the nearest one within the search distance.
	/// </summary>
	protected BattleMonster selectAimedTargets(ArrayList targets)
	{
		int orderId = _owner.m_aiProf.m_targetId;
		foreach (BattleMonster target in targets) {
			if (target.m_uniqId == orderId && target.m_bTargettableAlive) return target;
		}
		if (_attackAgainst != null && _attackAgainst.m_bTargettableAlive && targets.Contains(_attackAgainst)) {
			return _attackAgainst;
		}
		BattleMonster near = selectNearestTargets(targets);
		if (near != null && _owner.getDistance(near) > _searchDistance) {
			return null;
		}
		return near;
	}

	/// <summary>
	/// Points for each target: nearer, weaker and attacking ones score higher. _eval_targets is the
	/// number of targets that scored.
	/// </summary>
	protected void calcPoint(ArrayList targets)
	{
		_aPoint.Clear();
		_eval_targets = 0;
		foreach (BattleMonster target in targets) {
			if (!target.m_bTargettableAlive || !_owner.isAttackableTacticalForm(target)) continue;
			float dist = _owner.getDistance(target);
			if (dist > _searchDistance) continue;
			int point = 1 + AScomp.toInt((_searchDistance - dist) / 10f);
			if (target.m_hpMax > 0) point += (target.m_hpMax - target.m_hp) * 10 / target.m_hpMax;
			if (target == _attackAgainst) point += 10;
			point += target.m_aiProf.m_aipoint;
			_aPoint[target.m_uniqId] = point;
			_eval_targets++;
		}
	}

	protected BattleMonster selectFromTargets(ArrayList targets)
	{
		BattleMonster best = null;
		int bestPoint = 0;
		foreach (BattleMonster target in targets) {
			if (!_aPoint.ContainsKey(target.m_uniqId)) continue;
			int point = (int)_aPoint[target.m_uniqId];
			if (best == null || point > bestPoint) {
				best = target;
				bestPoint = point;
			}
		}
		return best;
	}

	/// <summary>
	/// BattleMonster.AI_ALERT_MIN when the target is the one that attacked this monster; else
	/// ALERT_NONE.
	/// </summary>
	protected int getAIAlert(BattleMonster target)
	{
		if (target == null || !target.m_bTargettableAlive) return ALERT_NONE;
		if (_attacked && _attackAgainst == target) {
			return BattleMonster.AI_ALERT_MIN;
		}
		return ALERT_NONE;
	}

	// 接近中にターゲットを変えてよいか
	protected bool getChangeTargetFlag()
	{
		return _attacked && _attackAgainst != null && _attackAgainst.m_uniqId != _uniqId;
	}

	// 接近中にスキルを使ってよいか
	protected bool getUseSkillFlagInApproach()
	{
		return !_config.m_denyMultiSkillAttack;
	}

	//--------------------------------------------------------
	// スキル
	//--------------------------------------------------------

	// スキルのカテゴリを試す順(AISkillPool と同じ)
	protected static readonly int[] _A_SKILL_CATEGORY_ORDER = new int[] { 3, 0, 1, 5, 4, 2 };

	/// <summary>
	/// Tries the monster's usable skills by category; on success m_request holds the skill and
	/// its target. A monster ordered not to use MP never uses a skill.
	/// </summary>
	protected bool useSkill(ArrayList targets, BattleMonster nearTarg)
	{
		if (_owner.m_aiProf.m_aiCommand == (int)AIConst.ECommand.NO_MP) return false;
		if (_owner.m_aiProf.isDelayCountWaiting()) return false;
		ArrayList skills = _owner.getAvailableSkillAry();
		foreach (int category in _A_SKILL_CATEGORY_ORDER) {
			if (getExternalDecisionSkillMulti(skills, category)) {
				_mode = MODE_USESKILL;
				return true;
			}
		}
		return false;
	}

	// スキルを使える状態か
	protected bool _isUsableSkill(SkillBase skill)
	{
		return skill != null && skill.m_useFlag && skill.calcExpendMp() <= _owner.m_mp
			&& !_owner.isSealSkillHierarchy(skill.m_skillParam.m_hierarchy);
	}

	// スキルが狙える相手
	public virtual ArrayList makeExternalDecisionSkillTarget(SkillBase skill)
	{
		return skill.searchBoundMonsterDivision();
	}

	/// <summary>
	/// Simulates the skill on each target and keeps the best result; a result that hits, kills,
	/// heals or revives nobody is not worth the MP. On success the request holds the skill.
	/// </summary>
	public virtual bool getExternalDecisionSkill(SkillBase skill, ArrayList targets)
	{
		if (!_isUsableSkill(skill) || targets == null) return false;
		SkillSimulationInfo best = null;
		foreach (BattleMonster target in targets) {
			SkillSimulationInfo info = skill.simulation(target);
			if (info == null) continue;
			info.bSingle = skill.m_bNeedSingleTarget;
			if (best == null || best.compare(info)) best = info;
		}
		if (best == null || !_isWorth(best)) return false;
		_setSkillRequest(skill, best.targetId);
		return true;
	}

	public virtual bool getExternalDecisionSkillMulti(ArrayList skills, int category)
	{
		SkillSimulationInfo best = null;
		foreach (SkillBase skill in skills) {
			if (skill.m_skillParam.m_category != category || !_isUsableSkill(skill)) continue;
			foreach (BattleMonster target in makeExternalDecisionSkillTarget(skill)) {
				SkillSimulationInfo info = skill.simulation(target);
				if (info == null) continue;
				info.bSingle = skill.m_bNeedSingleTarget;
				if (best == null || best.compare(info)) best = info;
			}
		}
		if (best == null || !_isWorth(best)) return false;
		_setSkillRequest(best.parent, best.targetId);
		return true;
	}

	protected bool _isWorth(SkillSimulationInfo info)
	{
		return info.parent != null && (info.prioValue > 0 || info.killNum > 0 || info.reviveNum > 0
			|| info.totalHealHpMp > 0 || (info.hitNum > 0 && info.absorbNum == 0 && info.reflectNum == 0));
	}

	protected void _setSkillRequest(SkillBase skill, int targetId)
	{
		_request.setActionSkill(skill.m_bNeedSingleTarget ? targetId : -1, skill);
	}

	// 単体スキルの対象を選び直す(見つからなければ -1)
	public int retryDecisionSkill(SkillBase skill)
	{
		ArrayList targets = makeExternalDecisionSkillTarget(skill);
		if (!getExternalDecisionSkill(skill, targets)) return -1;
		return _request.m_targetId;
	}

	// 通常攻撃の相手(外部判断用)
	public virtual BattleMonster getExternalDecisionAttack()
	{
		ArrayList targets = _owner.m_manager.getAliveMonsters(_owner.m_rivalDivision);
		BattleMonster target = selectAimedTargets(targets);
		if (target != null) {
			_request.setActionAttack(target.m_uniqId);
		}
		return target;
	}
}
