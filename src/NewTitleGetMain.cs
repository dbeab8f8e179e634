using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// Stands in for the missing "new title" notice (PlayerProfileManager): each newly got title is
/// shown by name in a window with a close button, one after another; m_end is set once the last
/// one is closed. The owner runs control() each frame.
/// </summary>
public class NewTitleGetMain
{
	private DisplayObjectContainer _parent;
	private List<NewTitle> _aNewTitle;
	private int _index;
	private WindowYesNoWindow _window;
	private bool _bEnd;

	public bool m_end { get { return _bEnd; } }
	public List<NewTitle> m_aNewTitle { get { return _aNewTitle; } }

	public NewTitleGetMain(DisplayObjectContainer parent, List<NewTitle> aNewTitle)
	{
		_parent = parent;
		_aNewTitle = aNewTitle;
		_index = 0;
		_openNext();
	}

	public void release()
	{
		if (_window != null)
		{
			_window.release();
		}
		_window = null;
		_parent = null;
	}

	public void control()
	{
		if (_window == null)
		{
			return;
		}
		_window.control();
		if (_window.m_bClosed)
		{
			_window.release();
			_window = null;
			_openNext();
		}
	}

	private void _openNext()
	{
		if (_index >= _aNewTitle.Count)
		{
			_bEnd = true;
			return;
		}
		TitleInfo info = PlayerProfileManager.getInstance().getTitleInfoById(_aNewTitle[_index].m_id);
		_index++;
		string text = (info != null) ? info.m_title : string.Empty;
		_window = new WindowYesNoWindow(new WindowYesNoWindowConfig()
			.addParent(_parent)
			.addTexts(new string[] { text })
			.addCloseButton(10));
	}
}
