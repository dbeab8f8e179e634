using UnityEngine;

/// <summary>
/// Trait combo.
/// </summary>
public class TraitCombo : TraitBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TraitCombo"/> class.
    /// </summary>
    /// <param name="skillId">Skill identifier.</param>
    /// <param name="mons">Mons.</param>
    public TraitCombo( int skillId, BattleMonster mons ) : base( skillId, mons )
    {
        _classType = TRAIT_TYPE_COMBO;
    }

	/// <summary>
	/// Release this instance.
	/// </summary>
	public override void release()
	{
		base.release();
	}

	/// <summary>
	/// 連続回数
	/// </summary>
	public int m_numCombo
	{
		// The combo count reuses the param's m_damage field.
		get{ return _param.m_damage; }
	}
}
