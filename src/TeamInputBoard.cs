using pumpkin.display;

/// <summary>
/// Stands in for the missing team board message entry (TeamMemberBoard): the system keyboard for
/// one board message. An empty message is refused with m_errorMsgId set; -1 means no error.
/// </summary>
public class TeamInputBoard : TeamInputSimple
{
	//! 入力なしのエラーメッセージ.
	public const int ERROR_MSG_EMPTY = 2720;

	private int _errorMsgId = -1;
	private bool _bControlledGrandmenu;

	public int m_errorMsgId { get { return _errorMsgId; } }

	public TeamInputBoard(DisplayObjectContainer parent, string startText, bool bControlledGrandmenu)
		: base(parent, 0, startText, null, true)
	{
		_bControlledGrandmenu = bControlledGrandmenu;
	}

	protected override void _end()
	{
		if (!_bCancel && (_setText == null || _setText.Trim().Length == 0))
		{
			_errorMsgId = ERROR_MSG_EMPTY;
		}
		base._end();
	}
}
