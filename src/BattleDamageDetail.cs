/*
 * Holds one damage record as public fields and converts it to and from a Hashtable with one string
 * key per field. createNetData writes the keys and setData reads the same keys back, so the output
 * of one can be fed to the other. Integers are read back with AScomp.toInt and the critical flag
 * with Convert.ToBoolean.
 */
using System;
using System.Collections;

public class BattleDamageDetail
{
	/// <summary>
	/// Only the source monster, damage, damage type and value come from arguments. Skill, condition
	/// and trait ids start at -1, and tension, base damage and the critical flag start at zero or
	/// false.
	/// </summary>
	public BattleDamageDetail(int fromMonsId = -1, int damage = 0, int type = 0, int value = -1)
	{
		this.m_fromMonsId = fromMonsId;
		this.m_damage = damage;
		this.m_skillId = -1;
		this.m_conditionId = -1;
		this.m_traitId = -1;
		this.m_bCritical = false;
		this.m_tension = 0;
		this.m_baseDmage = 0;
		this.m_damageType = type;
		this.m_value = value;
	}

	public object createNetData()
	{
		return new Hashtable
		{
			{
				"fromMonsId",
				this.m_fromMonsId
			},
			{
				"damage",
				this.m_damage
			},
			{
				"skillId",
				this.m_skillId
			},
			{
				"conditionId",
				this.m_conditionId
			},
			{
				"traitId",
				this.m_traitId
			},
			{
				"bCritical",
				this.m_bCritical
			},
			{
				"tension",
				this.m_tension
			},
			{
				"baseDamage",
				this.m_baseDmage
			},
			{
				"damageType",
				this.m_damageType
			},
			{
				"value",
				this.m_value
			}
		};
	}

	/// <summary>
	/// The keys match those written by createNetData, so m_baseDmage is filled from the
	/// "baseDamage" entry.
	/// </summary>
	public void setData(Hashtable data)
	{
		this.m_fromMonsId = AScomp.toInt(data["fromMonsId"]);
		this.m_damage = AScomp.toInt(data["damage"]);
		this.m_skillId = AScomp.toInt(data["skillId"]);
		this.m_conditionId = AScomp.toInt(data["conditionId"]);
		this.m_traitId = AScomp.toInt(data["traitId"]);
		this.m_bCritical = Convert.ToBoolean(data["bCritical"]);
		this.m_tension = AScomp.toInt(data["tension"]);
		this.m_baseDmage = AScomp.toInt(data["baseDamage"]);
		this.m_damageType = AScomp.toInt(data["damageType"]);
		this.m_value = AScomp.toInt(data["value"]);
	}

	public int m_fromMonsId;

	public int m_damage;

	public int m_skillId;

	public int m_conditionId;

	public int m_traitId;

	public bool m_bCritical;

	public int m_tension;

	public int m_baseDmage;

	public int m_damageType;

	public int m_value;
}
