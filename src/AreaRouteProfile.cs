/*
 * Holds a route between two camps. setProfile reads the id, optional level, optional boss info,
 * event flag, wave count, average level and name. The end points are not in that data: setCamp
 * fills them, and it must run after the camps are built. isRoute then matches the end pair in
 * either direction.
 */
using System.Collections;

// ルートプロフィール
public class AreaRouteProfile : ProfileBase {
	private int _id;										// ルートID
	private int _level;
	private ProfileRouteBossInfo bossInfo_;
	private int _fromId;									// 拠点Id <from>
	private int _toId;										// 拠点Id <to>
	private bool _bEvent;									// イベント発生ルート？
	private string _name;

	/// <summary>
	/// Ends start at -1, so isRoute fails for real camp ids until setCamp finds a connection. Level
	/// stays 1 when the data has no level key.
	/// </summary>
	public AreaRouteProfile() {
		this._fromId = -1;
		this._toId = -1;
		this.bossInfo_ = null;
		this._bEvent = false;
		this._level = 1;
	}

	public int m_id {
		get {
			return this._id;
		}
	}
	
	public int m_needPoint {
		get { return 0; }
	}

	public int m_level {
		get { return this._level; }
	}
	
	public ProfileRouteBossInfo m_bossInfo {
		get { return this.bossInfo_; }
	}

	public int m_fromId {
		get {
			return this._fromId;
		}
	}

	public int m_toId {
		get {
			return this._toId;
		}
	}

	public bool m_bEvent {
		get {
			return this._bEvent;
		}
	}
    
    public int m_waveNum { get; private set; }

    public int m_averageLv { get; private set; }

    public string m_name
    {
        get { return this._name; }
    }
    
    public override void setProfile(Hashtable objectData) {
		this._id = AScomp.toInt(objectData["id"]);
        // Level is overwritten only when the key is present.
        if (objectData.ContainsKey("level"))
        {
            this._level = AScomp.toInt(objectData["level"]);
        }
        // Boss info is rebuilt when present and otherwise set to null, so a reused instance does
        // not keep old boss data.
        if ( objectData["bossInfo"] != null ){
            bossInfo_ = new ProfileRouteBossInfo();
            bossInfo_.setRouteBossInfo( objectData["bossInfo"] as Hashtable );
        }
        else
        {
            bossInfo_ = null;
        }
        this._bEvent = AScomp.toBoolean(objectData["bEvent"]);
        this.m_waveNum = AScomp.toInt(objectData["waveNum"]);
        this.m_averageLv = AScomp.toInt(objectData["averageLv"]);
        this._name = AScomp.toString(objectData["name"]);
	}
	
	/// <summary>
	/// The first camp with a connection carrying this route id becomes the from end, and that
	/// connection's m_id becomes the to end. Later matches are ignored. If nothing matches, the
	/// ends keep their previous values, which are -1 on a new instance.
	/// </summary>
	public void setCamp(ArrayList aCamp) {
        foreach (AreaCampProfile campProfile in aCamp)
        {
            foreach (AreaCampConnectProfile connectProfile in campProfile.m_aConnect)
            {
                if (connectProfile.m_routeId == this._id)
                {
					this._fromId = campProfile.m_id;
					this._toId = connectProfile.m_id;
					return;
				}
			}
		}
	}
	
	public bool isRoute(int fromId, int toId){
		// For example, a route from 3 to 5 returns true for both (3, 5) and (5, 3).
		if (( this._fromId == fromId && this._toId == toId ) ||
			( this._fromId == toId && this._toId == fromId )) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Keeps the end points, level and name, and clears only the id and the boss info.
	/// </summary>
	public override void reset() {
		this._id = 0;
        this.bossInfo_ = null;
	}
} 
