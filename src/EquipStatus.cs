/// <summary>
/// 装備によるダメージカット・ガード率の種類(サーバから届く配列の添字)
/// </summary>
public class EquipStatus
{
	public enum DMGCUT_KIND
	{
		PHYSICAL,	// 物理
		ARROW,
		SPEAR,
		BOW,
		HAMMER,
		AX,
		KNUCKLE,
		FIRE,		// 属性
		ICE,
		WIND,
		EARTH,
		LITHT,
		FEAR,		// 恐怖
		NUM,
	}

	public enum GUARD_KIND
	{
		SLASH,		// 斬撃
		STAB,		// 突撃
		BLUNT,		// 打撃
		PIERCE,		// 射撃
		AXE,		// 斧
		YELLOW,
		BLACK,
		WHITE,
		PURPLE,
		BURNING,
		BURNING2,
		MAGIC_ALL,	// 魔法ガード
		EARTH,
		FIRE,
		WATER,
		WIND,
		LIGHT,
		DARK,
		PSY_PHYSIC,	// 物理系共通
		PSY_MAGIC,	// 色系共通
		MAGIC,		// 属性系共通
		NUM,
	}
}
