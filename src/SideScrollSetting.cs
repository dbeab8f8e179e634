/*
 * Settable implementation of ISideScrollSetting; SideScrollBehaviour reads m_itemWidth,
 * m_globalCenter and m_parent from it.
 */
using pumpkin.display;

public class SideScrollSetting : ISideScrollSetting {
	public float m_maskLeft { get; set; }
	public float m_maskRight { get; set; }
	public float m_itemWidth { get; set; }
	public float m_globalCenter { get; set; }
	public float m_globalBaseLeft { get; set; }
	public float m_globalBaseRight { get; set; }

	public DisplayObjectContainer m_parent { get; set; }
}
