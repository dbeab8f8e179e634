using UnityEngine;

/// <summary>
/// 技の抵抗レートテーブル
/// </summary>
public static class SkillTable
{
	//属性耐性有効度テーブル
	private static readonly int[][] _AA_SUCCESS_PERCENT = new int[][]{
				new int[] {100,100,100},//0
				new int[] { 100, 50,  0},//1
				new int[] { 100, 40,  0},//2
				new int[] { 100, 30,  0},//3
		};

	/// <summary>
	/// Ratio looked up by resist level: index 0 doubles damage, 1 leaves it unchanged, 2 cancels
	/// it.
	/// </summary>
	private static readonly float[] _A_RESIST_DAMAGE_RATIO = new float[]{
		2.0f,
		1.0f,
		0.0f
	};

    public static bool isExistsTable( int tableId )
    {
        // Only the upper bound is checked, so a negative id passes here yet throws on lookup.
        return tableId < _AA_SUCCESS_PERCENT.Length;
    }
	
	/// <summary>
	/// 成功率獲得
	/// </summary>
	/// <returns>成功率</returns>
	/// <param name="tableId">Table identifier.</param>
	/// <param name="resist">Resist.</param>
	public static float getSuccessPercent(int tableId,int resist){
				// Both indices are used unchecked; resist must be 0 to 2 and tableId must have
				// passed isExistsTable.
				return _AA_SUCCESS_PERCENT [tableId] [resist];
		}

	/// <summary>
	/// フィールドスキル由来の状態異常付与、威力倍率取得
	/// </summary>
	/// <returns>威力倍率</returns>
	/// <param name="resist">列挙子</param>
	public static float getDamageResistRatio(int resist)
	{
		return _A_RESIST_DAMAGE_RATIO[resist];
	}

}
