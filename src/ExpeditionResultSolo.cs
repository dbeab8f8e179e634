using System;
using pumpkin.display;

/// <summary>
/// スカウトしたモンスターが 1 体のときの結果: そのモンスターのステータス窓 (いまの値と予想の値)
/// Written from ExpeditionProcess: cbOpened is called once the window is open (the process may
/// start an event script there), and scriptEnd lets a tap close it.
/// </summary>
public class ExpeditionResultSolo : ExpeditionResultBase
{
	private ScoutStatus _status;
	private Action _cbOpened;

	public ExpeditionResultSolo(DisplayObjectContainer parent, ExpeditionScoutData scout, Action cbOpened)
	{
		_cbOpened = cbOpened;
		_status = new ScoutStatus(scout.m_monster, scout.m_futureStatus, false);
		_status.open(parent, Config.SCREEN_CENTER_POS.x, Config.SCREEN_CENTER_POS.y);
	}

	public void scriptEnd()
	{
		_bClosable = true;
	}

	public override void control()
	{
		if (_status == null) return;
		_status.control();
		if (_cbOpened != null && _status.isOpen()) {
			Action cb = _cbOpened;
			_cbOpened = null;
			cb();
		}
		if (_status.isEnd()) _bEnd = true;
	}

	protected override void _close()
	{
		_status.close();
	}

	public override void release()
	{
		if (_status != null) {
			_status.release();
			_status = null;
		}
		base.release();
	}
}
