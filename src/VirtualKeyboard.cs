/// <summary>
/// Stands in for the missing settings of the system keyboard (AccountInput): the start text, the
/// keyboard type and whether the entry is masked, set one after another and handed to
/// SystemKeyboard.Open.
/// </summary>
public static class VirtualKeyboard
{
	public class Config
	{
		public string m_text = string.Empty;
		public UnityEngine.TouchScreenKeyboardType m_keyboardType = UnityEngine.TouchScreenKeyboardType.Default;
		public bool m_bSecure;

		public Config text(string text)
		{
			m_text = text;
			return this;
		}

		public Config keyboardType(UnityEngine.TouchScreenKeyboardType type)
		{
			m_keyboardType = type;
			return this;
		}

		public Config secure(bool bSecure)
		{
			m_bSecure = bSecure;
			return this;
		}
	}
}
