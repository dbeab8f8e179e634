/*
 * Creates the five sprites that the shop screen draws into and detaches them again on release.
 */
using pumpkin.display;

public class MultiShopLayer
{
	public Sprite m_sprMenu;
	public Sprite m_sprList;
	public Sprite m_sprTitlebar;
	public Sprite m_sprNumSelect;
	public Sprite m_sprMessage;

	/// <summary>
	/// Children are added in this order, so the message sprite sits on top and the menu sprite at
	/// the bottom.
	/// </summary>
	public MultiShopLayer(DisplayObjectContainer parent)
	{
		m_sprMenu = new Sprite();
		parent.addChild(m_sprMenu);

		m_sprList = new Sprite();
		parent.addChild(m_sprList);

		m_sprTitlebar = new Sprite();
		parent.addChild(m_sprTitlebar);

		m_sprNumSelect = new Sprite();
		parent.addChild(m_sprNumSelect);

		m_sprMessage = new Sprite();
		parent.addChild(m_sprMessage);
	}

	public void release()
	{
		m_sprMenu = ZnUtils.removeParent(m_sprMenu);
		m_sprList = ZnUtils.removeParent(m_sprList);
		m_sprTitlebar = ZnUtils.removeParent(m_sprTitlebar);
		m_sprNumSelect = ZnUtils.removeParent(m_sprNumSelect);
		m_sprMessage = ZnUtils.removeParent(m_sprMessage);
	}
}
