using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stands in for the missing news manager (ProcessMain, NewsEnableController): it keeps the news
/// handed to it in order of arrival and shows them one after another in a NewsWindow while news
/// display is enabled. ProcessMain runs control() each frame.
/// </summary>
public sealed class NewsManager
{
	private static NewsManager _instance;
	private List<NewsInfo> _aNews = new List<NewsInfo>();
	private NewsWindow _window;
	private bool _bEnable = true;

	public static NewsManager getInstance()
	{
		if (_instance == null)
		{
			_instance = new NewsManager();
		}
		return _instance;
	}

	public void initalize()
	{
		_aNews.Clear();
		_bEnable = true;
	}

	/// <summary>
	/// Drops the queued news and the window showing now.
	/// </summary>
	public void release()
	{
		_aNews.Clear();
		_releaseWindow();
	}

	/// <summary>
	/// Queues the news of a server list; entries that cannot be shown are skipped.
	/// </summary>
	public void addNews(ArrayList aNewsObj)
	{
		if (aNewsObj == null)
		{
			return;
		}
		foreach (object obj in aNewsObj)
		{
			Hashtable newsObj = obj as Hashtable;
			if (newsObj == null)
			{
				continue;
			}
			NewsInfo info = new NewsInfo(newsObj);
			if (!info.m_bIsError)
			{
				_aNews.Add(info);
			}
		}
	}

	public bool m_bHaveNews { get { return _aNews.Count > 0 || _window != null; } }

	/// <summary>
	/// Disabling lets a window that shows now play out and holds the rest until enabled again.
	/// </summary>
	public void displayEnable(bool bEnable)
	{
		_bEnable = bEnable;
		if (!bEnable && _window != null)
		{
			_window.startOut();
		}
	}

	public void control()
	{
		if (_window != null)
		{
			_window.control();
			return;
		}
		if (!_bEnable || _aNews.Count == 0)
		{
			return;
		}
		_window = new NewsWindow(_releaseWindow);
		_window.addNews(_aNews[0]);
		_aNews.RemoveAt(0);
		_window.open();
	}

	private void _releaseWindow()
	{
		if (_window != null)
		{
			_window.release();
		}
		_window = null;
	}
}
