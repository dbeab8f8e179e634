/*
 * Maps monster rank to a supporter add value parsed from the aSupportParam array. update()
 * replaces the map, and getSupportAddValue looks up a monster's rank in it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SkillSynthesizeSupportTable
{
	// ランクごとに持つことになる.
	private class SkillSynthesizeSupportNode
	{
		public SkillSynthesizeSupportNode(Hashtable node)
		{
			m_rank = AScomp.toInt(node["id"]);
			m_addVal = AScomp.toFloat(node["addValue"]);
		}

		// プロパティ.
		public int m_rank { get; private set; }

		public float m_addVal { get; private set; }
	}

	// テーブル.
	private Dictionary<int, SkillSynthesizeSupportNode> _supportRankMap;

	// コンストラクタ.
	public SkillSynthesizeSupportTable()
	{
	}

	// サポーターテーブルの追加値を更新.
	public void update(Hashtable node)
	{
		// リストに変換.
		ArrayList supportRankArray = node["aSupportParam"] as ArrayList;
		// ToDictionary throws on a repeated id, so each rank must appear once.
		_supportRankMap =
			(from p in supportRankArray.Cast<Hashtable>().Select(p => new SkillSynthesizeSupportNode(p)).ToList()
			 select p
				).ToDictionary(p => p.m_rank);

	}

	// サポーター追加値を取ってくる.
	public float getSupportAddValue(ProfileMonster monster)
	{
		// The indexer throws KeyNotFoundException when the rank is not in the table; there is no
		// -1 fallback as in the param table.
		return _supportRankMap[monster.m_rank].m_addVal;
	}
}
