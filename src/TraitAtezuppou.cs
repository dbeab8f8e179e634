/*
 * Picks a random rival target for the trait's skill: rivals are shuffled, and the first one the
 * skill can bind to is chosen.
 */
using UnityEngine;
using System.Collections;


/// <summary>
///  あてずっぽう特性
/// </summary>
public class TraitAtezuppou : TraitUseSkill
{
	public TraitAtezuppou(int skillId, BattleMonster mons, AbilityFactory factory)
		: base(skillId, mons)
	{
		_skill = factory.createSkill(129, _mons);
	}

	public override int getTargetId()
	{
		int targetId = -1;

		// ランダム
		ArrayList aMons = _mons.m_manager.getCreatures(_mons.m_rivalDivision).Clone() as ArrayList;
		aMons = ZnUtils.shuffleArray(aMons) as ArrayList;
		foreach(BattleMonster mons in aMons)
		{
			// ターゲット取得
			ArrayList aBoundMons = _skill.searchBoundMonster(mons);

			// ターゲットが取得できたら調査しない
			if (0 < aBoundMons.Count)
			{
				targetId = mons.m_uniqId;
				break;
			}
		}

		// Stays -1 when no rival can be bound.
		return targetId;
	}
}
