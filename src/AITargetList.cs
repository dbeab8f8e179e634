/*
 * Builds a list of BattleMonster targets for AI scripts. The add methods copy matching monsters
 * from a given list, and the exclude methods remove matching ones from the current list, so calls
 * can be chained to narrow a selection. A target is then read by index, at random, or through the
 * monster's think object after resetListBySkill has stored a skill and replaced the list. Filters
 * test the sky flag, condition, AI command, distance, HP or MP percentage, skill category, or a
 * numeric stat chosen through getMonsParam.
 */
using UnityEngine;
using System.Collections;

public class AITargetList
{
	//モンスターパラメータ定数
	public const int MONSPRM_LEVEL			= 0;
	public const int MONSPRM_TACTICALFORM	= 1;
	public const int MONSPRM_MAXHP			= 2;
	public const int MONSPRM_MAXMP			= 3;
	public const int MONSPRM_ATK			= 4;
	public const int MONSPRM_DEF			= 5;
	public const int MONSPRM_SPECID			= 6;
	public const int MONSPRM_TRIBE			= 7;
	public const int MONSPRM_RANK			= 8;
	
	//ターゲットモンスターバッファ
	protected ArrayList _targets;
	
	//指定したスキル対象でリセットしたスキル情報
	protected SkillBase _resetSkill;
	
	//初期化
	public AITargetList()
	{
		_targets = new ArrayList();
		_resetSkill = null;
	}
	
	//使っているコンテナの取得
	public virtual ArrayList m_targets {
		// Returns the live list, not a copy.
		get {return _targets;}
	}
	
	//コンテナの解放
	public void release()
	{
		_targets = null;
		_resetSkill = null;
	}
	
	//コンテナの取り替え
	public void resetList(ArrayList list)
	{
		// Clearing the stored skill means getUniqIdForSkill returns -1 until resetListBySkill is
		// called again.
		_resetSkill = null;
		
		_targets = new ArrayList();
		if (list != null) {
			addList(list);
		}
	}
	
	//現在格納しているモンスターの個数を得る
	public virtual int getNum()
	{
		// Returns 0 after release instead of failing on the null list.
		if (_targets == null) {
			return 0;
		}
		return _targets.Count;
	}
	
	//モンスターを加える
	public void addList(ArrayList list)
	{
		// Duplicates are not checked, so the same monster can be added more than once.
		foreach (BattleMonster mons in list) {
			_targets.Add(mons);
		}
	}
	
	//指定したモンスターを削除する
	public void deleteList(int uniqID)
	{
		// Iterates over a copy because removing from an ArrayList while enumerating it throws;
		// since the copy keeps duplicates, every occurrence with the id is removed.
		foreach (BattleMonster mons in new ArrayList(_targets)) {
			if (mons.m_uniqId == uniqID) {
				_targets.Remove(mons);
			}
		}
	}
	
	//指定したモンスターを削除する
	public void deleteListArray(ArrayList list)
	{
		// Remove drops only the first matching entry, so a monster added twice loses one copy per
		// occurrence in the argument.
		foreach (BattleMonster mons in list) {
			_targets.Remove(mons);
		}
	}
	
	//インデックスを指定してモンスターの一人のユニークIDを得る
	public virtual int getUniqIdByIndex(int index)
	{
		// Each check yields -1 rather than throwing, so -1 serves as the no-target value across
		// the class.
		if (_targets == null) {
			return -1;
		}
		
		if (index < 0) {
			return -1;
		}
		if (index >= _targets.Count) {
			return -1;
		}
		BattleMonster mons = _targets[index] as BattleMonster;
		if (mons == null) {
			return -1;
		}
		return mons.m_uniqId;
	}

	//ランダムでモンスターのユニークIDを得る
	public virtual int getUniqIdRnd()
	{
		if (_targets == null) {
			return -1;
		}
		if (_targets.Count == 0) {
			return -1;
		}
		int rndix = ZnRandom.globalInstance().getRange16(0, _targets.Count-1);
		return getUniqIdByIndex(rndix);
	}
	
