/// <summary>
/// MessageLabel集
/// Label文字列を入れるやつ.
/// （UnityのfindLabelで使えそうな方法だったのでMessageLabelにしてる）
/// </summary>
public class MessageLabel
{
	public string	m_message;
	public string	m_label;
	
	public MessageLabel(string message = null, string label = null)
	{
		m_message = message;
		m_label = label;
	}
	
	/// <summary>
	/// Returns a new MessageLabel holding the same message and label strings, so changing a field
	/// on one copy leaves the other unchanged.
	/// </summary>
	public MessageLabel clone()
	{
		return new MessageLabel(m_message, m_label);
	}
}
