/*
 * Describes a destination reached by moving out of the current area: the target world, area and
 * camp ids, display name, icon, dashboard title, and whether to keep the same BGM. setProfile
 * reads these from a Hashtable, and reset restores zero and empty values.
 */
using UnityEngine;
using System.Collections;

public class AreaMoveProfile : ProfileBase {
	private int _id;											// 移動先id
	private int _worldId;										// 移動先ワールドid
	private int _areaId;										// 移動先エリアid
	private int _campId;										// 移動先キャンプid
	private string _areaName;									// エリア名
	private string _icon;										// アイコン・Swf
	private string _title;										// ダッシュボード表示用キャンプ名
	private bool _bSameBgm = false;								// 同じBGMを流すかどうか

	public AreaMoveProfile() {
		
	}

	public int m_id {
		get {
			return this._id;
		}
	}

	public int m_worldId {
		get {
			return this._worldId;
		}
	}

	public int m_areaId {
		get {
			return this._areaId;
		}
	}

	public int m_campId {
		get {
			return this._campId;
		}
	}

	public string m_areaName {
		get {
			return this._areaName;
		}
	}

	public string m_icon {
		get {
			return this._icon;
		}
	}

	public string m_title {
		get {
			return this._title;
		}
	}

	public bool m_bSameBgm {
		get {
			return this._bSameBgm;
		}
	}

	public override void setProfile (Hashtable objectData) {
		this._id = AScomp.toInt(objectData["id"]);
		this._worldId = AScomp.toInt(objectData["worldId"]);
		this._areaId = AScomp.toInt(objectData["areaId"]);
		this._campId = AScomp.toInt(objectData["campId"]);
		this._areaName = (string)objectData["areaName"];
		this._icon = (string)objectData["icon"];
		this._title = (string)objectData["title"];
		// Unlike the other keys, bSameBgm is read through ASutil.GetHash before being converted to
		// a boolean. The field stays false until setProfile sets it.
		this._bSameBgm = AScomp.toBoolean(ASutil.GetHash(objectData, "bSameBgm"));
	}

	public override void reset () {
		this._id = 0;
		this._worldId = 0;
		this._areaId = 0;
		this._campId = 0;
		this._areaName = string.Empty;
		this._icon = string.Empty;
		this._title = string.Empty;
		this. _bSameBgm = false;
	}
} 
