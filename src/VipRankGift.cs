/// <summary>
/// Base type for one VIP reward entry. The constructor reads the shared name, category and num
/// keys, and HashtableToVipRankReward picks the subclass from the category value, so each subclass
/// can read its own keys and build its own icon.
/// </summary>
public abstract class VipRankGift
{
	public VipRankGift(System.Collections.Hashtable hashtable)
	{
		name		= AScomp.toString(hashtable["name"]);
		category	= AScomp.toInt(hashtable["category"]);
		num			= AScomp.toInt(hashtable["num"]);
	}

	public string name
	{
		get; private set;
	}
	public int category
	{
		get; private set;
	}
	/// <summary>
	/// Virtual so a subclass can report a different amount; VipRankGiftGold returns its gold value
	/// here.
	/// </summary>
	public virtual int num
	{
		get; protected set;
	}

 	public override string ToString()
    {
        return string.Format("[VipRankReward: name={0}, category={1}, num={2}]", 
        	name, category, num);
    }

    public static System.Collections.Generic.List<VipRankGift> HashtableToVipRankRewardList(System.Collections.ArrayList data)
    {
    	var list 	= new System.Collections.Generic.List<VipRankGift>();
    	// Each element must be a Hashtable, and input order is kept.
    	foreach (System.Collections.Hashtable rawHashtable in data) {
    		list.Add(HashtableToVipRankReward(rawHashtable));
    	}
    	return list;
    }

    public static VipRankGift HashtableToVipRankReward(System.Collections.Hashtable hashtable)
    {
    	var category		= AScomp.toInt(hashtable["category"]);
    	VipRankGift reward	= null;
    	switch (category) {
    		case (int)Constant.Category.ITEM:
    			reward		= new VipRankGiftItem(hashtable);
    			break;
    		case (int)Constant.Category.GOLD:
    			reward		= new VipRankGiftGold(hashtable);
    			break;
    		case (int)Constant.Category.MONSTER:
    			reward		= new VipRankGiftMonster(hashtable);
    			break;
    		case (int)Constant.Category.EQUIP:
    			reward		= new VipRankGiftEquip(hashtable);
    			break;
    		// For an unknown category the assert is raised; if it returns, null comes back and the
    		// list builder adds that null as is.
    		default:
    			DebugUtil.assert(false, "invalid category actual="+category);
    			return null;
    	}
    	return reward;
    }

    public abstract pumpkin.display.DisplayObject createIcon(int size);
}
