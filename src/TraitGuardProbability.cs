/*
 * Guards against a status condition with a chance and shows the guard when it succeeds.
 */
using System.Collections;

/// <summary>
/// カバー率：特性の属性(m_attribute)の状態異常を係数(%)の確率で防ぐ特性。防いだ時に表示する。
/// </summary>
public class TraitGuardProbability : TraitBase
{
	protected bool _bGuard;		// 今回の判定に加わった

	public TraitGuardProbability(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public override float calcDecConditionGuardByResistIds(ArrayList aResistId)
	{
		// Records whether this trait took part, so that disp shows only for a check it joined. The
		// check must run before disp.
		_bGuard = aResistId != null && aResistId.Contains(m_param.m_attribute);
		return _bGuard ? m_param.m_coefficient : 0f;
	}

	// 状態異常を防いだ時の表示
	public void disp(bool bSuccess)
	{
		if (bSuccess && _bGuard) {
			notifyStartTiming();
		}
		// Cleared on every call, so a later disp does not show for an old check.
		_bGuard = false;
	}
}
