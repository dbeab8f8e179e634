using UnityEngine;

/// <summary>
/// EffectRemote에서 쏘는 쪽과 맞는 쪽이 플레이어 일때만 구현 한다.
/// </summary>
public class EffectMultiRemote : EffectRemote
{
	public EffectMultiRemote(BattleMonster fromMons, BattleMonster targetMons, AsPoint hitPosOfs, bool bReflect = false)
		: base(fromMons, targetMons, hitPosOfs, bReflect)
	{
	}

	/// <summary>
	/// Only a MultiBattleMonster on its anger turn with division 1 fires the anger projectile;
	/// everything else uses the base choice.
	/// </summary>
	protected override void _createBulletAlgo()
	{
		// 어시가 지자기 바라보고 스킬 쏠때 화력상승 전용 판정 추가
		if (_mons is MultiBattleMonster && (_mons as MultiBattleMonster).m_bAngerTurn && _mons.m_division == 1)
			_bulletAlgo = new BulletAlgoAnger(_nowStartPos, _nowEndPos);
		else
			base._createBulletAlgo();
	}
}
