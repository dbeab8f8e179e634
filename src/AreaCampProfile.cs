/*
 * Holds one camp of an area map, filled by setProfile from a Hashtable. setProfile reads id, name,
 * condition and type, and counts dishonor quests at this camp using the user's current world and
 * area. It then builds the connection and facility sub-profiles, reading town details only when
 * this camp is the user's current base. The connection list is handed out as a shallow copy, while
 * the facility list is returned as the live object. verifyBarQuest can later recount the quests,
 * this time counting only those whose state is 0.
 */
using System.Collections;
using UnityEngine;

// 拠点プロフィール
public class AreaCampProfile : ProfileBase
{
	// 出現条件 (下位2ビットの状態と、新しく見つかった印 4)
	public const int CAMP_SHOW = 1;													// 見えている
	public const int CAMP_OPENED = 2;												// 開いている
	public const int CAMP_HISTORY = 4;												// 新しく見つかった

	private int _id;														// 拠点Id
	private string _name;													// 拠点名
	private int _condition;													// 出現条件
	/// <summary>
	/// Holds the AreaCampConnectProfile entries built in setProfile, and AreaRouteProfile.setCamp
	/// reads them to find route ends.
	/// </summary>
	private ArrayList _aConnect;											// 他拠点接続情報
	private bool _bCamp;													// キャンプ拠点か通過地点か
	private int _type;														// 拠点タイプ
	private string _iconFile;												// アイコンファイル
	/// <summary>
	/// First set by setProfile from every dishonor quest at this camp, then possibly recounted by
	/// verifyBarQuest.
	/// </summary>
	private int _questNum = 0;												// 依頼数
	/// <summary>
	/// This field and the four after it are set only when this camp is the user's current base. On
	/// other camps they keep their earlier values, which are 0 or null on a new instance.
	/// </summary>
	private int _chrNum;													// 市場に出ているキャラクターの数
	private string _chrMes;													// 初回市場に入った時のメッセージ
	private int _bgm;														// BGM
	private int _image;														// 拠点前景画像
	private uint _inScript;													// ギルドに入った時のスクリプト
	private ArrayList _aFacilities;											// 施設情報
	private int _moveFlag;													// 拠点間移動に使用するフラグ

	public AreaCampProfile() {
	}

	public int m_id {
		get {
			return this._id;
		}
	}

	public string m_name {
		get {
			return this._name;
		}

        set
        {
            this._name = value;
        }
	}


	public int m_condition {
		get {
			return this._condition;
		}
        set
        {
            this._condition = value;
        }
	}

	/// <summary>
	/// ArrayList.Clone makes a shallow copy, so callers can add or remove entries freely, but the
	/// connection profiles inside are shared.
	/// </summary>
	public ArrayList m_aConnect {
		get {
			return this._aConnect.Clone() as ArrayList;
		}
	}

	public bool m_bCamp {
        get { return this._bCamp; }
	}

	public int m_type {
        get { return this._type; }
	}

	/// <summary>
	/// Reads _aFacilities, which stays null until setProfile or reset has run, so reading this
	/// earlier throws.
	/// </summary>
	public bool m_bFacilities {
        get { return 0 < this._aFacilities.Count; }
	}

	public string m_iconFile {
		get {
			return this._iconFile;
		}
	}

	public int m_questNum {
		get {
			return this._questNum;
		}
	}

	public int m_chrNum {
		get {
			return this._chrNum;
		}
	}

	public string m_chrMes {
		get {
			return this._chrMes;
		}
	}

	public int m_bgm {
		get {
			return this._bgm;
		}
	}

	public int m_image {
        get { return this._image; }
	}

	public uint m_inScript {
		get {
			return this._inScript;
		}
	}

	/// <summary>
	/// Unlike m_aConnect, this returns the stored list itself, so caller changes affect this camp.
	/// </summary>
	public ArrayList m_aFacilities {
		get {
			return this._aFacilities;
		}
	}

	public int m_moveFlag {
		get {
			return this._moveFlag;
		}
	}



