/*
 * Holds the master data of one skill or trait. setXmlData fills the protected fields from XML
 * attributes, and the public getters only read them back. Subclasses can override setXmlData,
 * m_swf and m_reflectType to add their own data or change the effect clip and reflect type. The
 * constants give local names to ConstDefine codes so callers can compare against m_hitCheck and
 * similar fields.
 */
using System.Collections;

/// <summary>
/// Master data shared by skills and traits, read from one XML element: id, name, hierarchy,
/// hit check, the conditions it adds, the resist ids it is checked against and its damage range.
/// The resist result codes run on from ConstDefine's resist levels (weak, normal, invalid): 3 is
/// "no resist applies", 4 and 5 the target reflects the effect or all of it.
/// </summary>
public class AbilityParam
{
	public const int RESIST_NUMERATOR_DEFAULT = 3;			// 耐性なし
	public const int RESIST_NUMERATOR_REFLECT = 4;			// 反射
	public const int RESIST_NUMERATOR_REFLECT_ALL = 5;		// 全反射

	// 命中判定の種類(ConstDefine の SKILL_HITCHECK_*)
	public const int CHECK_SURE = ConstDefine.SKILL_HITCHECK_SURELY;
	public const int CHECK_PHYSIC = ConstDefine.SKILL_HITCHECK_PHYSICAL;
	public const int CHECK_TABLE = ConstDefine.SKILL_HITCHECK_TABLE;
	public const int CHECK_SURE_THIS_TIME = ConstDefine.SKILL_HITCHECK_FIX;

	// ダメージ計算の種類(ConstDefine の SKILL_DAMAGE_TYPE_*)
	public const int TYPE_FIXED = ConstDefine.SKILL_DAMAGE_TYPE_FIX;
	public const int TYPE_PHYSICAL = ConstDefine.SKILL_DAMAGE_TYPE_PHYSICAL;
	public const int TYPE_INT = ConstDefine.SKILL_DAMAGE_TYPE_INT;
	public const int DAMAGE_HP_RATIO = ConstDefine.SKILL_DAMAGE_TYPE_HP_RATIO;
	public const int DAMAGE_MP_RATIO = ConstDefine.SKILL_DAMAGE_TYPE_MP_RATIO;

	// 効果範囲(ConstDefine の SKILL_BOUND_* の番号)
	public const int BOUND_0 = 0;
	public const int BOUND_1 = 1;
	public const int BOUND_2 = 2;
	public const int BOUND_3 = 3;
	public const int BOUND_4 = 4;
	public const int BOUND_5 = 5;
	public const int BOUND_6 = 6;
	public const int BOUND_7 = 7;
	public const int BOUND_8 = 8;
	public const int BOUND_9 = 9;
	public const int BOUND_10 = 10;
	public const int BOUND_11 = 11;
	public const int BOUND_12 = 12;
	public const int BOUND_13 = 13;
	public const int BOUND_14 = 14;
	public const int BOUND_15 = 15;
	public const int BOUND_16 = 16;

	// 弾道：吸収は相手から自分に戻る
	public const int ORBIT_RETURN = ConstDefine.SKILL_BULLET_ABSORB;

	// 会心の出るリーダースキルの階層
	public const int HIERARCHY_LEADER = ConstDefine.SKILL_HIERARCHY_SPECIAL;

	// 効果カテゴリ(ConstDefine の SKILL_CATEGORY_* と、魔法・物理の区分)
	public static class CATEGORY {
		public const int ATTACK		= ConstDefine.SKILL_CATEGORY_ATTACK;
		public const int WEAKENING	= ConstDefine.SKILL_CATEGORY_WEAKENING;
		public const int RECOVER	= ConstDefine.SKILL_CATEGORY_HEALING;
		public const int REVIVAL	= ConstDefine.SKILL_CATEGORY_REVIVAL;
		public const int CURE		= ConstDefine.SKILL_CATEGORY_CURE;
		public const int POWERUP	= ConstDefine.SKILL_CATEGORY_POWERUP;
		/// <summary>
		/// MAGIC and PHYSICS are numbered from NUM_SKILL_CATEGORY onward, after the categories that
		/// constant counts.
		/// </summary>
		public const int MAGIC		= ConstDefine.NUM_SKILL_CATEGORY;
		public const int PHYSICS	= ConstDefine.NUM_SKILL_CATEGORY + 1;
	}

	protected int _id;
	protected string _name = string.Empty;
	protected string _explanation = string.Empty;
	protected int _hierarchy;
	protected int _hitCheck;
	protected int _lottery;
	/// <summary>
	/// Both lists start empty rather than null, so the getters can be used before setXmlData runs.
	/// setXmlData replaces them with new lists.
	/// </summary>
	protected ArrayList _aConditionId = new ArrayList();
	protected int _conditionPower;
	protected ArrayList _aResist = new ArrayList();
	/// <summary>
	/// -1 marks an empty resist slot. It stays -1 when the XML lists fewer than two resist ids.
	/// </summary>
	protected int _resist1 = -1;
	protected int _resist2 = -1;
	protected int _damage;
	protected int _damageMax;
	protected float _damageNumber;
	protected float _damageMaxNumber;
	protected int _damageCapMax;
	/// <summary>
	/// -1 means no damage limit. It stays -1 until setXmlData finds the attribute.
	/// </summary>
	protected int _damageLimit = -1;
	protected string _swf;
	protected bool _bEnemyOnly;
	protected bool _bTraitHierarchy;

