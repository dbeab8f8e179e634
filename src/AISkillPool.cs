/*
 * Holds a list of candidate SkillBase entries for AI skill selection and picks one of them by
 * index, at random, or through the monster's think object. The getSkillIdFrom methods hand the
 * list to getExternalDecisionSkillMulti and then read the chosen skill and target from the
 * monster's AI request. The target is kept in _targetId, so getUniqIdForTarget only has a
 * meaningful value after one of those calls.
 */
using UnityEngine;
using System.Collections;

//スキル選択用バッファ
public class AISkillPool
{
	//スキルバッファ
	protected ArrayList _skills;
	
	//スキルIDにくっついているターゲットID
	protected int _targetId;
	
	//初期化
	public AISkillPool()
	{
		_skills = new ArrayList();
	}
	
	//使っているコンテナの取得
	public virtual ArrayList m_skills {
		// Returns the live list, so changes made by a caller show up in the pool.
		get {return _skills;}
	}
	
	//コンテナの解放
	public void release()
	{
		_skills = null;
	}
	
	//コンテナの差し替え
	public void resetList(ArrayList list)
	{
		// A fresh list is built and filled from the argument, so later changes to the caller's
		// list do not reach the pool.
		_skills = new ArrayList();
		if (list != null) {
			addList(list);
		}
	}
	
	//現在格納しているスキルの個数を得る
	public virtual int getNum()
	{
		return _skills.Count;
	}
	
	//スキルを加える
	public void addList(ArrayList list)
	{
		foreach (SkillBase b in list) {
			_skills.Add(b);
		}
	}
	
	//インデックスを指定してスキルを得る
	public virtual int getSkillIdByIndex(int index)
	{
		if (_skills == null) {
			return -1;
		}
		if (index < 0) {
			return -1;
		}
		if (index >= _skills.Count) {
			return -1;
		}
		SkillBase skill = _skills[index] as SkillBase;
		if (skill == null) {
			return -1;
		}
		return skill.m_id;
	}
	
	//ランダムでスキルを指定する
	public virtual int getSkillIdRnd()
	{
		if (_skills.Count == 0) {
			return -1;
		}
		// Any index outside the list still yields -1 through the bounds checks in
		// getSkillIdByIndex.
		int rndix = ZnRandom.globalInstance().getRange16(0, _skills.Count-1);
		return getSkillIdByIndex(rndix);
	}
	
	//スキルが使用可能かチェック
	public virtual bool getSkillAvailable(int skillid)
	{
		if (_skills == null) {
			return false;
		}
		foreach (SkillBase skill in _skills) {
			if (skill.m_id == skillid) {
				return true;
			}
		}
		return false;
	}
	
	//キャラからスキル候補を抽出して追加する
	public virtual void addAvailableListByCategory(BattleMonster mons, int category)
	{
		ArrayList ary = mons.getAvailableSkillAry();
		foreach (SkillBase skill in ary) {
			if (skill.m_skillParam.m_category == category) {
				_skills.Add(skill);
			}
		}
	}
	
	//モンスターからスキル
	public int getSkillIdFromTarget(BattleMonster mons)
	{
		//targetIdを確定する
		_targetId = -1;
		
		// Categories are tried in the fixed order 3, 0, 1, 5, 4, 2, and the first one that returns
		// true wins; if none does, the result is -1.
		bool bResult = mons.m_aiProf.m_think.getExternalDecisionSkillMulti(_skills, 3);
		if (!bResult) {
			bResult = mons.m_aiProf.m_think.getExternalDecisionSkillMulti(_skills, 0);
		}
		if (!bResult) {
			bResult = mons.m_aiProf.m_think.getExternalDecisionSkillMulti(_skills, 1);
		}
		if (!bResult) {
			bResult = mons.m_aiProf.m_think.getExternalDecisionSkillMulti(_skills, 5);
		}
		if (!bResult) {
			bResult = mons.m_aiProf.m_think.getExternalDecisionSkillMulti(_skills, 4);
		}
		if (!bResult) {
			bResult = mons.m_aiProf.m_think.getExternalDecisionSkillMulti(_skills, 2);
		}
		
		if (!bResult) {
			return -1;
		}
		
		AIRequestData req = mons.m_aiProf.getRequest();
		if (req != null) {
			_targetId = req.m_targetId;
			SkillBase skill = req.m_skill;
			return skill.m_id;
		}
		return -1;
	}
	
	//カテゴリを指定してモンスターからスキル
	public int getSkillIdFromTargetCategory(BattleMonster mons, int category)
	{
		//targetIdを確定する
		_targetId = -1;
		
		bool bResult = mons.m_aiProf.m_think.getExternalDecisionSkillMulti(_skills, category);
		if (!bResult) {
			return -1;
		}
		
		AIRequestData req = mons.m_aiProf.getRequest();
		if (req != null) {
			_targetId = req.m_targetId;
			SkillBase skill = req.m_skill;
			return skill.m_id;
		}
		return -1;
	}
	
	//aiで確定したターゲットIDを取る
	public int getUniqIdForTarget()
	{
		return _targetId;	
	}
	
}
