using System.Collections;


/// <summary>
/// キャンペーン一覧に使用されるデータ
/// </summary>
public class CampaignInformationData{

	/// <summary>
	/// type selects the panel and must match ContentPhase numbering; notify drives the list badge.
	/// </summary>
	public CampaignInformationData(Hashtable objectData) {
		type = AScomp.toInt(objectData["type"]);
		campaignId = AScomp.toInt(objectData["campaignId"]);
		dispName = AScomp.toString(objectData["dispName"]);
		bNotify = AScomp.toBoolean(objectData["notify"]);
	}

	//==================
	// getter, setter
	//==================

	/// <summary> キャンペーンタイプ取得 </summary>
	public int type {
		get;
		private set;
	}

	/// <summary> キャンペーンID取得 </summary>
	public int campaignId {
		get;
		private set;
	}

	/// <summary> 表示名 </summary>
	public string dispName{
		get;
		private set;
	}

	/// <summary> バッジ表示の有無取得 </summary>
	public bool bNotify {
		// This is the only writable property, so the badge state can change after parsing.
		get;set;
	}
}
