/*
 * Keeps display and audio data for the field being visited: map path, recommended level, three BGM
 * ids, route and endpoint names with their icon files, and the step count that triggers battles.
 * The fields are written only by the set methods and read through the getters. setNetFieldInfo
 * unpacks a server Hashtable into mapPath and basicInfo and passes them to setMapPathAndBasicInfo,
 * which prefixes the path and copies each basicInfo entry. setMapPath changes only the path and
 * leaves all other fields as they were.
 */
using System.Collections;

/// <summary>
/// 現在行っているフィールドに関する情報
/// </summary>
public class ProfileFieldInfo
{
	protected string _mapPath;	// マップパス
	public string m_mapPath {
		get {
			return _mapPath;
		}
	}

	protected int _mapLevel;		// マップ適正LV
	public int m_mapLevel {
		get {
			return _mapLevel;
		}
	}

	protected int _bgmMain;	// 冒険BGM
	public int m_bgmMain {
		get {
			return _bgmMain;
		}
	}

	protected int _bgmBattle;	// 戦闘BGM
	public int m_bgmBattle {
		get {
			return _bgmBattle;
		}
	}

	protected int _bgmBoss;	// ボスBGM
	public int m_bgmBoss {
		get {
			return _bgmBoss;
		}
	}

	protected string _routeName;// ルート名
	public string m_routeName {
		get {
			return _routeName;
		}
	}

	protected string _fromName;	// 出発地名
	public string m_fromName {
		get {
			return _fromName;
		}
	}

	protected string _fromIconFile;	// 出発地アイコンファイル名
	public string m_fromIconFile {
		get {
			return _fromIconFile;
		}
	}

	protected string _toName;	// 目的地名
	public string m_toName {
		get {
			return _toName;
		}
	}

	protected string _toIconFile;	// 目的地アイコンファイル名
	public string m_toIconFile {
		get {
			return _toIconFile;
		}
	}

	/// <summary>
	/// Filled from the bgMaxLength key of basicInfo.
	/// </summary>
	protected int _maxParadeLength;	// バトルを発生させる歩数
	public int m_maxParadeLength {
		get {
			return _maxParadeLength;
		}
	}

	public void setMapPathAndBasicInfo(string mapPath, Hashtable basicInfo) {
		// Callers pass the bare map name; for example "field01" is stored as "map/bgInfo/field01".
		this._mapPath = @"map/bgInfo/" + mapPath;
		// [Description("マップ適正LV")]
		this._mapLevel = AScomp.toInt(basicInfo ["level"]);
		// [Description("冒険BGM")]
		this._bgmMain = AScomp.toInt(basicInfo ["bgmMain"]);
		// [Description("戦闘BGM")]
		this._bgmBattle = AScomp.toInt(basicInfo ["bgmBattle"]);
		// [Description("ボスBGM")]
		this._bgmBoss = AScomp.toInt(basicInfo ["bgmBoss"]);
		// [Description("ルート名")]
		this._routeName = (string)(basicInfo ["routeName"]);
		// [Description("出発地名")]
		this._fromName = (string)(basicInfo ["fromName"]);
		// [Description("出発地アイコンファイル名")]
		this._fromIconFile = (string)(basicInfo ["fromIconFile"]);
		// [Description("目的地名")]
		this._toName = (string)(basicInfo ["toName"]);
		// [Description("目的地アイコンファイル名")]
		this._toIconFile = (string)(basicInfo ["toIconFile"]);
		// [Description("バトルを発生させる歩数")]
		this._maxParadeLength = AScomp.toInt(basicInfo ["bgMaxLength"]);
	}

	/// <summary>
	/// Uses the same prefix as setMapPathAndBasicInfo, so paths from both methods have the same
	/// form.
	/// </summary>
	public void setMapPath(string mapPath) {
		this._mapPath = @"map/bgInfo/" + mapPath;
	}

	public void setNetFieldInfo(Hashtable fieldInfo) {
		// A missing basicInfo entry passes null, and reading its keys then throws a
		// NullReferenceException.
		this.setMapPathAndBasicInfo ((string)(fieldInfo ["mapPath"]), (Hashtable)fieldInfo ["basicInfo"]);
	}
}
