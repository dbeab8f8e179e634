/*
 * Drives a scrolling caption in which a masked text sprite fades in and then scrolls left at a
 * constant per-frame speed. After each scroll the text jumps back to its original x, scrolls
 * again, waits, and then repeats the cycle. Phases change only through _step, which runs the new
 * phase's entry method once and ignores a request for the current phase. control() runs one
 * per-frame method per call. initialize() must come before start() or control(), because every
 * method reads _setting. Durations come from an ITelopSetting, counted in control() calls.
 */
using pumpkin;
using UnityEngine;


public class Telop
{
	private enum _PHASE
	{
		NONE,
		START,
		ALPHA_IN,
		WAIT_AFTER_IN,
		WAIT,
		TELOP_START,
		TELOP_TURN,
		TELOP_TURNING
	}

	public interface ITelopSetting
	{
		int m_timeTelopMove
		{
			get;
		}

		int m_timeAlphaIn
		{
			get;
		}

		int m_timeWaitAfterAlphaIn
		{
			get;
		}

		int m_timeWaitAfterTurn
		{
			get;
		}

		int m_timeWaitNextTelop
		{
			get;
		}

		string m_text
		{
			get;
			set;
		}

		string m_textDtPath
		{
			get;
		}

		pumpkin.display.DisplayObjectContainer m_maskMc
		{
			get;
		}

		pumpkin.display.DisplayObjectContainer m_textMc
		{
			get;
		}
	}

	/// <summary>
	/// Looks up the children named "baybayTextMc" and "maskMonster". Either one is null if it is
	/// missing or is not a container, and initialize() then fails when it reads that setting.
	/// </summary>
	private class TelopSettingDefault : Telop.ITelopSetting
	{
		private const int _TIME_TELOP_MOVE = 300;

		private const int _TIME_ALPHA_IN = 25;

		private const int _TIME_WAIT_AFTER_ALPHA_IN = 0;

		private const int _TIME_WAIT_NEXT_MOVE = 150;

		private const int _TIME_WAIT_AFTER_TURN = 0;

		public pumpkin.display.DisplayObjectContainer m_maskMc
		{
			get;
			private set;
		}

		public pumpkin.display.DisplayObjectContainer m_textMc
		{
			get;
			private set;
		}

		public int m_timeTelopMove
		{
			get
			{
				return 300;
			}
		}

		public int m_timeAlphaIn
		{
			get
			{
				return 25;
			}
		}

		public int m_timeWaitAfterAlphaIn
		{
			get
			{
				return 0;
			}
		}

		public int m_timeWaitAfterTurn
		{
			get
			{
				return 0;
			}
		}

		public int m_timeWaitNextTelop
		{
			get
			{
				return 150;
			}
		}

		public string m_text
		{
			get;
			set;
		}

		public string m_textDtPath
		{
			get
			{
				return "textDt";
			}
		}

		public TelopSettingDefault(pumpkin.display.DisplayObjectContainer container, string text = null)
		{
			this.m_text = (text ?? string.Empty);
			this.m_textMc = (container.getChildByName("baybayTextMc") as pumpkin.display.DisplayObjectContainer);
			this.m_maskMc = (container.getChildByName("maskMonster") as pumpkin.display.DisplayObjectContainer);
		}
	}

	private Telop._PHASE _phase;

	private bool _bInitialized;

	private int _frameCount;

	/// <summary>
	/// The mask's horizontal centre, where the text is placed when start() runs.
	/// </summary>
	private float _telopStartPosition;

	/// <summary>
	/// The text's x at initialize(), where it jumps back to at each turn.
	/// </summary>
	private float _telopTurnStartPosition;

	private float _telopSpeed;

	private float _alphaDefault;

	private Telop.ITelopSetting _setting;

	public static Telop.ITelopSetting createDefaultSetting(pumpkin.display.DisplayObjectContainer container, string text = null)
	{
		return new Telop.TelopSettingDefault(container, text);
	}

	public void initialize(Telop.ITelopSetting setting)
	{
		this._setting = setting;
		// Keeps the asset's own alpha, because the fade-in ends by restoring it.
		this._alphaDefault = this._setting.m_textMc.alpha;
		this._setting.m_textMc.setMask(this._setting.m_maskMc);
		this._updateText(this._setting.m_text);
		this._setting.m_textMc.visible = true;
		this._setting.m_textMc.alpha = 0f;
		this._telopTurnStartPosition = this._setting.m_textMc.x;
		this._telopStartPosition = this._setting.m_maskMc.x + this._setting.m_maskMc.width / 2f;
		// The speed is the gap between the interpolated positions at frames 1 and 2 of a move from
		// the original x to the mask centre. For a linear blend from 0 to 600 over 300 frames,
		// that gap is 2. Taking the absolute value keeps the subtractions moving the text left.
		float firstPosition = Interpolate.GetF(0, this._setting.m_timeTelopMove, this._telopTurnStartPosition, this._telopStartPosition, 0f, 1);
		float secondPosition = Interpolate.GetF(0, this._setting.m_timeTelopMove, this._telopTurnStartPosition, this._telopStartPosition, 0f, 2);
		this._telopSpeed = Mathf.Abs(firstPosition - secondPosition);
	}

	public void visible(bool bVisible)
	{
		this._setting.m_textMc.visible = bVisible;
	}

