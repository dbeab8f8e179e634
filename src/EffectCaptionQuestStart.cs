using pumpkin.display;

/// <summary>
/// The "quest start" caption: it comes in, stays for _STAY_FRAME frames and goes out; the
/// callback is called once when it has gone (the team skill icon then leaves too).
/// </summary>
public class EffectCaptionQuestStart : EffectInStayOut
{
	protected static readonly int _STAY_FRAME = ASutil.Calc15FrameRateTo(30);

	protected ZnCallback.DefaultCallback _cbEnd;

	public EffectCaptionQuestStart(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbEnd)
		: base(ResourceManager.getInstance().createResource("QuestStartMc", "Caption/CaptionParade.swf"), parent, Config.SCREEN_CENTER_POS)
	{
		_cbEnd = cbEnd;
		m_autoOutFrame = _STAY_FRAME;
		playIn();
	}

	public override bool m_bRequestRelease {
		get {
			bool bEnd = base.m_bRequestRelease;
			if (bEnd && _cbEnd != null) {
				ZnCallback.DefaultCallback cb = _cbEnd;
				_cbEnd = null;
				cb();
			}
			return bEnd;
		}
	}

	public override void release()
	{
		_cbEnd = null;
		base.release();
	}
}
