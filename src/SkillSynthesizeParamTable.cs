/*
 * Maps skill id to a synthesis value parsed from the aSkillSynthesizeParam array. update()
 * replaces the whole map, and getPercentage returns -1 for ids not in it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SkillSynthesizeParamTable
{
	// テーブルPART.
	private class SkillSynthesizeParam
	{
		public SkillSynthesizeParam(Hashtable node)
		{
			m_skillId = AScomp.toInt(node["skillId"]);
			m_synthesizeValue = AScomp.toFloat(node["synthesizeValue"]);
		}

		// プロパティ.
		public int m_skillId { get; private set; }

		public float m_synthesizeValue { get; private set; }
	}

	// マップ.
	private Dictionary<int, SkillSynthesizeParam> _paramMap;

	// コンストラクタ.
	public SkillSynthesizeParamTable()
	{
	}

	// ハッシュテーブルから構築.
	public void update(Hashtable node)
	{
		// リストから辞書に変換.
		ArrayList paramArray = node["aSkillSynthesizeParam"] as ArrayList;
		// ToDictionary throws on a repeated skillId, so each id must appear once in the array.
		_paramMap = (
			from p in paramArray.Cast<Hashtable>().Select(p => new SkillSynthesizeParam(p)).ToList()
			select p
		).ToDictionary(p => p.m_skillId);
	}

	// 倍率を取ってくる.
	public float getPercentage(ProfileMonsterSkill skill)
	{
		return getPercentage(skill.m_skillId);
	}

	// 倍率を取ってくる.
	public float getPercentage(int skillId)
	{
		// update() must have run first, because until then _paramMap is null.
		if (_paramMap.ContainsKey(skillId))
		{
			return _paramMap[skillId].m_synthesizeValue;
		}

		return -1;
	}
}