	public int m_id { get { return _id; } }
	public string m_name { get { return _name; } }
	public string m_explanation { get { return _explanation; } }
	public int m_hierarchy { get { return _hierarchy; } }
	public int m_hitCheck { get { return _hitCheck; } }
	public int m_lottery { get { return _lottery; } }				// 成功率テーブル(SkillTable)
	/// <summary>
	/// The list itself is returned, not a copy, so changes made by a caller show up in this object.
	/// </summary>
	public ArrayList m_aConditionId { get { return _aConditionId; } }
	public int m_conditionPower { get { return _conditionPower; } }
	public ArrayList m_aResist { get { return _aResist; } }
	public int m_resist1 { get { return _resist1; } }
	public int m_resist2 { get { return _resist2; } }
	public int m_damage { get { return _damage; } }
	public int m_damageMax { get { return _damageMax; } }
	public float m_damageNumber { get { return _damageNumber; } }
	public float m_damageMaxNumber { get { return _damageMaxNumber; } }
	public int m_damageCapMax { get { return _damageCapMax; } }
	public int m_damageLimit { get { return _damageLimit; } }		// -1 は上限なし
	public bool m_bEnemyOnly { get { return _bEnemyOnly; } }
	public bool m_bTraitHierarchy { get { return _bTraitHierarchy; } }
	/// <summary>
	/// The base class always reports the reflect-everything type. Subclasses override this to
	/// narrow it.
	/// </summary>
	public virtual int m_reflectType { get { return ConstDefine.SKILL_REFLECT_TYPE_ALL; } }

	// 演出の swf 名と、そのパス
	public virtual string m_swf { get { return _swf; } }
	/// <summary>
	/// The path is built from the virtual m_swf, so an override also changes the path. A null swf
	/// name gives just "Skill/".
	/// </summary>
	public string m_swfPath { get { return "Skill/" + m_swf; } }

	// 階層アイコン
	public string m_hierarchyIconFileName {
		// A hierarchy of 2 gives "hierarchy2.png". A value of 0 or below gives an empty name,
		// meaning no icon.
		get { return _hierarchy > 0 ? "hierarchy" + _hierarchy + ".png" : string.Empty; }
	}

	/// <summary>
	/// Reads the common attributes. Condition and resist ids are lists separated by commas; a
	/// missing damage limit means no limit.
	/// </summary>
	public virtual void setXmlData(XMLNode xml)
	{
		_id = AScomp.toInt(xml["@id"]);
		_name = AScomp.toString(xml["@name"]);
		_explanation = AScomp.toString(xml["@explanation"]);
		_hierarchy = AScomp.toInt(xml["@hierarchy"]);
		_hitCheck = AScomp.toInt(xml["@hitCheck"]);
		_lottery = AScomp.toInt(xml["@lottery"]);
		// Condition ids arrive as one comma-separated attribute, for example "12,15", and become a
		// list of ints.
		_aConditionId = _toIntList(xml["@condition"]);
		_conditionPower = AScomp.toInt(xml["@conditionPower"]);
		_aResist = _toIntList(xml["@resist"]);
		// _aResist must be parsed before this line. For "5,7,9", slot 1 is 5 and slot 2 is 7, and
		// 9 stays only in m_aResist.
		_resist1 = _aResist.Count > 0 ? (int)_aResist[0] : -1;
		_resist2 = _aResist.Count > 1 ? (int)_aResist[1] : -1;
		_damage = AScomp.toInt(xml["@damage"]);
		_damageMax = AScomp.toInt(xml["@damageMax"]);
		_damageNumber = AScomp.toFloat(xml["@damageNumber"]);
		_damageMaxNumber = AScomp.toFloat(xml["@damageMaxNumber"]);
		_damageCapMax = AScomp.toInt(xml["@damageCapMax"]);
		// A present attribute, even "0", is used as the limit. Only a missing attribute gives -1,
		// meaning no limit.
		_damageLimit = xml["@damageLimit"] != null ? AScomp.toInt(xml["@damageLimit"]) : -1;
		// Unlike the other fields, this uses "as string", so a value that is not a string becomes
		// null instead of being converted.
		_swf = xml["@swf"] as string;
		// Any non-zero value marks the ability as enemy-only.
		_bEnemyOnly = AScomp.toInt(xml["@enemyOnly"]) != 0;
	}

	/// <summary>
	/// Splits on commas, trims each piece and drops blank pieces, so " 3, ,5," becomes [3, 5].
	/// Null, empty or non-string input gives an empty list, never null.
	/// </summary>
	protected static ArrayList _toIntList(object value)
	{
		ArrayList list = new ArrayList();
		string s = value as string;
		if (string.IsNullOrEmpty(s)) return list;
		foreach (string part in s.Split(',')) {
			if (part.Trim().Length > 0) list.Add(AScomp.toInt(part.Trim()));
		}
		return list;
	}
}
