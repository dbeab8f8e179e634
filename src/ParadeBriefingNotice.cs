/*
 * Shows a yes/no dialog with one message and records the answer. After open, control must be
 * called each frame until isbEnd turns true, and m_bYes then holds the choice made on the last
 * click.
 */
using pumpkin;
using pumpkin.events;
using pumpkin.display;

public class ParadeBriefingNotice {
    private string						_noticeMess;
	private WindowYesNoWindow			_window = null;
	private bool						_bYes = false;

	public ParadeBriefingNotice( string noticeMess )
	{
		_noticeMess = noticeMess;
	}
	
	public string m_noticeMess {
		get{ return _noticeMess; }
	}

    public bool m_bYes {
		get{ return _bYes; }
	}

	/// <summary>
	/// True both before open and after the window has closed, so it cannot tell these two cases
	/// apart.
	/// </summary>
	public bool isbEnd()
	{
		return _window == null;
	}

	public void release()
	{
		if(_window != null )
		{
			_window.release();
		}
		_window = null;
	}

	public void control()
	{
		if( _window != null )
		{
			_window.control();

			if( _window.m_bClosed == true )
			{
				_window.release();
				_window = null;
			}
		}
	}

	public void open()
	{
        WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addYesNoButton(WindowYesNoWindow.YESNO_TYPE.YES, WindowYesNoWindow.YESNO_TYPE.NO );
		config.addTexts(new string[]{ _noticeMess });
		config.addClickedCallback( _cbClick );

		_window = new WindowYesNoWindow( config );
	}

	private void _cbClick( WindowYesNoWindow window )
	{
		// Records the answer before closing; control sees m_bClosed on a later call and releases
		// the window.
		_bYes = window.m_bWasYes;
		window.close();
	}
}