	public void start()
	{
		this._step(Telop._PHASE.START);
	}

	/// <summary>
	/// Only stores the text; it appears the next time _updateText runs, which happens at start, on
	/// every scrolling frame and at each turn.
	/// </summary>
	public void changeText(string text)
	{
		this._setting.m_text = text;
	}

	private void _updateText(string text)
	{
		TextControl.setText(this._setting.m_textMc.getChildByName(this._setting.m_textDtPath), text, false, true, null, false);
	}

	public void control()
	{
		switch (this._phase)
		{
		case Telop._PHASE.NONE:
		default:
			break;
		case Telop._PHASE.START:
			this._controlStart();
			break;
		case Telop._PHASE.ALPHA_IN:
			this._controlAlphaIn();
			break;
		case Telop._PHASE.WAIT_AFTER_IN:
			this._controlWaitAfterIn();
			break;
		case Telop._PHASE.WAIT:
			this._controlWait();
			break;
		case Telop._PHASE.TELOP_START:
			this._controlTelopStart();
			break;
		case Telop._PHASE.TELOP_TURN:
			this._controlTelopTurn();
			break;
		case Telop._PHASE.TELOP_TURNING:
			this._controlTelopTurning();
			break;
		}
	}

	private void _step(Telop._PHASE phase)
	{
		// Ignoring the current phase prevents entry methods from resetting counters again.
		if (this._phase == phase)
		{
			return;
		}
		this._phase = phase;
		switch (this._phase)
		{
		case Telop._PHASE.NONE:
		default:
			break;
		case Telop._PHASE.START:
			this._stepStart();
			break;
		case Telop._PHASE.ALPHA_IN:
			this._stepAlphaIn();
			break;
		case Telop._PHASE.WAIT_AFTER_IN:
			this._stepWaitAfterIn();
			break;
		case Telop._PHASE.WAIT:
			this._stepWait();
			break;
		case Telop._PHASE.TELOP_START:
			this._stepTelopStart();
			break;
		case Telop._PHASE.TELOP_TURN:
			this._stepTelopTurn();
			break;
		case Telop._PHASE.TELOP_TURNING:
			this._stepTelopTurning();
			break;
		}
	}

	private void _stepStart()
	{
		this._setting.m_textMc.visible = true;
		this._setting.m_textMc.x = this._telopStartPosition;
		this._setting.m_textMc.alpha = 0f;
		this._updateText(this._setting.m_text);
	}

	private void _controlStart()
	{
		this._step(Telop._PHASE.ALPHA_IN);
	}

	private void _stepAlphaIn()
	{
		this._frameCount = 0;
	}

	private void _controlAlphaIn()
	{
		if (this._frameCount >= this._setting.m_timeAlphaIn)
		{
			this._setting.m_textMc.alpha = this._alphaDefault;
			this._step(Telop._PHASE.WAIT_AFTER_IN);
		}
		else
		{
			// Alpha ramps as frameCount/10, capped at 1. With the default 25-frame fade it reaches
			// 1 at frame 10 and holds there until frame 25 sets the stored default.
			this._setting.m_textMc.alpha = Mathf.Min(1f, (float)this._frameCount / 10f);
		}
		this._frameCount++;
	}

	private void _stepWaitAfterIn()
	{
		this._frameCount = 0;
	}

	private void _controlWaitAfterIn()
	{
		// With a wait of 0, this phase moves on during its first call.
		if (this._frameCount >= this._setting.m_timeWaitAfterAlphaIn)
		{
			this._step(Telop._PHASE.TELOP_START);
		}
		this._frameCount++;
	}

	private void _stepTelopStart()
	{
		this._frameCount = 0;
	}

	private void _controlTelopStart()
	{
		this._setting.m_textMc.x -= this._telopSpeed;
		this._updateText(this._setting.m_text);
		// The move happens before the check, so the phase moves m_timeTelopMove+1 times; with 300,
		// frames 0 through 300 each move.
		if (this._frameCount >= this._setting.m_timeTelopMove)
		{
			this._step(Telop._PHASE.TELOP_TURN);
		}
		this._frameCount++;
	}

	private void _stepTelopTurn()
	{
		this._frameCount = 0;
		this._setting.m_textMc.x = this._telopTurnStartPosition;
		this._updateText(this._setting.m_text);
	}

	private void _controlTelopTurn()
	{
		if (this._frameCount >= this._setting.m_timeWaitAfterTurn)
		{
			this._step(Telop._PHASE.TELOP_TURNING);
		}
		this._frameCount++;
	}

	private void _stepTelopTurning()
	{
		this._frameCount = 0;
	}

	private void _controlTelopTurning()
	{
		this._setting.m_textMc.x -= this._telopSpeed;
		this._updateText(this._setting.m_text);
		if (this._frameCount >= this._setting.m_timeTelopMove)
		{
			this._step(Telop._PHASE.WAIT);
		}
		this._frameCount++;
	}

	private void _stepWait()
	{
		this._frameCount = 0;
	}

	private void _controlWait()
	{
		// TELOP_START's entry only zeroes the counter, so after the wait the text keeps scrolling
		// from where the turn scroll stopped instead of returning to the mask centre.
		if (this._frameCount >= this._setting.m_timeWaitNextTelop)
		{
			this._step(Telop._PHASE.TELOP_START);
		}
		this._frameCount++;
	}
}
