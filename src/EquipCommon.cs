using System.Collections.Generic;

/// <summary>
/// 装備表示の共通処理
/// Written from its callers (the equipment lists and details): the rank labels (the same as the
/// monsters'), the eight base stats of an item in EquipUpTYpeNameList's order (HP, MP, attack,
/// defence, agility, intelligence, critical, evasion) and their texts, "/value/" in a name
/// standing for the number.
/// </summary>
public class EquipCommon {
	public static readonly List<string> A_LABEL_RANK = MonsterCommon.A_LABEL_RANK;

	private const string _VALUE_TAG = "/value/";

	public static float[] getEquipParams(ProfileItemEquip equip) {
		return new float[] {
			equip.m_upHp, equip.m_upMp, equip.m_upAtk, equip.m_upDef,
			equip.m_upAgl, equip.m_upInt, equip.m_upCrt, equip.m_upDdg,
		};
	}

	public static string statusNameAndParam(int type, float value) {
		return _nameAndValue(EquipUpTYpeNameList.getUpTypeName(type), value);
	}

	public static string statusNameAndParamForSP(int spType, int spValue) {
		return _nameAndValue(EquipUpTYpeNameList.getUpTypeEffectName(spType), spValue);
	}

	/// <summary>並べ替えに使った能力の表示 (名前と値)</summary>
	public static string getDispStatusText(int sortType, ProfileEquip equip) {
		float[] aParam = getEquipParams(equip.m_equip);
		float value = (sortType >= 0 && sortType < aParam.Length) ? aParam[sortType] : 0f;
		return statusNameAndParam(sortType, value);
	}

	/// <summary>合成数付きの名前 (合成が無ければ名前のみ)</summary>
	public static string getDispPlusName(string name, int plus) {
		return plus > 0 ? name + "+" + plus : name;
	}

	/// <summary>装備の種類名 (種類ごとの名前はファイルに無いので番号)</summary>
	public static string equipTypeName(int type) {
		return type.ToString();
	}

	private static string _nameAndValue(string name, float value) {
		string strValue = value.ToString();
		if (name.Contains(_VALUE_TAG)) return name.Replace(_VALUE_TAG, strValue);
		return name + "+" + strValue;
	}
}
