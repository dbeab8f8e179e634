/*
 * Holds experience tables by table id, each an array of exp thresholds that are compared with a
 * monster's total exp. setNetData builds them from aExpTable. Both methods pick a monster's table
 * through m_expType, then either forecast a reachable level or return the next threshold.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 経験値テーブルのプロファイル
/// </summary>
public class ProfileExpTable
{
	public ProfileExpTable() {
	}

	/// <summary>
	/// 経験値テーブルを返す
	/// </summary>
	/// <value>この経験値テーブル</value>
	public Dictionary<int, int[]> m_expTable { get; private set; }

	/// <summary>
	/// 経験値テーブルのハッシュを経験値テーブルにセットする
	/// </summary>
	/// <param name="netData">経験値テーブルのハッシュ</param>
	public void setNetData(Hashtable netData)
	{
		// The whole dictionary is replaced on each call. A repeated table id keeps the last entry.
		this.m_expTable = new Dictionary<int, int[]>();

		// 経験値テーブル全体
		ArrayList expTableAll = netData["aExpTable"] as ArrayList;

		// 経験値テーブルに情報を構築する
		foreach (Hashtable expTable in expTableAll)
		{
			// 経験値テーブルＩＤ
			int expTableId = AScomp.toInt(expTable["id"]);

			// 経験値リスト
            ArrayList expList = expTable["aExp"] as ArrayList;

			// 経験値の配列
			int[] expTableValue = (int[])expList.ToArray(typeof(int));

			// 経験値テーブルにプロファイルをセットする
			this.m_expTable[expTableId] = expTableValue;
		}
	}

	/// <summary>
	/// アイテムを食べたときに到達することができるレベルを計算する
	/// </summary>
	/// <returns>到達レベル</returns>
	/// <param name="monster">モンスター.</param>
	/// <param name="addExp">増える経験値.</param>
	public int calculateForecastLevel(ProfileMonster monster, int addExp)
	{
		// 経験値 = 加算経験値＋モンスターの経験値
		int expTmp = monster.m_nowExp + addExp;

		// モンスター経験値リスト（配列がレベル単位になっていないのでレベルは-1する）
		int[] expTable = this.m_expTable[monster.m_expType];

		// Entry i is the threshold for level i + 1. With level 3, table {0, 10, 30, 60} and 25 +
		// 10 = 35 exp, the check at index 2 finds 35 < 60 and returns 3, capped by m_maxLevel.
		// With 65 exp the level rises to 4 and the loop runs off the table end, so m_maxLevel is
		// returned instead.
		int level = monster.m_level;

		// 現在レベルから配列の終わりまで見る
		for (int index = (monster.m_level - 1); index < (expTable.Length - 1); ++index)
		{
			// 経験値が次のレベルの必要経験値未満なら終了
			if (expTmp < expTable[index + 1])
			{
				// 次のレベルアップの経験値に足りない
				return UnityEngine.Mathf.Min(level, monster.m_maxLevel);
			}
			else
			{
				// レベルアップ
				level = level + 1;
			}
		}

		// はみ出したら最大だよ
		return monster.m_maxLevel;
	}
	
	public int getTotalExpNext(ProfileMonster monster, int level) {
		// Returns the threshold for level + 1. At the last table entry it returns that entry
		// instead: a table of length 4 at level 4 gives entry 3.
		int index = level - 1;
		int[] expTable = this.m_expTable[monster.m_expType];
		
		// 配列を超えて取得しないように 
		return index + 1 < expTable.Length ? expTable[index + 1] : expTable[index];
	}
}