	//指定したパラメータを取得
	public virtual int getMonsParam(BattleMonster mons, int option)
	{
		int ans = 0;
		
		// An option that matches no MONSPRM_ constant leaves ans at 0.
		switch (option) {
		case MONSPRM_LEVEL:	ans = mons.m_level;	break;	//レベル値チェック
		case MONSPRM_TACTICALFORM: ans = mons.m_tacticalForm; break;	//形態番号
		case MONSPRM_MAXHP:	ans = mons.m_hpMax;	break;	//最大HPチェック
		case MONSPRM_MAXMP:	ans = mons.m_mpMax;	break;	//最大MPチェック
		case MONSPRM_ATK:	ans = mons.m_atk;	break;	//攻撃値チェック
		case MONSPRM_DEF:	ans = mons.m_def;	break;	//守備値チェック
		case MONSPRM_SPECID:	ans = mons.m_dispProfSpecies.m_speciesId;	break;	//モンスター種族番号
		case MONSPRM_TRIBE:	ans = mons.m_dispProfSpecies.m_tribe;	break;	//部族番号（属性）
		case MONSPRM_RANK:	ans = mons.m_dispProfSpecies.m_rank;	break;	//ランク
		}
		
		return ans;
	}
	
	//指定したスキルで使えるターゲットリストを生成
	public void resetListBySkill(BattleMonster mons, SkillBase skill)
	{
		_resetSkill = skill;
		// The list is replaced by the one returned from the think object, not copied; the skill is
		// kept for getUniqIdForSkill.
		_targets = mons.m_aiProf.m_think.makeExternalDecisionSkillTarget(skill);
	}
	
	//スキルの対象にしてターゲットを確定。uniqIdを返す
	//アタリがなければ -1 を返す
	public int getUniqIdForSkill(BattleMonster mons)
	{
		// Without a prior resetListBySkill, or after resetList or release clears the skill, no
		// target can be decided.
		if (_resetSkill == null) {
			return -1;
		}
		// Hands the stored skill and current targets to the think object; on success the target id
		// is read back from the monster's AI request.
		bool bResult = mons.m_aiProf.m_think.getExternalDecisionSkill(_resetSkill, _targets);
		if (!bResult) {
			return -1;
		}
			
		AIRequestData req = mons.m_aiProf.getRequest();
		if (req != null) {
			return req.m_targetId;
		}
		return -1;
	}
	
	//空にいるモンスターの追加
	public void addListSkyMonster(ArrayList list)
	{
		foreach (BattleMonster mons in list) {
			if (mons.m_bTacticalSky) {
				_targets.Add(mons);
			}
		}
	}
	
	//空にいるモンスターを排除
	public void excludeListSkyMonster()
	{
		// Same copy-then-remove pattern as deleteList; every exclude method relies on it.
		foreach (BattleMonster mons in new ArrayList(_targets)) {
			if (mons.m_bTacticalSky) {
				_targets.Remove(mons);	
			}
		}
	}
	
	//指定した状態異常のモンスターの追加
	public void addListCondMonster(ArrayList list, int cond)
	{
		foreach (BattleMonster mons in list) {
			if (mons.isCondition(cond)) {
				_targets.Add(mons);
			}
		}
	}
	
	//指定した状態異常のモンスターを排除
	public void excludeListCondMonster(int cond)
	{
		foreach (BattleMonster mons in new ArrayList(_targets)) {
			if (mons.isCondition(cond)) {
				_targets.Remove(mons);	
			}
		}
	}
	
	//指定したAIコマンド中のモンスターを追加
	public void addListCmdMonster(ArrayList list, int cond)
	{
		foreach (BattleMonster mons in list) {
			if (mons.m_aiProf.m_aiCommand == cond) {
				_targets.Add(mons);
			}
		}
	}
	
