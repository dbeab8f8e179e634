using System.Collections;

/// <summary>
/// The hit rules of battle: whether a normal attack or a skill lands, is reflected or is skipped,
/// which resist of the target applies, whether a hit is critical, and whether a skill can start.
/// Results of the checks are the CHECK_* codes that HitResultInfo.m_hitCheckResult holds.
/// </summary>
public class HitInfoHelper
{
	public const int CHECK_SUCCESS = 0;		// 命中
	public const int CHECK_FAIL = 1;		// ミス
	public const int CHECK_REFLECT = 2;		// 反射された
	public const int CHECK_SKIP = 5;		// 判定なし(効果もミス表示もなし)

	// 状態異常の付加判定
	public enum eRESULT : int {
		SUCCESS = 0,
		FAIL = 1,
		NO_EFFECT = 2,
	}

	// スキル開始判定(MonsterSkillCore._checkPreChantSkillStatus)
	public const int START_SUCCESS = 0;
	public const int START_SEAL = 1;			// 階層封じ
	public const int START_NO_MP = 2;			// MP不足
	public const int START_LOST_TARGET = 3;		// ターゲット消失

	// 反射エフェクトの種類(EffectReflect のシンボル)
	public const int REFLECT_EFFECT_NORMAL = 0;
	public const int REFLECT_EFFECT_ATTACK = 1;
	public const int REFLECT_EFFECT_MAGIC = 2;

	private static HitInfoHelper _instance;

	public static HitInfoHelper getInstance()
	{
		if (_instance == null) _instance = new HitInfoHelper();
		return _instance;
	}

	protected int _roll100()
	{
		return ZnRandom.globalInstance().getRange16(0, 99);
	}

	//--------------------------------------------------------
	// 耐性
	//--------------------------------------------------------

	/// <summary>
	/// The target's strongest resist among the ability's resist ids (weak 0, normal 1, invalid 2);
	/// an ability without resist ids gives RESIST_NUMERATOR_DEFAULT. A reflected effect is judged
	/// against the user.
	/// </summary>
	public AbilityResistParam getResist(BattleMonster mons, BattleMonster target, AbilityParam param, bool bReflect, HitResultInfo info = null)
	{
		BattleMonster judged = bReflect ? mons : target;
		AbilityResistParam ret = getUseResist(judged, param);
		if (info != null) {
			info.setResistType(ret.m_type);
			info.setResistId(ret.m_id);
		}
		return ret;
	}

	public AbilityResistParam getUseResist(BattleMonster target, AbilityParam param)
	{
		AbilityResistParam ret = new AbilityResistParam(-1, AbilityParam.RESIST_NUMERATOR_DEFAULT);
		if (target == null || param == null) return ret;
		foreach (int resistId in param.m_aResist) {
			if (resistId < 0) continue;
			int val = target.getResistVal(resistId);
			if (ret.m_id == -1 || val > ret.m_type) {
				ret.m_id = resistId;
				ret.m_type = val;
			}
		}
		return ret;
	}

	//--------------------------------------------------------
	// 通常攻撃
	//--------------------------------------------------------

	/// <summary>
	/// A normal attack misses when the target dodges (its dodge rate in percent) or when the
	/// target stands in a guarding fog, which the hit uses up; a sleeping or paralysed target
	/// cannot dodge.
	/// </summary>
	public HitResultInfo checkHitPhysicalInfo(BattleMonster mons, BattleMonster target, HitResultInfo info)
	{
		if (info == null) {
			info = new HitResultInfo(mons.m_uniqId, target.m_uniqId);
		}
		info.m_hitCheckResult = CHECK_SUCCESS;
		if (target.isCondition(ConditionId.MAMORINOKIRI)) {
			info.m_aTargetCondition.Add(ConditionId.MAMORINOKIRI);
			info.m_hitCheckResult = CHECK_FAIL;
			return info;
		}
		if (target.isCondition(ConditionId.SLEEP) || target.isCondition(ConditionId.PARALYZE)) {
			return info;
		}
		if (_roll100() < target.m_status.m_ddg) {
			info.m_hitCheckResult = CHECK_FAIL;
		}
		return info;
	}

	// 攻撃反射(アタックカンタ)
	public bool checkAttackCanta(BattleMonster target, BattleMonster mons, HitResultInfo info)
	{
		bool bCanta = target.isCondition(ConditionId.ATTACKKANTA);
		if (bCanta && info != null) {
			info.m_aTargetCondition.Add(ConditionId.ATTACKKANTA);
		}
		return bCanta;
	}

	public DamageInfo calcDamageNormalAttack(BattleMonster mons, BattleMonster target, int tension, int criticalType, float ratio, int reflectId)
	{
		CalcDamageNormalAttack calc = new CalcDamageNormalAttack();
		calc.setParamNormalAttack(mons, target, tension, criticalType, ratio, reflectId);
		DamageInfo dmg = calc.calcDamage();
		calc.release();
		return dmg;
	}

