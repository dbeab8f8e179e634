/// <summary>
/// Stands in for the missing settings of the web page window (ShopGemList): the kind of buttons
/// under the page and the input level it takes.
/// </summary>
public class WindowWebViewScreenConfig
{
	public int m_buttonType;
	public int m_cbtType;
}
