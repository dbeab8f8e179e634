using pumpkin.text;

/// <summary>
/// Stands in for the missing item row button of a menu window (ItemPageMenuNumber): the item's
/// name, and the count the player holds when bNumberVisible, at the text scale; a click decides the
/// window with the row's id.
/// </summary>
public class WindowItemButton : WindowButtonBase
{
	private ProfileItemData _itemData;

	public ProfileItemData m_itemData { get { return _itemData; } }

	/// <param name="num">A count to show instead of the one held (-1: the one held).</param>
	public WindowItemButton(ProfileItemData itemData, int id, bool bNumberVisible, int num, float textScale, string text, int buttonType) : base(id)
	{
		_itemData = itemData;
		string caption = (text != null) ? text : itemData.m_name;
		if (bNumberVisible)
		{
			int count = (num >= 0) ? num : ProfileSystem.m_profileUser.getItemNum(itemData.m_category, itemData.m_id);
			caption += " " + ZnUtils.int2zen(count);
		}
		float size = TextControl.EMBED_FONT_SIZE * textScale;
		TextField tf = new TextField();
		tf.width = size * caption.Length;
		tf.height = size * 1.25f;
		tf.text = caption;
		_buttonMc.addChild(tf);
		_size.x = tf.width;
		_size.y = tf.height;
	}
}
