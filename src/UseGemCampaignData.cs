/*
 * Holds one campaign reward read from a record's "itemId", "gem", "rewardTitle" and "received"
 * fields; bReceived stays writable. Instances order by id, with a null other ranking below any
 * instance.
 */
using pumpkin.geom;
using System.Collections;

public class UseGemCampaignData : System.IComparable<UseGemCampaignData>
{
	public int id{get; private set;}
	public int needGem{get; private set;}
	public string reward{get; private set;}
	public bool bReceived;
	
	public UseGemCampaignData(Hashtable objectData)
	{
		id = AScomp.toInt(objectData["itemId"]);
		needGem = AScomp.toInt(objectData["gem"]);
		reward = AScomp.toString(objectData["rewardTitle"]);
		bReceived = AScomp.toBoolean(objectData["received"]);
	}
	
	int System.IComparable<UseGemCampaignData>.CompareTo(UseGemCampaignData other)
	{
		if(other == null)
			return 1;
			
		return id.CompareTo(other.id);
	}

}
