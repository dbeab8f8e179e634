/*
 * Holds one dungeon entry of an area map. setProfile decodes the numeric id into a PlaceSpec
 * through PlaceSpec.getSpecFromId and stores name, condition, icon and type. m_place hands out a
 * clone so the stored place cannot be changed through it, and m_id is that place's base id.
 */
using System.Collections;
using UnityEngine;

// ダンジョンプロフィール
public class AreaDungeonProfile : ProfileBase
{
	private PlaceSpec _place = null;												// 拠点Id
	private string _iconFile;												// アイコンファイル
	private string _name;													// 拠点名
	private int _condition;													// 出現条件
	private int _type;
	
	public AreaDungeonProfile() { }
	
	public PlaceSpec m_place {
        // _place starts as null, so reading this or m_id before setProfile or reset throws.
        get { return this._place.clone(); }
	}

	public int m_id {
		get {
			return this._place.baseId;
		}
	}
	
	public string m_iconFile {
		get {
			return this._iconFile;
		}
	}
	
	public string m_name {
		get {
			return this._name;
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
	
	public int m_type {
        get { return this._type; }
    }

    public override void setProfile(Hashtable objectData)
    {
		this._place = PlaceSpec.getSpecFromId(AScomp.toInt(objectData["id"]));
		this._name = (string)objectData["name"];
		this._condition = AScomp.toInt(objectData["condition"]);
		this._iconFile = (string)objectData["icon"];
		this._type = AScomp.toInt(objectData["type"]);
	}
	
    public override void reset()
    {
        // Uses -1 for world, area and base to mean no place. Icon and type keep their old values.
        this._place = new PlaceSpec(-1, -1, -1);
        this._name = string.Empty;
        this._condition = 0;
    }

} 
