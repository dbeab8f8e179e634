using pumpkin.display;

/// <summary>
/// The "quest failed" caption; the reason (the party wiped out, or the carriage broken) selects
/// the caption's text label.
/// </summary>
public class BattleFailedCaption : EffectCaption
{
	public enum FAIL_STATE : int {
		ANNIHILATION = 0,		// 全滅
		CARRIAGE_DAMEGED = 1,	// 馬車破壊
	}

	// 失敗理由の文言
	public static string m_xmlPath { get { return "parameter/QuestFailedTipsInfo.xml"; } }

	protected FAIL_STATE _failState;

	public BattleFailedCaption(MovieClip mc, DisplayObjectContainer parent, AsPoint pos, int loopCount, FAIL_STATE failState)
		: base(mc, parent, pos, loopCount)
	{
		_failState = failState;
		if (_mcEffect != null && _mcEffect.getChildByNameNullable("reasonMc") != null) {
			ZnUtils.StopLabel(_mcEffect.getChildByName("reasonMc"), failState == FAIL_STATE.ANNIHILATION ? "annihilation" : "carriage");
		}
	}

	public FAIL_STATE m_failState { get { return _failState; } }
}
