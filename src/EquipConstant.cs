/// <summary>
/// 装備の拡張効果の種類(0-7 が能力値、8以降は耐性)
/// </summary>
public class EquipConstant
{
	/// <summary>
	/// The values 0 to 7 follow the slot order of EquipCommon.getEquipParams, so a type indexes
	/// that array directly.
	/// </summary>
	public const int E_TYPE_HP	= 0;
	public const int E_TYPE_MP	= 1;
	public const int E_TYPE_ATK	= 2;
	public const int E_TYPE_DEF	= 3;
	public const int E_TYPE_AGL	= 4;
	public const int E_TYPE_INT	= 5;
	public const int E_TYPE_CRT	= 6;
	public const int E_TYPE_DDG	= 7;
}
