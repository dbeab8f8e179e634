/*
 * Holds a named road read from one route element of the area XML. It keeps the base ids of the
 * camps the road passes, in document order.
 */
using System.Collections;

public class AreaRoadProfile : ProfileBase {
	private int _id;										// ルートID
	private string _name;									// ルート名
	private ArrayList _aCampId = null;						// 拠点リスト
		
	public AreaRoadProfile() {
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
	}

	public ArrayList m_aCampId {
		get {
			return this._aCampId;
		}
	}

	public void setXmlProfile(XMLNode routeXml) {
		this._id = AScomp.toInt(routeXml.attribute("id"));
		this._name = AScomp.toString(routeXml.attribute("name"));
		
		this._aCampId = new ArrayList();
		XMLNodeList campList = routeXml.elements("camp");
		
		int count = campList.Count;
		for (int i = 0;i < count; i++) {
			XMLNode childXml = campList[i] as XMLNode;
			
			// Each camp id attribute is a full place id, and only its base id part is stored.
			int placeId = AScomp.toInt(childXml.attribute("id"));
			PlaceSpec spec = PlaceSpec.getSpecFromId(placeId);
			this._aCampId.Add(spec.baseId);
		}
	}

	/// <summary>
	/// Clears id and camps but leaves the name as it was.
	/// </summary>
	public override void reset() {
		this._id = 0;
		this._aCampId = new ArrayList();
	}
} 
