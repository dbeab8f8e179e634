/*
 * Yes/no window that shows a year and month inside the MovieClip given as the config image. The
 * constructor registers replacement callbacks for the year and month keywords and sets a fixed
 * text. open stores the values, builds the decision text with them and only then opens the window,
 * because the _open override is empty.
 */
using UnityEngine;
using System.Collections;

public class ShopAgeConfirmWindow : WindowYesNoWindow
{
	private pumpkin.display.MovieClip	_textMc;
	private int	_year, _month;

	protected System.Collections.ArrayList _A_REPL_INFO = new System.Collections.ArrayList();

	public ShopAgeConfirmWindow( WindowYesNoWindowConfig config ) : base( config )
	{
		_A_REPL_INFO.Add( new MessageReplaceInfo( new RegexPack( "/year/", "g" ), _cbReplYear ) );
		_A_REPL_INFO.Add( new MessageReplaceInfo( new RegexPack( "/month/", "g" ), _cbReplMonth ) );

		_textMc = config.m_image as pumpkin.display.MovieClip;
		( _textMc.getChildByTree( "textMc.textDt" ) as pumpkin.text.TextField ).setIdText( 1943, false, true );
	}
	
	public override void	release()
	{
		base.release();
		
		_textMc = null;
	}

	public void	open( int year, int month )
	{
		_year = year;
		_month = month;
		string str = MessageManager.getInstance().getMessage( 1946 ); 
		str = MessageUtil.keywordReplace(str, _A_REPL_INFO);

		( _textMc.getChildByTree( "agoDecisionMc.textDt" ) as pumpkin.text.TextField ).setText( str, false, true );
		
		base._open();
	}
	
	protected override void	_open()
	{
	}
	
	protected string _cbReplYear()
	{
		return ZnUtils.str2zenkaku(Printf.printf("%d", _year ));
	}

	protected string _cbReplMonth()
	{
		return ZnUtils.str2zenkaku(Printf.printf("%d", _month ));
	}

	public string getNetAgeString()
	{
		// A month of 3 becomes 03, placed after the year and a hyphen.
		return _year + "-" + Printf.printf( "%02d", _month );	// yyyy-mm
	}
}
