using System.Collections;

/// <summary>
/// Stands in for the missing facility of a town (1 the item shop, the inn...): its id, and for
/// the town the party is in, its keeper, scenery and goods.
/// </summary>
public class AreaCampFacilitiesProfile : ProfileBase
{
	public int m_id { get; private set; }
	public int m_innPrice { get; private set; }
	public string m_backSwf { get; private set; }
	public string m_charSwf { get; private set; }
	public string m_charName { get; private set; }
	public int m_seMessage { get; private set; }
	public ArrayList m_aItem { get; private set; }		//!< 売っている品物(ProfileItemData)

	public AreaCampFacilitiesProfile()
	{
		m_aItem = new ArrayList();
	}

	//! 施設IDだけ
	public void setProfileId(Hashtable objectData)
	{
		m_id = AScomp.toInt(objectData["id"]);
	}

	public override void setProfile(Hashtable objectData)
	{
		setProfileId(objectData);
		m_innPrice = AScomp.toInt(objectData["innPrice"]);
		m_backSwf = AScomp.toString(objectData["backSwf"]);
		m_charSwf = AScomp.toString(objectData["charSwf"]);
		m_charName = AScomp.toString(objectData["charName"]);
		m_seMessage = AScomp.toInt(objectData["seMessage"]);
		m_aItem = new ArrayList();
		if (objectData["aItem"] is ArrayList) {
			foreach (object itemId in (ArrayList)objectData["aItem"]) {
				m_aItem.Add(ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(ItemSpec.getSpecFromId(AScomp.toInt(itemId))));
			}
		}
	}

	public void addItem(ProfileItemData item)
	{
		m_aItem.Add(item);
	}

	//! 品物IDの品物を外す
	public void delItem(int itemId)
	{
		foreach (ProfileItemData item in m_aItem.ToArray()) {
			if (new ItemSpec(item.m_category, item.m_id).m_itemId == itemId) m_aItem.Remove(item);
		}
	}
}