	//指定したAIコマンド中のモンスターを排除
	public void excludeListCmdMonster(int cond)
	{
		foreach (BattleMonster mons in new ArrayList(_targets)) {
			if (mons.m_aiProf.m_aiCommand == cond) {
				_targets.Remove(mons);
			}
		}
	}
	
	//指定した距離条件以上のモンスターを追加
	public void addListNearMonster(ArrayList list, int dist)
	{
		foreach (BattleMonster mons in list) {
			// Matches a monster whose m_aidist is at least dist; for example, dist 3 takes 3 and 4
			// but not 2.
			if (mons.m_aiProf.m_aidist >= dist) {
				_targets.Add(mons);
			}
		}
	}
	
	//指定した距離条件以上のモンスターを排除
	public void excludeListNearMonster(int dist)
	{
		foreach (BattleMonster mons in new ArrayList(_targets)) {
			if (mons.m_aiProf.m_aidist >= dist) {
				_targets.Remove(mons);
			}
		}
	}

	//指定した割合のHP以上のモンスターを追加する
	public void addListHighHPMonster(ArrayList list, int rate)
	{
		int per;
		foreach (BattleMonster mons in list) {
			// The integer percentage truncates: hp 49 of 100 gives 49, and hp 2 of 3 gives 66.
			// With >= here and < in the Low variants, a given rate puts each monster in exactly
			// one of the two groups; for example, rate 50 sends 49% to Low and 50% to High.
			per = mons.m_hp * 100 / mons.m_hpMax;
			if (per >= rate) {
				_targets.Add(mons);
			}
		}
	}
	
	//指定した割合のHP以上のモンスターを排除
	public void excludeListHighHPMonster(int rate)
	{
		int per;
		foreach (BattleMonster mons in new ArrayList(_targets)) {
	        per = mons.m_hp * 100 / mons.m_hpMax;
			if (per >= rate) {
				_targets.Remove(mons);
			}
		}
	}
	
	//指定した割合のHP以下のモンスターを追加する
	public void addListLowHPMonster(ArrayList list, int rate)
	{
		int per;
		foreach (BattleMonster mons in list) {
			per = mons.m_hp * 100 / mons.m_hpMax;
			if (per < rate) {
				_targets.Add(mons);
			}
		}
	}
	
	//指定した割合のHP以下のモンスターを排除
	public void excludeListLowHPMonster(int rate)
	{
		int per;
		foreach (BattleMonster mons in new ArrayList(_targets)) {
	        per = mons.m_hp * 100 / mons.m_hpMax;
			if (per < rate) {
				_targets.Remove(mons);
			}
		}
	}
	
	//指定した割合のMP以上のモンスターを追加する
	public void addListHighMPMonster(ArrayList list, int rate)
	{
		int per;
		foreach (BattleMonster mons in list) {
			// A monster with no MP maximum counts as 0%, so it matches every Low filter with a
			// positive rate and a High filter only when rate is 0 or less.
			per = (mons.m_mpMax > 0) ? mons.m_mp * 100 / mons.m_mpMax : 0;
			if (per >= rate) {
				_targets.Add(mons);
			}
		}
	}
	
	//指定した割合のMP以上のモンスターを排除
	public void excludeListHighMPMonster(int rate)
	{
		int per;
		foreach (BattleMonster mons in new ArrayList(_targets)) {
	        per = (mons.m_mpMax > 0) ? mons.m_mp * 100 / mons.m_mpMax : 0;
			if (per >= rate) {
				_targets.Remove(mons);
			}
		}
	}
	
	//指定した割合のMP以下のモンスターを追加する
	public void addListLowMPMonster(ArrayList list, int rate)
	{
		int per;
		foreach (BattleMonster mons in list) {
			per = (mons.m_mpMax > 0) ? mons.m_mp * 100 / mons.m_mpMax : 0;
			if (per < rate) {
				_targets.Add(mons);
			}
		}
	}
	
