/// <summary>
/// 耐性の種類(モンスターの resists の並び)と、スキルの武器種
/// </summary>
public class SkillResistInfo
{
	public const int SLASH_PROB		= 0;	// 斬撃耐性
	public const int STAB_PROB		= 1;	// 突撃耐性
	public const int BLUNT_PROB		= 2;	// 打撃耐性
	public const int PIERCE_PROB	= 3;	// 射撃耐性
	public const int AXE_PROB		= 4;	// 斧耐性
	public const int YELLOW_PROB	= 5;	// イエロー耐性
	public const int BLACK_PROB		= 6;	// ブラック耐性
	public const int WHITE_PROB		= 7;	// ホワイト耐性
	public const int PURPLE_PROB	= 8;	// パープル耐性
	public const int BURNING_PROB	= 9;	// バーニングガード
	public const int MAGIC_PROB		= 10;	// 魔法ガード
	public const int EARTH_PROB		= 11;	// 地属性耐性
	public const int FIRE_PROB		= 12;	// 火属性耐性
	public const int WATER_PROB		= 13;	// 水属性耐性
	public const int WIND_PROB		= 14;	// 風属性耐性
	public const int LIGHT_PROB		= 15;	// 光属性耐性
	public const int DARK_PROB		= 16;	// 闇属性耐性
	public const int BURNING2_PROB	= 17;	// バーニング耐性
	public const int RESIST_NUM		= 28;	// 耐性の数 (MonsterCommon.A_RESIST_ID の並びと同じ)

	public enum TYPE
	{
		SWORD,
		ARCH,
		SPEAR,
		GUN,
		HAMMER,
		AX,
		KNUCKLE,
	}
}
