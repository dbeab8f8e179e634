/// <summary>
/// Equipment reward that reads itemCategory and itemId besides the base fields; its icon is an
/// ItemIcon built from an ItemSpec of those two values.
/// </summary>
public class VipRankGiftEquip : VipRankGift
{
	public VipRankGiftEquip(System.Collections.Hashtable hashtable) : base(hashtable)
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