	/// <summary>
	/// criticalType 1 always criticals and 2 never does; otherwise a skill criticals only when it
	/// may, and the roll is the user's critical rate (percent) times mag.
	/// </summary>
	public bool checkCritical(BattleMonster mons, SkillBase skill, int criticalType, float mag, bool bSimulation)
	{
		if (criticalType == 1) return true;
		if (criticalType == 2 || bSimulation) return false;
		if (skill != null && !skill.m_bUseCritical) return false;
		return _roll100() < mons.m_status.m_crt * mag;
	}

	//--------------------------------------------------------
	// スキル
	//--------------------------------------------------------

	// 判定をスキップする相手(除外中など)
	public HitResultInfo checkHitBySkillEffect(BattleMonster mons, BattleMonster target, SkillParam param, bool bSimulation, bool bReflect, HitResultInfo info = null)
	{
		if (info == null) {
			info = new HitResultInfo(mons.m_uniqId, target.m_uniqId);
		}
		if (target.isCondition(MasterDefine.CONDITION_SKIP)) {
			info.m_aTargetCondition.Add(MasterDefine.CONDITION_SKIP);
			info.m_hitCheckResult = CHECK_SKIP;
		}
		return info;
	}

	/// <summary>
	/// A magic skill cast on the other side is reflected by a target under the magic reflect
	/// condition, and any skill by a target whose resist is a reflect one. A reflected effect is
	/// not reflected again.
	/// </summary>
	public HitResultInfo checkHitReflect(BattleMonster mons, BattleMonster target, SkillParam param, bool bReflect, HitResultInfo info)
	{
		if (info == null) {
			info = new HitResultInfo(mons.m_uniqId, target.m_uniqId);
		}
		if (bReflect || mons.m_division == target.m_division) {
			return info;
		}
		if (param.m_hierarchy == ConstDefine.SKILL_HIERARCHY_MAGIC && target.isCondition(ConditionId.MAHOKANTA)) {
			info.m_aTargetCondition.Add(ConditionId.MAHOKANTA);
			info.m_hitCheckResult = CHECK_REFLECT;
			return info;
		}
		int resist = getUseResist(target, param).m_type;
		if (resist == AbilityParam.RESIST_NUMERATOR_REFLECT || resist == AbilityParam.RESIST_NUMERATOR_REFLECT_ALL) {
			info.m_hitCheckResult = CHECK_REFLECT;
		}
		return info;
	}

	public int checkReflectEffect(HitResultInfo info)
	{
		if (info.m_aTargetCondition.Contains(ConditionId.MAHOKANTA)) return REFLECT_EFFECT_MAGIC;
		if (info.m_aTargetCondition.Contains(ConditionId.ATTACKKANTA)) return REFLECT_EFFECT_ATTACK;
		return REFLECT_EFFECT_NORMAL;
	}

	public int checkHitSurely(AbilityParam param, HitResultInfo info)
	{
		return CHECK_SUCCESS;
	}

	/// <summary>
	/// Success table of the skill (SkillTable) at the target's resist level: invalid always
	/// fails, "no resist" always lands.
	/// </summary>
	public HitResultInfo checkHitTable(BattleMonster mons, BattleMonster target, SkillBase skill, int resistType, HitResultInfo info)
	{
		if (info == null) {
			info = new HitResultInfo(mons.m_uniqId, target.m_uniqId);
		}
		info.m_hitCheckResult = _lotTable(skill.m_skillParam.m_lottery, resistType) ? CHECK_SUCCESS : CHECK_FAIL;
		return info;
	}

	// 今回だけ確定：成功率テーブルを通常耐性で引く
	public int checkHitFixLot(AbilityParam param, HitResultInfo info)
	{
		return _lotTable(param.m_lottery, ConstDefine.RESIST_NORM) ? CHECK_SUCCESS : CHECK_FAIL;
	}

	protected bool _lotTable(int tableId, int resist)
	{
		if (resist >= AbilityParam.RESIST_NUMERATOR_DEFAULT) return true;
		if (resist == ConstDefine.RESIST_INVALID) return false;
		if (tableId < 0 || !SkillTable.isExistsTable(tableId)) return true;
		return _roll100() < SkillTable.getSuccessPercent(tableId, resist);
	}

	public AsPoint calcSkillTargetPos(SkillParam param, BattleMonster mons, BattleMonster target)
	{
		return (target != null ? target.m_pos : mons.m_pos).clone();
	}

	public bool existValidTarget(BattleMonster mons, int targetId, SkillBase skill)
	{
		return skill.isTargettable(mons.m_manager.getMonster(targetId));
	}

	public int checkSkillStart(BattleMonster mons, int targetId, SkillBase skill)
	{
		if (mons.isSealSkillHierarchy(skill.m_skillParam.m_hierarchy)) return START_SEAL;
		if (mons.m_status.m_mp < skill.calcExpendMp()) return START_NO_MP;
		if (!skill.isSkillStartByTarget(mons, targetId)) return START_LOST_TARGET;
		return START_SUCCESS;
	}
}
