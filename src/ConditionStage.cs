// コンディション:場所
public class ConditionStage : Condition
{
	/// <summary>
	/// Upper bound for the stage value, whose range is 0 to 2.
	/// </summary>
	public const int STAGE_VALUE_MAX = 2; 

	private int _stageValue;

	// コンストラクタ
	public ConditionStage(ConditionManager manager, int conditionId) : base(manager, conditionId) {
		// Starts at 1, the middle of that range.
		_stageValue = 1;
	}

	// 解放
	public override void release() {
		base.release();
	}

	public int m_stageValue {
		get { return _stageValue; }
	}

	public void addStageValue(int val) {
		// The sum is passed to ZnUtils.limit with bounds 0 and STAGE_VALUE_MAX, so a negative val
		// can lower the value.
		_stageValue = ZnUtils.limit(_stageValue + val, 0, STAGE_VALUE_MAX);
	}
}
