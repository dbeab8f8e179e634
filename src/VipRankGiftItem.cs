/// <summary>
/// Item reward that reads itemCategory and itemId besides the base fields; createIcon makes an
/// ItemIcon from an ItemSpec of that pair, as the equipment reward does.
/// </summary>
public class VipRankGiftItem : VipRankGift
{
	public VipRankGiftItem(System.Collections.Hashtable hashtable) : base(hashtable)
    {
    	itemCategory	= AScomp.toInt(hashtable["itemCategory"]);
    	itemId			= AScomp.toInt(hashtable["itemId"]);
    }

    public int itemCategory
    {
    	get; private set;
    }
    public int itemId
    {
    	get; private set;
    }

    public override pumpkin.display.DisplayObject createIcon(int size)
    {
		ItemSpec spec 	= new ItemSpec(itemCategory, itemId);
    	return new ItemIcon(spec, 0);
    }
}
