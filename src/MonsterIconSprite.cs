using pumpkin.display;

/// <summary>
/// Stands in for the missing monster icon as a display object (VipRankGiftMonster): a sprite that
/// holds the species' icon image (MonsterImageIcon) at the given size. Release drops the image.
/// </summary>
public class MonsterIconSprite : Sprite, IReleasable
{
	private MonsterImageIcon _icon;

	public MonsterIconSprite(int speciesId, int size)
	{
		_icon = new MonsterImageIcon(speciesId);
		_icon.setIconSize(size);
		_icon.setParent(this);
	}

	public void Release()
	{
		if (_icon != null)
		{
			_icon.release();
		}
		_icon = null;
	}
}
