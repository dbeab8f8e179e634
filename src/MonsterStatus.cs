using System.Collections;
using UnityEngine;

/// <summary>
/// バトル中のモンスターステータス
/// Written from its callers (BattleMonster, MultiMonsterStatus, the creature managers): the
/// monster's battle values taken from its profile (HP and MP now and at most, attack, defence,
/// agility, intelligence, critical and evasion rates, move speed, attack delay), the damage and
/// kills of this battle, and the HP caution step (MonsterCommon.calcHpCaution). The attack
/// delay follows the agility stage of the conditions with the rates the multi battle uses
/// (+1 1.25, +2 1.5, -1 0.8, -2 2/3).
/// </summary>
public class MonsterStatus {
	private const float _SPEED_UP1 = 1.25f;
	private const float _SPEED_UP2 = 1.5f;
	private const float _SPEED_DOWN1 = 0.8f;
	private const float _SPEED_DOWN2 = 2.0f / 3.0f;

	protected BattleMonster _mons;
	private int _hp;
	private int _mp;

	public int m_hpmax;
	public int m_mpmax;
	public int m_atk;
	public int m_def;
	public int m_agl;
	public int m_int;
	public float m_crt;
	public float m_ddg;
	public float m_moveSpeed;
	public int m_attackDelay;
	public int m_damage;
	public int m_kill;

	public MonsterStatus(BattleMonster mons) {
		_mons = mons;
		reset();
	}

	public void release() {
		_mons = null;
	}

	public int m_hp { get { return _hp; } set { _hp = _clamp(value, m_hpmax); _mons.m_profMons.setNowHp(_hp); } }
	public int m_mp { get { return _mp; } set { _mp = _clamp(value, m_mpmax); _mons.m_profMons.setNowMp(_mp); } }
	public int m_level { get { return _mons.m_profMons.m_level; } }

	/// <summary>プロフィールの値に戻す</summary>
	public void reset() {
		_loadParam();
		_hp = Mathf.Min(_mons.m_profMons.m_nowHp, m_hpmax);
		_mp = Mathf.Min(_mons.m_profMons.m_nowMp, m_mpmax);
		m_damage = 0;
		m_kill = 0;
	}

	public void control() {
	}

	public int calcHpCautition() {
		return MonsterCommon.calcHpCaution(_hp, m_hpmax);
	}

	/// <summary>レベルアップ後の値を読み直す (最大値の増えた分だけ今の値も増やす)</summary>
	public void levelup(bool bFull) {
		int addHp = _mons.m_profMons.m_totalHp - m_hpmax;
		int addMp = _mons.m_profMons.m_totalMp - m_mpmax;
		_loadParam();
		m_hp = bFull ? m_hpmax : _hp + Mathf.Max(addHp, 0);
		m_mp = bFull ? m_mpmax : _mp + Mathf.Max(addMp, 0);
	}

	/// <summary>変身後のプロフィールの能力に切り替える (今の HP・MP は残す)</summary>
	public void changeMosyasu() {
		_loadParam();
		m_hp = _hp;
		m_mp = _mp;
	}

	/// <summary>味方のパッシブスキルと特性の効果をプロフィールに足して読み直す</summary>
	public void addSkillStatusOffset(BattleAbilityManager abilityManager, ArrayList aProfMons, int division) {
		ProfileMonster prof = _mons.m_profMons;
		prof.updatePassiveSkillOffset(aProfMons);
		prof.updateTraitOffsetBattle(abilityManager, aProfMons);
		_loadParam();
	}

	public void startCondition(int conditionId) { updateDelay(); }
	public void endCondition(int conditionId) { updateDelay(); }
	public void changeConditionStage() { updateDelay(); }

	public void updateDelay() {
		float ratio = 1f;
		ConditionManager cm = _mons.m_conditionManager;
		int upStage = cm != null ? cm.m_aglUpStage : 0;
		if (upStage == 1) ratio = _SPEED_UP1;
		if (upStage >= 2) ratio = _SPEED_UP2;
		if (upStage == -1) ratio = _SPEED_DOWN1;
		if (upStage <= -2) ratio = _SPEED_DOWN2;
		m_attackDelay = Mathf.CeilToInt(_mons.m_profMons.m_attackDelay / ratio);
	}

	private static int _clamp(int value, int max) {
		return value < 0 ? 0 : (value > max ? max : value);
	}

	private void _loadParam() {
		ProfileMonster prof = _mons.m_profMons;
		m_hpmax = prof.m_totalHp;
		m_mpmax = prof.m_totalMp;
		m_atk = prof.m_totalAtk;
		m_def = prof.m_totalDef;
		m_agl = prof.m_totalAgl;
		m_int = prof.m_totalInt;
		m_crt = prof.m_totalCrt;
		m_ddg = prof.m_totalDdg;
		m_moveSpeed = prof.m_moveSpeed;
		updateDelay();
	}
}
