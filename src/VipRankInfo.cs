/// <summary>
/// Describes one VIP rank tier: its rewards, a package with its price, and the paid total tied to
/// the tier. Only HashtableToVipRankInfoList fills instances, because every property setter is
/// private. After that, only the two flags can change, through verifyRewardReceived and
/// verifyPackageBought.
/// </summary>
public class VipRankInfo
{
	public VipRankInfo()
	{
	}

    public int id
    {
    	get; private set;
    }
    public string title
    {
    	get; private set;
    }
    public System.Collections.Generic.List<VipRankGift> rewards
    {
    	get; private set;
    }
    public bool bRewardReceived
    {
    	get; private set;
    }

    /// <summary>
    /// Replaces the bRewardReceived value parsed at load time with the given one.
    /// </summary>
    public void verifyRewardReceived(bool isReceived)
    {
    	bRewardReceived	= isReceived;
    }

    public System.Collections.Generic.List<VipRankGift> packageItems
    {
    	get; private set;
    }
    public int packagePrice
    {
    	get; private set;
    }
    public bool bPackageBought
    {
    	get; private set;
    }

    public void verifyPackageBought(bool isBought)
    {
    	bPackageBought	= isBought;
    }

    public int totalPay
    {
    	get; private set;
    }

    private string rewardsString
    {
    	get {
    		// Starting from null means an empty list yields null, which string.Format renders as
    		// nothing.
    		string log		= null;
	    	rewards.ForEach(
	    		(VipRankGift reward) => {
	    			log += reward.ToString() + "\n";
	    		}
	    	);
    		return log;
    	}
    }

    private string packageItemsString
    {
    	get {
    		string log		= null;
	    	packageItems.ForEach(
	    		(VipRankGift item) => {
	    			log += item.ToString() + "\n";
	    		}
	    	);
    		return log;
    	}
    }

    public override string ToString()
    {
        return string.Format("[VipRankInfo: id={0}, title={1}, rewards={2}, bRewardReceived={3}, packageItems={4}, packagePrice={5}, bPackageBought={6}]", 
        	id, title, rewardsString, bRewardReceived, packageItemsString, packagePrice, bPackageBought);
    }

    public static System.Collections.Generic.List<VipRankInfo> HashtableToVipRankInfoList(System.Collections.ArrayList data)
    {
    	var list = new System.Collections.Generic.List<VipRankInfo>();
    	// Every element must be a Hashtable. Items keep input order, so index i of the result is
    	// the i-th entry, which ProfileVipRank relies on when it indexes by vipRank.
    	foreach (System.Collections.Hashtable rawHashtable in data) {
    		VipRankInfo info	= new VipRankInfo();
			info.id					= AScomp.toInt(rawHashtable["id"]);
			info.title				= AScomp.toString(rawHashtable["title"]);
			// Rewards and packageItems are parsed with the same reward factory, so package
			// contents are VipRankGift subclasses too.
			info.rewards			= VipRankGift.HashtableToVipRankRewardList(rawHashtable["rewards"] as System.Collections.ArrayList);
			info.bRewardReceived	= AScomp.toBoolean(rawHashtable["bRewardReceived"]);
			info.packageItems		= VipRankGift.HashtableToVipRankRewardList(rawHashtable["packageItems"] as System.Collections.ArrayList);
			info.packagePrice		= AScomp.toInt(rawHashtable["packagePrice"]);
			info.bPackageBought		= AScomp.toBoolean(rawHashtable["bPackageBought"]);
			info.totalPay			= AScomp.toInt(rawHashtable["totalPay"]);
    		list.Add(info);
    	}
    	return list;
    }
}