	//指定した割合のMP以下のモンスターを排除
	public void excludeListLowMPMonster(int rate)
	{
		int per;
		foreach (BattleMonster mons in new ArrayList(_targets)) {
	        per = (mons.m_mpMax > 0) ? mons.m_mp * 100 / mons.m_mpMax : 0;
			if (per < rate) {
				_targets.Remove(mons);
			}
		}
	}
	
	//スキルのカテゴリを使えるモンスターを追加する
	public void addListSkillCategoryMonster(ArrayList list, int category)
	{
		foreach (BattleMonster mons in list) {
			if (mons.isAvailableSkillCategory(category)) {
				_targets.Add(mons);
			}
		}
	}
	
	//スキルのカテゴリを使えるモンスターを排除
	public void excludeSkillCategoryMonster(int category)
	{
		foreach (BattleMonster mons in new ArrayList(_targets)) {
			if (mons.isAvailableSkillCategory(category)) {
				_targets.Remove(mons);
			}
		}
	}
	
	//指定した割合のMP以上のモンスターを追加する
	public void addListHighPowMonster(ArrayList list, int rate)
	{
		int per;
		foreach (BattleMonster mons in list) {
			// Uses the same MP percentage as addListHighMPMonster.
			per = (mons.m_mpMax > 0) ? mons.m_mp * 100 / mons.m_mpMax : 0;
			if (per >= rate) {
				_targets.Add(mons);
			}
		}
	}
	
	//指定した割合のMP以上のモンスターを排除
	public void excludeListHighPowMonster(int rate)
	{
		int per;
		foreach (BattleMonster mons in new ArrayList(_targets)) {
	        per = (mons.m_mpMax > 0) ? mons.m_mp * 100 / mons.m_mpMax : 0;
			if (per >= rate) {
				_targets.Remove(mons);
			}
		}
	}
	
	//指定した割合のMP以下のモンスターを追加する
	public void addListLowPowMonster(ArrayList list, int rate)
	{
		int per;
		foreach (BattleMonster mons in list) {
			per = (mons.m_mpMax > 0) ? mons.m_mp * 100 / mons.m_mpMax : 0;
			if (per < rate) {
				_targets.Add(mons);
			}
		}
	}
	
	//指定した割合のMP以下のモンスターを排除
	public void excludeListLowPowMonster(int rate)
	{
		int per;
		foreach (BattleMonster mons in new ArrayList(_targets)) {
	        per = (mons.m_mpMax > 0) ? mons.m_mp * 100 / mons.m_mpMax : 0;
			if (per < rate) {
				_targets.Remove(mons);
			}
		}
	}
	
	//指定したパラメータの値以下のモンスターを追加する
	public void addListLowPrmMonster(ArrayList list, int option, int rate)
	{
		int prm;
		foreach (BattleMonster mons in list) {
			prm = getMonsParam(mons, option);
			// The test is a strict less-than: with rate 10, a level of exactly 10 is not added
			// here but is added by addListHighPrmMonster.
			if (prm < rate) {
				_targets.Add(mons);
			}
		}
	}
	
	//指定したパラメータの値以下のモンスターを排除
	public void excludeListLowPrmMonster(int option, int rate)
	{
		int prm;
		foreach (BattleMonster mons in new ArrayList(_targets)) {
			prm = getMonsParam(mons, option);
			if (prm < rate) {
				_targets.Remove(mons);
			}
		}
	}
	
	//指定したパラメータの値以上のモンスターを追加する
	public void addListHighPrmMonster(ArrayList list, int option, int rate)
	{
		int prm;
		foreach (BattleMonster mons in list) {
			prm = getMonsParam(mons, option);
			if (prm >= rate) {
				_targets.Add(mons);
			}
		}
	}
	
	//指定したパラメータの値以上のモンスターを排除
	public void excludeListHighPrmMonster(int option, int rate)
	{
		int prm;
		foreach (BattleMonster mons in new ArrayList(_targets)) {
			prm = getMonsParam(mons, option);
			if (prm >= rate) {
				_targets.Remove(mons);
			}
		}
	}
	
}
