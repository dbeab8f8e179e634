using System.Collections;

/// <summary>
/// Stands in for the missing passive skill entry (PassiveSkillHelper). A node names the one
/// PassiveSkillHelper.CALCTYPE it changes (@type) and the change in percent (@value); the skill
/// reaches every party member that PassiveSkillHelper hands it.
/// </summary>
public class PassiveSkillParam
{
	private int _id;
	private string _name;
	private string _explanation;
	private int _type;
	private int _value;

	public int m_id { get { return _id; } }
	public string m_name { get { return _name; } }
	public string m_explanation { get { return _explanation; } }

	public PassiveSkillParam(XMLNode xml)
	{
		_id = AScomp.toInt(xml["@id"]);
		_name = AScomp.toString(xml["@name"]);
		_explanation = AScomp.toString(xml["@explanation"]);
		_type = AScomp.toInt(xml["@type"]);
		_value = AScomp.toInt(xml["@value"]);
	}

	public bool isEffectTarget(ProfileMonster profMons)
	{
		return profMons != null;
	}

	/// <summary>
	/// The value changed by the percentage when the skill is of this type, else the value as is.
	/// Example: 100 with a +20 skill gives 120.
	/// </summary>
	private int _apply(PassiveSkillHelper.CALCTYPE type, int value)
	{
		if ((int)type != _type)
		{
			return value;
		}
		return value + value * _value / 100;
	}

	public int calcStatus(PassiveSkillHelper.CALCTYPE type, int value, ProfileMonster profMons)
	{
		return isEffectTarget(profMons) ? _apply(type, value) : value;
	}

	public int calcDamageOffense(PassiveSkillHelper.CALCTYPE type, int damage, BattleMonster attackMons, BattleMonster damageMons)
	{
		return _apply(type, damage);
	}

	public int calcDamageDefence(PassiveSkillHelper.CALCTYPE type, int damage, BattleMonster attackMons, BattleMonster damageMons)
	{
		return _apply(type, damage);
	}

	public int calcSpecial(PassiveSkillHelper.CALCTYPE type, int value, BattleMonster battleMons, ArrayList aPartyMons)
	{
		return _apply(type, value);
	}
}
