/// <summary>
/// ネガエリ：眠っている間、一定間隔の抽選に当たると寝返りを打って目を覚ます特性。
/// </summary>
public class TraitNegaeri : TraitBase
{
	protected static readonly int _CHECK_FRAME = ASutil.Calc15FrameRateTo(15);	// 抽選の間隔
	protected int _frame;

	public TraitNegaeri(int skillId, BattleMonster mons) : base(skillId, mons)
	{
		_classType = TRAIT_TYPE_NEGAERI;
	}

	public void controlNegaeri()
	{
		// Frames pile up over calls; once they reach _CHECK_FRAME the counter resets and exactly
		// one roll is made, so rolls come at fixed intervals.
		_frame += ASutil.GetProgressFrame();
		if (_frame < _CHECK_FRAME) {
			return;
		}
		_frame = 0;
		if (_checkExecute()) {
			notifyStartTiming();
			_mons.removeCondition(ConditionId.SLEEP);
		}
	}
}
