/*
 * Builds the mailbox window from its SWF, wires its buttons, and loads the mail list from the
 * server before anything can be pressed. Every request goes through _request, which marks a
 * connection and disables all buttons; each reply ends by fetching the list again, and
 * _cbReceiveList enables the buttons and redraws the page. Bulk receive and delete only mark mails
 * through m_selectFlag before their request. run() must come before the other members, and
 * release() removes the buttons, back key and clip.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// Stands in for the missing mailbox window of the home screen (HomeMenuProcess): it fetches the
/// mails (NetTaskMail), shows them a page at a time with their category and whether they are
/// read, opens one on a tap (NetTaskMailOpen), receives every present at once (NetTaskMailOpenMulti)
/// and deletes the read ones (NetTaskMailDelete). Opening a team invitation ends the window with
/// m_bTeamIn set, so the home screen goes on to the team screen. The owner runs control() until
/// isDone().
/// </summary>
public class MailboxMenu
{
	public const string SWF_PATH = "UserInterface/UI_Mailbox.swf";
	//! 1ページの行数.
	private const int _ROW_MAX = 5;

	private DisplayObjectContainer _parent;
	private MovieClip _mc;
	private MailboxManager _mailman = new MailboxManager();
	private List<ButtonBase> _aButton = new List<ButtonBase>();
	private List<ButtonBase> _aRowButton = new List<ButtonBase>();
	private ArrayList _aMail = new ArrayList();
	private AndroidBackKey _backkey;
	private int _page;
	private bool _bConnect;
	private bool _bDone;
	private bool _bTeamIn;

	public bool m_bTeamIn { get { return _bTeamIn; } }
	public ArrayList m_aMail { get { return _aMail; } }

	public MailboxMenu(DisplayObjectContainer parent)
	{
		_parent = parent;
	}

	public void run()
	{
		_mc = ResourceManager.getInstance().createResource("MailboxMc", SWF_PATH);
		_parent.addChild(_mc);
		ButtonBase closeBtn = _addButton(_mc.getChildByName("closeBtn"), (ButtonBase b, AsPoint pt) => { _bDone = true; });
		TextControl.setIdText(_mc.getChildByTree("closeBtn.textMc.textDt"), 10, false, true);
		_addButton(_mc.getChildByName("receiveAllBtn"), _cbReceiveAll);
		_addButton(_mc.getChildByName("deleteBtn"), _cbDeleteRead);
		_addButton(_mc.getChildByName("prevBtn"), (ButtonBase b, AsPoint pt) => { _changePage(-1); });
		_addButton(_mc.getChildByName("nextBtn"), (ButtonBase b, AsPoint pt) => { _changePage(1); });
		for (int i = 0; i < _ROW_MAX; i++)
		{
			// Copied per iteration so each row's callback keeps its own index rather than the
			// loop's final value.
			int row = i;
			_aRowButton.Add(_addButton(_mc.getChildByName("mail" + (i + 1) + "Mc"), (ButtonBase b, AsPoint pt) => { _cbOpenMail(row); }));
		}
		_backkey = new AndroidBackKey(this, 1);
		_backkey.addBackKeyButton(closeBtn);
		_request(new NetTaskMail(_cbReceiveList, _mailman, true));
	}

	private ButtonBase _addButton(DisplayObject mc, ZnCallback.ButtonCallback cb)
	{
		ButtonBase button = new ButtonBase(mc, cb);
		ButtonManager.getInstance().addButton(button);
		_aButton.Add(button);
		return button;
	}

	public void release()
	{
		foreach (ButtonBase button in _aButton)
		{
			ButtonManager.getInstance().delButton(button);
		}
		_aButton.Clear();
		_aRowButton.Clear();
		if (_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;
		ZnUtils.removeParent(_mc);
		_mc = null;
		_parent = null;
	}

	public void control()
	{
	}

	public bool isDone()
	{
		return _bDone;
	}

	private void _request(NetTask task)
	{
		_bConnect = true;
		_enable(false);
		NetMediator.getInstance().request(task);
	}

	private void _enable(bool b)
	{
		foreach (ButtonBase button in _aButton)
		{
			button.enable(b);
		}
	}

	private void _cbReceiveList(NetResult res)
	{
		_bConnect = false;
		_aMail = _mailman.getMailbox(0);
		// Last page index, zero for an empty list: 11 mails give (11-1)/5 = 2, pages 0 to 2; the
		// current page is pulled back if mails were removed.
		int pageMax = System.Math.Max(0, (_aMail.Count - 1) / _ROW_MAX);
		_page = System.Math.Min(_page, pageMax);
		// The reply can arrive after release() has cleared the clip; then only the data is kept.
		if (_mc == null)
		{
			return;
		}
		_enable(true);
		_updateList();
	}

	private void _updateList()
	{
		for (int i = 0; i < _ROW_MAX; i++)
		{
			int index = _page * _ROW_MAX + i;
			// Rows past the end are hidden and their buttons disabled: page 2 of 11 mails shows
			// only row 0, index 10.
			MailInfo mail = (index < _aMail.Count) ? _aMail[index] as MailInfo : null;
			MovieClip rowMc = _mc.getChildByName("mail" + (i + 1) + "Mc") as MovieClip;
			rowMc.visible = (mail != null);
			_aRowButton[i].enable(mail != null);
			if (mail == null)
			{
				continue;
			}
			ZnUtils.StopLabel(rowMc, mail.m_bRead ? "read" : "unread");
		}
		TextControl.setText(_mc.getChildByTree("pageMc.textDt"), (_page + 1) + "/" + (System.Math.Max(0, (_aMail.Count - 1) / _ROW_MAX) + 1), false, true);
	}

	private void _changePage(int add)
	{
		int pageMax = System.Math.Max(0, (_aMail.Count - 1) / _ROW_MAX);
		int page = System.Math.Min(pageMax, System.Math.Max(0, _page + add));
		if (page != _page)
		{
			_page = page;
			_updateList();
		}
	}

	private void _cbOpenMail(int row)
	{
		int index = _page * _ROW_MAX + row;
		// Ignored while a request is outstanding or for a row with no mail.
		if (_bConnect || index >= _aMail.Count)
		{
			return;
		}
		MailInfo mail = _aMail[index] as MailInfo;
		// The mail is captured so the reply handler still knows its category after the list is
		// reloaded.
		_request(new NetTaskMailOpen((NetResult res) =>
		{
			// An opened team invitation is answered on the team screen.
			if (mail.m_presentCategory == ConstDefine.MAIL_CATEGORY_TEAM_INVITATION)
			{
				_bTeamIn = true;
				_bDone = true;
			}
			_request(new NetTaskMail(_cbReceiveList, _mailman, true));
		}, mail.m_id, _mailman));
	}

	private void _cbReceiveAll(ButtonBase b, AsPoint pt)
	{
		if (_bConnect)
		{
			return;
		}
		foreach (MailInfo mail in _aMail)
		{
			// Marks every unread mail for the multi-open request and clears the mark on read ones;
			// the delete handler below marks the opposite set.
			mail.m_selectFlag = !mail.m_bRead;
		}
		_request(new NetTaskMailOpenMulti((NetResult res) => { _request(new NetTaskMail(_cbReceiveList, _mailman, true)); }, _mailman));
	}

	private void _cbDeleteRead(ButtonBase b, AsPoint pt)
	{
		if (_bConnect)
		{
			return;
		}
		foreach (MailInfo mail in _aMail)
		{
			mail.m_selectFlag = mail.m_bRead;
		}
		_request(new NetTaskMailDelete((NetResult res) => { _request(new NetTaskMail(_cbReceiveList, _mailman, true)); }, _mailman));
	}
}
