/*
 * Reduces a skill's MP cost when this trait applies to it. calcNeedMp and calcExpendMp both run
 * the eligibility check and scale the cost by the trait's damage range. They also record whether
 * the cut was applied, which m_bUseCalcMp reports.
 */
using System.Collections;
using UnityEngine;
using pumpkin.events;

// トレイト:技：MP増減
public class TraitSkillTechnique : TraitBase
{
	// protected
	protected int _needMp;			// 使用するMP
	private bool _bUseCalcMp;

	// 構築
	public TraitSkillTechnique(int traitId, BattleMonster mons)
		: base(traitId, mons)
	{
		_needMp = 0;
		_bUseCalcMp = false;
	}
	
	// 有効にする(タイミング系） ユーザー入力からの開始
	public override Hashtable execute(bool bCreateHash = false)
	{
		// イベント受け取りをトレイトレベルから開始する対応(05/14)
		notifyStartTiming(null, false);	// 開始タイミング起動
		
		return base.execute(bCreateHash);
	}

	// 特性発動条件判定
	protected bool _checkTraitExecute(int needMp, SkillBase skill)
	{
		// MP減少技で有効属性か(毒特性時に有効）
		if (_checkExecute())
		{
			// 使用MPが0はどの技でも通用しない
			if (needMp == 0)
			{
				// A zero cost is never reduced.
				return false;
			}
			
			// 受け付け属性/技が空(全fasle→全受け付け)か
			bool bEmpty = true;
			// Only non-negative entries count as a setting, so a list of all negative values is
			// treated as empty.
			foreach (int prop in m_param.m_aResist)
			{
				if (0 <= prop)
				{
					bEmpty = false;
					break;
				}
			}
			
			// 受け付け属性/技指定が空->全部受け付け
			if (bEmpty)
			{
				// スキルは対象外
				if (skill.m_skillParam.m_category == 2)
				{
					return true;
				}
			}
			else // 受け付け属性/技指定が空以外->その属性であるか
			{
				foreach (int propId in m_param.m_aResist)
				{
					// Passes when any set entry also appears in the skill's own list.
					if(propId == -1 || AScomp.indexOf(skill.m_skillParam.m_aResist, propId) == -1)
					{
						continue;
					}
					
					return true;
				}
			}
		}
		
		return false;
	}

	// 実際に使うMPの計算
	public override int calcNeedMp(int needMp, SkillBase skill)
	{
		_bUseCalcMp = false;
		if(!_checkTraitExecute(needMp, skill))
		{
			return needMp;
		}
		
		_bUseCalcMp = true;
		return _calcNeedMp(needMp);
	}
	
	public override int calcExpendMp(int expendMp, SkillBase skill)
	{
		// 消費MP変化
		expendMp = calcNeedMp(expendMp, skill);
		if (_bSuccess)
		{
		}
		// Cleared after every call.
		_bSuccess = false;
		
		return expendMp;
	}
	
	protected int _calcNeedMp(int needMp)
	{
		// E.g. cost 8 at range 50 gives 4, while cost 3 at range 90 floors to 0 and is raised to
		// 1.
		float scale = (100.0f - AScomp.toFloat(_calcDamageRange())) / 100.0f;
		_needMp = AScomp.toInt(Mathf.Max(1.0f, Mathf.Floor(needMp * scale)));
		return _needMp;
	}

	// プロパティ
	public bool m_bUseCalcMp
	{
		get { return _bUseCalcMp; }
	}
}
