/// <summary>
/// Holds the player's VIP rank state parsed from a Hashtable: the constructor converts each scalar
/// key with AScomp and turns the "infoList" ArrayList into VipRankInfo objects, and all values are
/// read-only afterwards. currentVipRankInfo uses vipRank as an index into infoList, so list
/// position must match rank.
/// </summary>
public class ProfileVipRank
{
    public ProfileVipRank(System.Collections.Hashtable data)
    {
    	vipRank		= AScomp.toInt(data["vipRank"]);
    	vipTitle	= AScomp.toString(data["vipTitle"]);
    	currentPay	= AScomp.toInt(data["currentPay"]);
    	nextRank	= AScomp.toInt(data["nextRank"]);
    	nextVipTitle= AScomp.toString(data["nextVipTitle"]);
    	nextPay		= AScomp.toInt(data["nextPay"]);
        infoList 	= VipRankInfo.HashtableToVipRankInfoList(data["infoList"] as System.Collections.ArrayList);
    }

    public int vipRank 
    {
    	get; private set;
    }
    public string vipTitle 
    {
    	get; private set;
    }
    public int currentPay
    {
    	get; private set;
    }
    public int nextRank
    {
    	get; private set;
    }
    public string nextVipTitle
    {
    	get; private set;
    }
    public int nextPay
    {
    	get; private set;
    }
    
    public System.Collections.Generic.List<VipRankInfo> infoList
    {
    	get; private set;
    }

    public VipRankInfo currentVipRankInfo
    {
    	get {
    		return infoList[vipRank];
    	}
    }

    /// <summary>
    /// Gems still needed for the next rank: a nextPay of -1 gives 0, otherwise nextPay 500 and
    /// currentPay 320 give 180.
    /// </summary>
    public int nextNeedGem
    {
    	get {
    		if (nextPay == -1) {
    			return 0;
    		}
    		return nextPay - currentPay;
    	}
    }

    private string infoListString
    {
    	get {
    		// Starts as null, so an empty infoList yields null, which string.Format prints as
    		// empty text.
    		string log		= null;
	    	infoList.ForEach(
	    		(VipRankInfo info) => {
	    			log += info.ToString() + "\n";
	    		}
	    	);
    		return log;
    	}
    }

    public override string ToString()
    {
        return string.Format("[ProfileVipRank: vipRank={0}, vipTitle={1}, currentPay={2}, nextRank={3}, nextVipTitle={4}, nextPay={5}, \n\tinfoList={6} ]", 
        	vipRank, vipTitle, currentPay, nextRank, nextVipTitle, nextPay, infoListString);
    }
}
