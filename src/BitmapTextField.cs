using pumpkin.text;

/// <summary>
/// 埋め込みフォントで描く1行のテキストフィールド
/// Written from its caller (TextControl): a text field in the given format; m_offsetAlign is
/// the extra x offset its glyphs need when centred (none here, the font draws from its box).
/// </summary>
public class BitmapTextField : TextField {
	public BitmapTextField(TextFormat format) {
		textFormat = format;
	}

	public float m_offsetAlign { get { return 0f; } }
}
