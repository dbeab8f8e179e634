/*
 * Lets the player type a code on the device keyboard: the base _construct opens it with the start
 * text, control polls it until cancel or done, and release closes it and removes the text clip if
 * a derived class set one.
 */
using pumpkin.display;

/// <summary>
/// 番号 (コード) の入力: 端末のキーボードで打ち、決定かキャンセルで終わる。表示の作りは _construct で派生が決める
/// </summary>
public class OtherInputCode
{
	protected MovieClip	_textMc;
	protected string	_inputText;
	protected int		_codeType;
	private bool		_bEnd;
	private bool		_bCancel;

	public bool m_bEnd { get { return _bEnd; } }
	public bool m_bCancel { get { return _bCancel; } }
	public virtual string m_inputText { get { return _inputText; } }

	public OtherInputCode( DisplayObjectContainer parent, string startText, int codeType )
	{
		_codeType = codeType;
		// _construct is called from the base constructor, so a derived override runs before the
		// derived constructor's own body.
		_construct( parent, startText, codeType );
	}

	protected virtual void _construct( DisplayObjectContainer parent, string startText, int codeType )
	{
		_inputText = startText;
		SystemKeyboard.getInstance().Open( _inputText );
	}

	// 打った番号を表示に入れる
	protected void setInputText()
	{
		if( _textMc != null )
		{
			TextControl.setText( _textMc.getChildByName( "inputDt" ), _inputText );
		}
	}

	public virtual void control()
	{
		if( _bEnd )
		{
			return;
		}
		// Cancel is checked before done; on cancel the keyboard text is not taken and _inputText
		// keeps the start text.
		if( SystemKeyboard.getInstance().isCancel() )
		{
			_bCancel = true;
			_bEnd = true;
		}
		else if( SystemKeyboard.getInstance().isDone() )
		{
			_inputText = SystemKeyboard.getInstance().getText();
			setInputText();
			_bEnd = true;
		}
	}

	public virtual void release()
	{
		SystemKeyboard.getInstance().Close();
		if( _textMc != null )
		{
			ZnUtils.removeParent( _textMc );
			_textMc = null;
		}
	}
}
