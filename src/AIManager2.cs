using System.Collections;

/// <summary>
/// Runs the thinking of every monster of a battle once a frame: counts down each monster's action
/// delay, lets each monster that can take an order think (AIProfile.update) and hands what it
/// decided to the monster (BattleMonster.setRequstAction). It also answers the thinking's questions
/// about a side (who is hurt, who can be revived, who is flying) and forces the battle's settings
/// on a side's thinking. A side is given by "enemy side or not", as the callers pass it.
/// </summary>
public class AIManager2
{
	protected CreatureManager _manager;
	protected AIScriptManager _aisman;
	protected bool _bEnable = true;
	protected int _elapsedFrame;

	public AIManager2(CreatureManager manager)
	{
		_manager = manager;
	}

	public virtual void release()
	{
		_manager = null;
		_aisman = null;
	}

	public bool m_bEnable { get { return _bEnable; } set { _bEnable = value; } }
	public int m_elapsedFrame { get { return _elapsedFrame; } }

	// スタジアム(PvP の闘技場)
	public bool m_bStadiumMode {
		get { return _manager.m_battleParam.m_bPvp && _manager.m_battleParam.m_pvpType == BattleParam.CARAVAN_BATTLE_TYPE_STADIUM; }
	}

	public void setAIScriptManager(AIScriptManager aisman)
	{
		_aisman = aisman;
	}

	public void control()
	{
		if (!_bEnable) return;
		_elapsedFrame += ASutil.GetProgressFrame();
		ArrayList players = _manager.getAliveMonsters(BattleConfig.DIVISION_PLAYER);
		ArrayList enemies = _manager.getAliveMonsters(BattleConfig.DIVISION_ENEMY);
		ArrayList monsters = new ArrayList(players);
		monsters.AddRange(enemies);
		foreach (BattleMonster mons in monsters) {
			if (mons.m_aiAccept != BattleMonster.AI_ACCEPT_IMPOSSIBLE) {
				mons.m_aiProf.addDelayCount(-ASutil.GetProgressFrame());
			}
		}
		_updateMonsters(monsters, players, enemies);
	}

	protected virtual void _updateMonsters(ArrayList monsters, ArrayList player_monsters, ArrayList enemy_monsters)
	{
		foreach (BattleMonster mons in monsters) {
			if (mons.m_aiAccept == BattleMonster.AI_ACCEPT_IMPOSSIBLE) continue;
			ArrayList targets = mons.m_bDivEnemy ? player_monsters : enemy_monsters;
			if (mons.m_aiProf.update(targets)) {
				AIRequestData req = mons.m_aiProf.getRequest();
				if (req != null) {
					mons.setRequstAction(req);
				}
			}
		}
	}

	// 思考の設定にバトルの設定を反映：スタジアムでは逃走しない
	public void applyForceConfig(AIConfigData config)
	{
		if (m_bStadiumMode) {
			config.m_allowEscape = false;
		}
	}

	public void setConfigSearchCarriage(int division, bool bSearch)
	{
		foreach (BattleMonster mons in _manager.getMonsters(division)) {
			if (mons.m_aiProf.m_think != null) {
				mons.m_aiProf.m_think.m_config.m_searchCarriage = bSearch;
			}
		}
	}

	// 行動のディレイをなくす(ツインヘッドなど)
	public void setNoneDelayMonster(BattleMonster mons)
	{
		mons.m_aiProf.m_delayCount = 0;
	}

	// エンカウント終了：思考を最初から
	public void noticeEncountEnd()
	{
		foreach (int division in new int[] { BattleConfig.DIVISION_PLAYER, BattleConfig.DIVISION_ENEMY }) {
			foreach (BattleMonster mons in _manager.getMonsters(division)) {
				mons.m_aiProf.resetAI();
			}
		}
	}

	protected ArrayList _getSide(bool bEnemy)
	{
		return _manager.getAliveMonsters(bEnemy ? BattleConfig.DIVISION_ENEMY : BattleConfig.DIVISION_PLAYER);
	}

	// HP が危険域のモンスターの数
	public int getLifeWarningEnemy(bool bEnemy)
	{
		int num = 0;
		foreach (BattleMonster mons in _getSide(bEnemy)) {
			if (mons.m_hpMax > 0 && mons.m_hp < mons.m_hpMax * mons.getHpCautionRate()) num++;
		}
		return num;
	}

	public int getNumEnemy(bool bEnemy)
	{
		return _getSide(bEnemy).Count;
	}

	public int getNumSkyEnemy(bool bEnemy)
	{
		int num = 0;
		foreach (BattleMonster mons in _getSide(bEnemy)) {
			if (mons.m_bTacticalSky) num++;
		}
		return num;
	}

	// 攻撃中のモンスターがいるか
	public bool getExistAttackerEnemy(bool bEnemy)
	{
		foreach (BattleMonster mons in _getSide(bEnemy)) {
			if (mons.isAttackMode()) return true;
		}
		return false;
	}

	protected bool _existSkill(bool bEnemy, int category, int hierarchy)
	{
		foreach (BattleMonster mons in _getSide(bEnemy)) {
			foreach (SkillBase skill in mons.getAvailableSkillAry()) {
				if (skill.m_skillParam.m_category != category) continue;
				if (hierarchy < 0 || skill.m_skillParam.m_hierarchy == hierarchy) return true;
			}
		}
		return false;
	}

	public bool getExistAttackSkill(bool bEnemy)
	{
		return _existSkill(bEnemy, SkillParam.CATEGORY.ATTACK, -1);
	}

	// 炎・吹雪のブレス
	public bool getExistFIBreathSkill(bool bEnemy)
	{
		return _existSkill(bEnemy, SkillParam.CATEGORY.ATTACK, ConstDefine.SKILL_HIERARCHY_BREATH);
	}

	// 蘇生できるモンスター(最初の一体)、いなければ -1
	public int getReviveId(bool bEnemy)
	{
		int division = bEnemy ? BattleConfig.DIVISION_ENEMY : BattleConfig.DIVISION_PLAYER;
		foreach (BattleMonster mons in _manager.getRevivableMonsters(division)) {
			return mons.m_uniqId;
		}
		return -1;
	}
}
