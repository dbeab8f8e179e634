/*
 * Maps augment type numbers to display strings through two tables: getUpTypeName reads the name
 * table and getUpTypeEffectName reads the effect-label table. Both tables hold types 0 to 41 with
 * matching entries. Each lookup scans its table linearly and returns the first entry whose type
 * matches, or a fixed fallback string when none does.
 */
using UnityEngine;


/// <summary>
/// 装備品拡張ステータス名の一覧
/// </summary>
public static class EquipUpTYpeNameList
{
	//ナンバーと名前の対応表
	private static readonly NameData[] _A_NAMELIST =
	new NameData[]{
		new NameData(0, "HP"),
		new NameData(1, "MP"),
		new NameData(2, "攻擊力"),
		new NameData(3, "防禦力"),
		new NameData(4, "敏捷"),
		new NameData(5, "智力"),
		new NameData(6, "會心率"),
        new NameData(7, "回避率"),
        new NameData(8, "美拉/value/％削減"),
        new NameData(9, "夏德/value/％削減"),
        new NameData(10, "伊奧/value/％削減"),
        new NameData(11, "巴基/value/％削減"),
        new NameData(12, "迪恩/value/％削減"),
        new NameData(13, "基拉/value/％削減"),
        new NameData(14, "德爾瑪/value/％削減"),
        new NameData(15, "咒文/value/％削減"),
        new NameData(16, "吐息/value/％削減"),
        new NameData(17, "斬擊/value/％削減"),
        new NameData(18, "體技/value/％削減"),
        new NameData(19, "跳舞/value/％削減"),
        new NameData(20, "毒/value/％削減"),
        new NameData(21, "扎奇/value/％削減"),
        new NameData(22, "異常狀態/value/％削減"),
        new NameData(23, "弱化/value/％削減"),
        new NameData(24, "封印/value/％削減"),
        new NameData(25, "體技封印/value/％防禦"),
        new NameData(26, "斬擊封印/value/％防禦"),
        new NameData(27, "氣息封印/value/％防禦"),
        new NameData(28, "跳舞封印/value/％防禦"),
        new NameData(29, "魯卡尼/value/％防禦"),
        new NameData(30, "波米埃/value/％防禦"),
        new NameData(31, "弗魯/value/％防禦"),
        new NameData(32, "侵蝕/value/％防禦"),
        new NameData(33, "瑪努撒/value/％防禦"),
        new NameData(34, "毒/value/％防禦"),
        new NameData(35, "瑪霍托拉/value/％防禦"),
        new NameData(36, "瑪霍托恩/value/％防禦"),
        new NameData(37, "混亂/value/％防禦"),
        new NameData(38, "休憩/value/％防禦"),
        new NameData(39, "麻痺/value/％防禦"),
        new NameData(40, "睡眠/value/％防禦"),
        new NameData(41, "下降/value/％防禦")
	};

	//ナンバーと効果名の対応表
	private static readonly NameData[] _A_EFFECTNAMELIST =
	new NameData[]{
		new NameData(0, "HP"),
		new NameData(1, "MP"),
		new NameData(2, "攻擊力"),
		new NameData(3, "防禦力"),
		new NameData(4, "敏捷"),
		new NameData(5, "智力"),
		new NameData(6, "會心率"),
        new NameData(7, "回避率"),
        new NameData(8, "美拉　削減"),
        new NameData(9, "夏德　削減"),
        new NameData(10, "伊奧　削減"),
        new NameData(11, "巴基　削減"),
        new NameData(12, "迪恩　削減"),
        new NameData(13, "基拉　削減"),
        new NameData(14, "德爾瑪　削減"),
        new NameData(15, "咒文　削減"),
        new NameData(16, "吐息　削減"),
        new NameData(17, "斬擊　削減"),
        new NameData(18, "體技　削減"),
        new NameData(19, "跳舞　削減"),
        new NameData(20, "毒　削減"),
        new NameData(21, "扎奇　削減"),
        new NameData(22, "異常狀態　削減"),
        new NameData(23, "弱化　削減"),
        new NameData(24, "封印　削減"),
        new NameData(25, "體技封印　防禦"),
        new NameData(26, "斬擊封印　防禦"),
        new NameData(27, "氣息封印　防禦"),
        new NameData(28, "跳舞封印　防禦"),
        new NameData(29, "魯卡尼　防禦"),
        new NameData(30, "波米埃　防禦"),
        new NameData(31, "弗魯　防禦"),
        new NameData(32, "侵蝕　防禦"),
        new NameData(33, "瑪努撒　防禦"),
        new NameData(34, "毒　防禦"),
        new NameData(35, "瑪霍托拉　防禦"),
        new NameData(36, "瑪霍托恩　防禦"),
        new NameData(37, "混亂　防禦"),
        new NameData(38, "休憩　防禦"),
        new NameData(39, "麻痺　防禦"),
        new NameData(40, "睡眠　防禦"),
        new NameData(41, "下降　防禦")
	};


    /// <summary>
    /// 名称取得
    /// </summary>
    /// <returns></returns>
    public static string getUpTypeName(int type)
    {
        // Searches by m_type rather than by array position, so entries may be listed in any order;
        // a duplicated type would resolve to the first entry listed.
        foreach (NameData wNd in _A_NAMELIST)
        {
            if (type == wNd.m_type)
            {
                return wNd.m_name;
            }
        }

        // Unknown types, including negatives and anything above 41, get this fallback instead of
        // an exception, so callers always receive a non-null string.
        return "未対応名称";
    }

    /// <summary>
    /// 名称取得
    /// </summary>
    /// <returns></returns>
    public static string getUpTypeEffectName(int type)
    {
        // Same search as getUpTypeName, but over the effect table, whose entries from type 8 on
        // use a full-width space where the name table has the /value/ token.
        foreach (NameData wNd in _A_EFFECTNAMELIST)
        {
            if (type == wNd.m_type)
            {
                return wNd.m_name;
            }
        }

        // Same fallback as getUpTypeName for unknown types.
        return "未対応名称";
    }

	
	//-------------------名前データクラス
	private class NameData
    {
		/// <summary>
		/// Type number matched by the lookup methods; it is not tied to the entry's position in the
		/// array.
		/// </summary>
		public int m_type;
		/// <summary>
		/// Returned exactly as stored, so name-table entries from type 8 on still contain the
		/// /value/ token.
		/// </summary>
		public string m_name;
		
        public NameData(int type, string name)
        {
			
			m_type = type;
			m_name = name;

		}

	}



}