	public override void setProfile(Hashtable objectData) {
		this._id = AScomp.toInt(objectData["id"]);
		this._name = (string)objectData["name"];
		this._condition = AScomp.toInt(objectData["condition"]);
		this._type = AScomp.toInt(objectData["type"]);
		// Type 2 marks a pass-through point, and every other type counts as a camp.
		this._bCamp = (this._type != 2);

        // Builds a place from the user's current world and area plus this camp's id, then counts
        // all dishonor quests there whatever their state.
        PlaceSpec baseSpec = ProfileSystem.m_profileUser.m_placeSpec;
        PlaceSpec place = new PlaceSpec(baseSpec.world, baseSpec.area, this._id);
        this._questNum = EquestManager.getInstance().getDishonorEquestList(place).Count;

		this._moveFlag = AScomp.toInt(objectData["moveFlag"]);

		this._aConnect = new ArrayList();
        // The aConnect list must be present, because a missing key makes the cast yield null and
        // the foreach throw.
        foreach (Hashtable connectData in (objectData["aConnect"] as ArrayList))
        {
			AreaCampConnectProfile connectProfiler = new AreaCampConnectProfile();
			connectProfiler.setProfile(connectData);
			this._aConnect.Add(connectProfiler);
		}

		this._iconFile = (string)objectData["icon"];
		
		this._aFacilities = new ArrayList();
		// townInfo is optional. Without it the facility list stays empty and m_bFacilities is
		// false.
		if (objectData["townInfo"] != null) {
			Hashtable townData = objectData["townInfo"] as Hashtable;

			// 現在地ならＮＰＣのデータを取得
			if (this._id == ProfileSystem.m_profileUser.m_baseId) {
				this._chrNum = AScomp.toInt(townData["chrNum"]);
				this._chrMes = (string)townData["chrMes"];
				this._bgm = AScomp.toInt(townData["bgm"]);
				this._image = AScomp.toInt(townData["image"]);
				this._inScript = AScomp.toUint(townData["inScript"]);
			}

            foreach (Hashtable facilityData in (townData["aFacilities"] as ArrayList))
            {
				AreaCampFacilitiesProfile facilitiesProfiler = new AreaCampFacilitiesProfile();
				
				// 現在地ならキャラ数情報を取得
				if (this._id == ProfileSystem.m_profileUser.m_baseId) {
					facilitiesProfiler.setProfile(facilityData);
				} else {
					facilitiesProfiler.setProfileId(facilityData);
				}
				
				this._aFacilities.Add(facilitiesProfiler);
			}			
		}
	}

	// 施設情報を取得する
	public AreaCampFacilitiesProfile findFacilitiesProfile(int facId) {
        // Linear search that returns the first facility with a matching id, or null when none
        // matches.
        foreach (AreaCampFacilitiesProfile facilityProfiler in this._aFacilities)
        {
			if (facilityProfiler.m_id == facId) {
				return facilityProfiler;
			}
		}
		
		return null;
	}
	
	public int getFacilitiesChr(int id) {
		return 0;
	}

	/// <summary>
	/// Clears only id, name and the two lists. Type, condition, quest count and town fields keep
	/// their values.
	/// </summary>
	public override void reset() {
		this._id = 0;
		this._name = string.Empty;
		this._aConnect = new ArrayList();
		this._aFacilities = new ArrayList();
	}

	public void clearInScript() {
		this._inScript = 0;
	}
	
	/// <summary>
	/// Stores the id converted by AScomp.toUint, and changeWelcomeScriptId calls this for the
	/// current base.
	/// </summary>
	public void setInScript(int id) {
		this._inScript = AScomp.toUint(id);
	}

	/// <summary>
	/// 不名誉依頼のチェック
	/// </summary>
	public void verifyBarQuest() {
		// Resets the count first so that repeated calls do not accumulate. It also builds the
		// place from m_worldId and m_areaId rather than from m_placeSpec as setProfile does.
		this._questNum = 0;
		PlaceSpec place = new PlaceSpec(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, this._id);
		// 不名誉依頼の場合
        foreach (Equest equest in EquestManager.getInstance().getDishonorEquestList(place))
        {
			if(equest.m_state == 0)
				this._questNum++;
		}
	}

}
