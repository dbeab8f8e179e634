/*
 * Holds a whole area map. setProfile reads the area settings and then builds the camp, route,
 * dungeon, move and recovery lists in that order. Last, it starts loading a route XML whose
 * callback fills _aRoadCamp. Routes must come after camps, because each route finds its end points
 * by scanning camp connections. Most list getters return shallow copies, and the find and get
 * methods do linear searches that return null when nothing matches. changeWelcomeScriptId edits
 * the welcome script of the camp the user is currently at.
 */
using System.Collections;

public class AreaProfile : ProfileBase {
	private int _id;												// エリアID
	private string _areaFile;										// エリアファイル
	private string _campImage;										// 拠点イメージファイル
	private string _captionImage;									// キャプチャー
	private string _name;											// エリア名
	private bool _bInit = false;									// 初期ユーザー起動用データか
	
	private ArrayList _aCamp;										// 拠点プロフィール
	private ArrayList _aDungeon;									// ダンジョンプロフィール
	private ArrayList _aMove;										// 移動先プロフィール
	private ArrayList _aRoute;										// 道情報
	/// <summary>
	/// Holds AreaMapRecoveryInfo entries built from placeId and areaName.
	/// </summary>
	private ArrayList _aRecovery;

	private int _movePrev;											// 移動前拠点Id
	/// <summary>
	/// Copied from _movePrev during setProfile and has no setter, so it keeps the loaded value even
	/// after m_movePrev is changed.
	/// </summary>
	private int _prevBaseId;                                        // 移動前拠点Id
	private int _bgm;												// エリアに入った時のBGM
	private bool _bDestruct;

	private int _areaType;											// エリアタイプ(AreaManager)

    // エリア描写背景のメインカメラタイプ
    private int _cameraType;


	/// <summary>
	/// Holds the AreaRoadProfile entries added by _cbInfoLoaded, so it has no roads until that
	/// callback has run. reset does not create this list.
	/// </summary>
	private ArrayList _aRoadCamp;
	
	public AreaProfile() {
	}
	
	public int m_id {
		get {
			return this._id;
		}
	}

	public string m_areaFile {
		get {
			return this._areaFile;
		}
	}

	public string m_campImage {
		get {
			return this._campImage;
		}
	}

	public string m_captionImage {
		get {
			return this._captionImage;
		}
	}

	public string m_name {
		get {
			return this._name;
		}
	}

	public bool m_bInit {
		get {
			return this._bInit;
		}
        set
        {
            this._bInit = value;
        }
	}

	public ArrayList m_aCamp {
		get {
			return this._aCamp.Clone() as ArrayList;
		}
	}

	public ArrayList m_aDungeon {
		get {
			return this._aDungeon.Clone() as ArrayList;
		}
	}

	public ArrayList m_aMove {
		get {
			return this._aMove.Clone() as ArrayList;
		}
	}

    public ArrayList m_aRoute
    {
        get { return this._aRoute.Clone() as ArrayList; }
        // The setter keeps the caller's list itself, with no copy.
        set { this._aRoute = value; }
    }

	public ArrayList m_aRecovery {
		get {
			return this._aRecovery.Clone() as ArrayList;
		}
	}

	/// <summary>
	/// Throws if read before setProfile, because neither the constructor nor reset creates this
	/// list.
	/// </summary>
	public ArrayList m_aRoadCamp {
		get {
			return this._aRoadCamp.Clone() as ArrayList;
		}
	}

	public int m_movePrev {
		get {
			return this._movePrev;
		}
		set {
			this._movePrev = value;
		}
	}

	public int m_prevBaseId {
		get {
			return this._prevBaseId;
		}
	}

	public int m_bgm {
		get {
			return this._bgm;
		}
	}
	
	public bool m_bDestruct {
		get {
			return this._bDestruct;
		}
		set {
			this._bDestruct = value;
		}
	}
	
	public int m_areaType {
		get {
			return this._areaType;
		}
	}
	
