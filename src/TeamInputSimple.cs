using pumpkin.display;

/// <summary>
/// Stands in for the missing one-line team text entry (TeamJoinConfirmWindow's password): it opens
/// the system keyboard and calls back once the entry is done (m_setText) or cancelled (m_bCancel).
/// The owner runs control() each frame and releases it in the callback.
/// </summary>
public class TeamInputSimple
{
	protected int _inputType;
	protected bool _bEnd;
	protected bool _bCancel;
	protected string _setText;
	protected ZnCallback.DefaultCallback _cbEnd;

	public bool m_bEnd { get { return _bEnd; } }
	public bool m_bCancel { get { return _bCancel; } }
	public string m_setText { get { return _setText; } }
	public int m_inputType { get { return _inputType; } }

	/// <param name="inputType">What is entered (3: the join password).</param>
	/// <param name="bOutsideMail">True when the entry does not come from a mail.</param>
	public TeamInputSimple(DisplayObjectContainer parent, int inputType, string startText, ZnCallback.DefaultCallback cbEnd, bool bOutsideMail)
	{
		_inputType = inputType;
		_cbEnd = cbEnd;
		_setText = startText;
		SystemKeyboard.getInstance().Open(startText);
	}

	public virtual void release()
	{
		_cbEnd = null;
		SystemKeyboard.getInstance().Close();
	}

	public virtual void control()
	{
		if (_bEnd)
		{
			return;
		}
		if (SystemKeyboard.getInstance().isCancel())
		{
			_bCancel = true;
			_end();
		}
		else if (SystemKeyboard.getInstance().isDone())
		{
			_setText = SystemKeyboard.getInstance().getText();
			_end();
		}
	}

	protected virtual void _end()
	{
		_bEnd = true;
		if (_cbEnd != null)
		{
			_cbEnd();
		}
	}
}
