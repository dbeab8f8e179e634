/*
 * Builds a code input field for the lobby. It starts empty, shows its title text by text id, and
 * opens the system keyboard as soon as it is constructed.
 */
using UnityEngine;
using pumpkin.display;

public class MultiLobbyCodeInput : OtherInputCode
{
	public MultiLobbyCodeInput(DisplayObjectContainer parent)
	: base(parent, string.Empty, 0)
	{
	}
	protected override void _construct( DisplayObjectContainer parent, string startText, int codeType )
	{
		_textMc		= ResourceManager.getInstance().createResource( "inputMc", MultiLobbyProcessMain.m_swfName) as MovieClip;
		parent.addChild( _textMc );

		TextControl.setIdText( _textMc.getChildByName("presentTitleDt"), 2489 );
		_inputText	= string.Empty;;
		setInputText();
		SystemKeyboard.getInstance().Open( _inputText );
	}
	public override string m_inputText
	{
		get{ return _inputText; }
	}
}