    public int m_cameraType {
		get {
			return this._cameraType;
		}
	}

	/// <summary>
	/// After release, the copying getters for these lists throw until setProfile or reset runs
	/// again. _aRoadCamp is left as it is.
	/// </summary>
	public void release() {
		this._aCamp = null;
		this._aRoute = null;
		this._aDungeon = null;
		this._aMove = null;
		this._aRecovery = null;
	}

	public override void setProfile(Hashtable objectData) {
		this._id = AScomp.toInt(objectData["id"]);
		this._name = (string)objectData["name"];
		this._areaFile = (string)objectData["filename"];
		this._campImage = (string)objectData["campImage"];
		// A missing captionSwf becomes an empty string rather than null.
		this._captionImage = objectData["captionSwf"] == null ? string.Empty : (string)objectData["captionSwf"];
		this._bInit = AScomp.toBoolean(objectData["bInit"]);
		this._movePrev = AScomp.toInt(objectData["movePrev"]);
		// Keeps a separate copy of the loaded value, so later writes to m_movePrev do not change
		// it.
		this._prevBaseId = this._movePrev;
		this._bgm = AScomp.toInt(objectData["bgm"]);
		this._bDestruct = AScomp.toBoolean(objectData["bDestruct"]);
		this._areaType = AScomp.toInt(objectData["areaType"]);
        this._cameraType = AScomp.toInt(objectData["cameraType"]);
		
		// Camps must be built before routes, because setCamp below reads this list.
		this._aCamp = new ArrayList();
        foreach (Hashtable campData in objectData["aCamp"] as ArrayList)
        {
			AreaCampProfile campProfiler = new AreaCampProfile();
			campProfiler.setProfile(campData);
			this._aCamp.Add(campProfiler);
		}

		this._aRoute = new ArrayList();
        foreach (Hashtable routeData in objectData["aRoute"] as ArrayList)
        {
			AreaRouteProfile routeProfiler = new AreaRouteProfile();
			routeProfiler.setProfile(routeData);
            // Fills the route's from and to ids from the camp connections that name this route id.
            routeProfiler.setCamp(this._aCamp);
			this._aRoute.Add(routeProfiler);
		}

		this._aDungeon = new ArrayList();

        foreach (Hashtable dungeonData in objectData["aDungeon"] as ArrayList)
        {
            AreaDungeonProfile dungeonProfiler = new AreaDungeonProfile();
			dungeonProfiler.setProfile(dungeonData);
			this._aDungeon.Add(dungeonProfiler);
		}

		this._aMove = new ArrayList();
        foreach (Hashtable moveData in objectData["aMove"] as ArrayList)
        {
			AreaMoveProfile moveProfiler = new AreaMoveProfile();
			moveProfiler.setProfile(moveData);
			this._aMove.Add(moveProfiler);
		}
		
		
		this._aRecovery = new ArrayList();
		
        foreach (Hashtable recoveryData in objectData["aRecovery"] as ArrayList)
        {
            AreaMapRecoveryInfo recoveryInfo = new AreaMapRecoveryInfo(AScomp.toInt(recoveryData["placeId"]), (string)recoveryData["areaName"]);
			this._aRecovery.Add(recoveryInfo);
		}
		
		// Recreated on each load, so roads from an earlier area are dropped before the callback
		// adds the new ones.
		this._aRoadCamp = new ArrayList();
		
		// 道用のXMLをロード
		XmlLoader moveXml = new XmlLoader();
		int worldId = ProfileSystem.m_profileUser.m_worldId;
		int areaId = ProfileSystem.m_profileUser.m_areaId;
		// The path uses the user's current world and area rather than this profile's id. For
		// example, world 1 and area 3 give map/AreaMap/area_01_03.xml.
		string xmlPath = Printf.printf("map/AreaMap/area_%02d_%02d.xml", worldId, areaId);
		moveXml.load(xmlPath, _cbInfoLoaded);
	}

