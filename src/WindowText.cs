using pumpkin.display;
using pumpkin.text;

/// <summary>
/// ウィンドウの文字項目
/// Written from its callers (ErrorDialog, the event scripts, the scout status, the present
/// history): one text field sized from the text (32px lines times the scale, the size
/// TextControl embeds its font at). m_adjust 0 centres it in the window.
/// </summary>
public class WindowText : WindowItem {
	protected TextField _textField;
	protected string _text;
	public int m_adjust = -1;

	public WindowText(string text, float scale = 1.0f, bool bMsgSp = false, bool bCenter = false) {
		_text = text != null ? text : string.Empty;
		if (bCenter) m_adjust = 0;
		float size = TextControl.EMBED_FONT_SIZE * scale;
		string[] lines = _text.Split('\n');
		int maxLen = 0;
		foreach (string line in lines) if (line.Length > maxLen) maxLen = line.Length;
		_textField = new TextField();
		_textField.width = maxLen * size;
		_textField.height = lines.Length * size * 1.25f;
		_textField.text = _text;
		addChild(_textField);
		_size = new AsPoint(_textField.width, _textField.height);
	}

	public string m_text { get { return _text; } }

	public override void control() {
		base.control();
	}

	public override void release() {
		if (_textField != null && _textField.parent != null) _textField.parent.removeChild(_textField);
		_textField = null;
		base.release();
	}
}
