// コンディション:眠り
public class ConditionSleep : Condition
{

	// コンストラクタ
	public ConditionSleep(ConditionManager manager, int conditionId) : base(manager, conditionId) {
		// 眠ってしまった時効果音を出す
		AsSoundManager.getInstance().playSe(164, 1.0f, 2);
	}

	// 解放
	public override void release() {
		// Only calls the base release; the sound played in the constructor needs no cleanup here.
		base.release();
	}
}