	private void _cbInfoLoaded(XmlLoader loader) {
		XMLNode rootXml = loader.m_xml;
		
		// Only the first info element is read. Each of its route children becomes one
		// AreaRoadProfile.
		XMLNodeList xmlRootChildList = rootXml.elements("info");
		
		rootXml = xmlRootChildList[0] as XMLNode;
		
		XMLNodeList moveXmlList = rootXml.elements("route");
        int count = moveXmlList.length();

        for (int i = 0; i < count; ++i)
        {
			XMLNode childXml = moveXmlList[i] as XMLNode;
			
			AreaRoadProfile roadProfile = new AreaRoadProfile();
			roadProfile.setXmlProfile(childXml);
			this._aRoadCamp.Add(roadProfile);
		}
	}
	
	public AreaCampProfile findCampProfile(int baseId) {
        foreach (AreaCampProfile campProfile in this._aCamp)
        {
			if (campProfile.m_id == baseId) {
				return campProfile;
			}
		}
		
		return null;
	}

	public AreaDungeonProfile findDungeonProfile(int baseId) {
        foreach (AreaDungeonProfile dungeonProfile in this._aDungeon)
        {
			// Matches only entries of type 2, so a dungeon with the right id but another type
			// gives null.
			if (dungeonProfile.m_id == baseId && dungeonProfile.m_type == 2) {
				return dungeonProfile;
			}
		}
		
		return null;
	}


	/// <summary>
	/// ルートプロフィールを取得する
	/// </summary>
	/// <returns>
	/// ルートプロフィール
	/// </returns>
	/// <param name='routeId'>
	/// ルートＩＤ.
	/// </param>
	public AreaRouteProfile getRouteProfile(int routeId) {
        foreach (AreaRouteProfile route in this._aRoute)
        {
			if (route.m_id == routeId) {
				return route;
			}
		}
		return null;
	}
	
	/// <summary>
	/// ルートプロフィールを取得する拠点のIdから
	/// </summary>
	/// <returns>
	/// ルートプロフィール
	/// </returns>
	/// <param name='fromId'>
	/// 出発拠点Id.
	/// </param>
	/// <param name='toId'>
	/// 到着拠点Id.
	/// </param>
	public AreaRouteProfile getRouteProfileFormToBaseId(int fromId, int toId) {
        // The same id at both ends never has a route and returns null. isRoute accepts either
        // direction, so (3, 5) and (5, 3) find the same route.
        if (fromId != toId)
        {
            foreach (AreaRouteProfile route in this._aRoute)
            {
                if (route.isRoute(fromId, toId))
                {
					return route;
				}
			}
		}

		return null;
	}
	
	/// <summary>
	/// 移動ルートのデータを抜いてくる
	/// </summary>
	/// <returns>
	/// 道プロフィール
	/// </returns>
	/// <param name='name'>
	/// 移動ルートの名前
	/// </param>
	public AreaRoadProfile getRoadData(string name) {
        foreach (AreaRoadProfile roadProfile in this._aRoadCamp)
        {
			if (roadProfile.m_name == name) {
				return roadProfile;
			}
		}
		
		return null;
	}

	public override void reset() {
		// reset sets the id to 1, not 0, and leaves the file names other than the area file, the
		// flags and _aRoadCamp untouched.
		this._id = 1;
		this._areaFile = string.Empty;
		this._name = string.Empty;
		this._aCamp = new ArrayList();
		this._aDungeon = new ArrayList();
		this._aMove = new ArrayList();
		this._aRoute = new ArrayList();
		this._aRecovery = new ArrayList();
	}

	public void changeWelcomeScriptId(int id) {
		// Assumes the current base is in _aCamp, since a null result would throw below. An id of
		// -1 clears the script and any other id sets it.
		AreaCampProfile campProfile = findCampProfile(ProfileSystem.m_profileUser.m_baseId);
		if (id == -1) {
			// 解除
			campProfile.clearInScript();
		}
		else {
			campProfile.setInScript(id);
		}
	}
} 
