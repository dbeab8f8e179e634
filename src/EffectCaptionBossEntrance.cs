/*
 * Runs the caption through in, stay and out with its own label state. playIn starts "in". control
 * waits for the clip to reach "stay", counts frames up to _STAY_FRAME, plays "out", then waits for
 * an "end" or "_end" label. _label stays null until playIn, so control does nothing before it.
 */
using pumpkin.display;

/// <summary>
/// The caption of a boss's entrance: the boss's name on a plate that comes in, stays a while and
/// goes out. Subclasses hear of each stage (_changeStay, _changeOut, _end).
/// </summary>
public class EffectCaptionBossEntrance : EffectOneMc
{
	/// <summary>
	/// 30 converted by ASutil.Calc15FrameRateTo to the running frame rate.
	/// </summary>
	protected static readonly int _STAY_FRAME = ASutil.Calc15FrameRateTo(30);

	protected virtual string PATH { get { return "Caption/CaptionParade.swf"; } }

	protected BattleMonster _boss;
	protected string _label;
	protected int _stayFrame;
	protected bool _bEnd;

	public EffectCaptionBossEntrance(DisplayObjectContainer parent, BattleMonster boss)
	{
		_boss = boss;
		construct(ResourceManager.getInstance().createResource("BossEntranceMc", PATH), parent, Config.SCREEN_CENTER_POS);
		if (_mcEffect != null) {
			DisplayObject nameMc = _mcEffect.getChildByNameNullable("nameMc");
			if (nameMc != null) TextControl.setText(nameMc, boss.m_nick);
			_mcEffect.visible = false;
		}
	}

	public override void release()
	{
		_boss = null;
		base.release();
	}

	public override bool m_bRequestRelease { get { return _bEnd; } }

	public void playIn()
	{
		// With no clip the caption ends at once, so m_bRequestRelease still turns true.
		if (_mcEffect == null) {
			_end();
			return;
		}
		_mcEffect.visible = true;
		ZnUtils.playLabel(_mcEffect, "in");
		_label = "in";
	}

	public override void control()
	{
		if (_pauseCount > 0 || _bEnd || _mcEffect == null || _label == null) return;
		string label = _mcEffect.currentLabel;
		if (_label == "in" && label == "stay") {
			_label = "stay";
			_stayFrame = 0;
			_changeStay();
		} else if (_label == "stay") {
			// The elapsed progress frames are added, so a tick can step past _STAY_FRAME; out
			// starts on the first tick at or beyond it.
			_stayFrame += ASutil.GetProgressFrame();
			if (_stayFrame >= _STAY_FRAME) {
				_label = "out";
				ZnUtils.playLabel(_mcEffect, "out");
				_changeOut();
			}
		} else if (_label == "out" && (label == "end" || label == "_end")) {
			_end();
		}
	}

	protected virtual void _changeStay() { }
	protected virtual void _changeOut() { }
	/// <summary>
	/// The release request comes only from here; an override that skips base never ends the effect.
	/// </summary>
	protected virtual void _end() { _bEnd = true; }
}
