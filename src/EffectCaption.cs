using pumpkin.display;

/// <summary>
/// A caption clip played by its "in", "stay", "out" labels: play() starts it, it holds on "stay"
/// (loopCount frames, or until playOut when loopCount is -1) and asks for release at "end".
/// With setLoopFlag(true) the caller ends the stay itself (isLoopEnable tells when it may).
/// </summary>
public class EffectCaption : EffectOneMc
{
	protected int _loopCount;
	protected int _stayFrame;
	protected bool _bLoop;

	public EffectCaption(MovieClip mc, DisplayObjectContainer parent, AsPoint pos, int loopCount = -1)
	{
		construct(mc, parent, pos, false);
		_loopCount = loopCount;
		play();
	}

	public virtual void play()
	{
		_stayFrame = 0;
		if (_mcEffect != null) ZnUtils.playLabel(_mcEffect, "in");
	}

	public virtual void playOut()
	{
		_bLoop = false;
		if (_mcEffect != null) ZnUtils.playLabel(_mcEffect, "out");
	}

	public void stop()
	{
		if (_mcEffect != null) ZnUtils.pauseMc(_mcEffect, true);
	}

	public void visible(bool bVisible)
	{
		if (_mcEffect != null) _mcEffect.visible = bVisible;
	}

	public void setLoopFlag(bool bLoop) { _bLoop = bLoop; }

	// ループ中(終わらせてよい)か
	public bool isLoopEnable()
	{
		return _bLoop && _mcEffect != null && _mcEffect.currentLabel == "stay";
	}

	public override void control()
	{
		if (_pauseCount > 0 || _mcEffect == null) return;
		if (_mcEffect.currentLabel != "stay" || _bLoop || _loopCount < 0) return;
		_stayFrame += ASutil.GetProgressFrame();
		if (_stayFrame >= _loopCount) {
			playOut();
		}
	}
}
