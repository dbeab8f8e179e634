/*
 * Holds a route entry parsed from XML on top of AreaCampListParam. It stores the route id
 * attribute and, in order, the id attributes of the route's camp children.
 */
using System.Collections;

public class AreaRoiuteListParam : AreaCampListParam
{
	private ArrayList _aCamp;			// このルートを通っている全キャンプ
	private int _id;					// ルートのid
	
	public AreaRoiuteListParam(XMLNode xml) : base(xml) {
		
		_aCamp = new ArrayList();
		
		XMLNodeList campList = xml.elements("camp");
		int count = campList.Count;	
		// Runs i from 1 to count and reads child i - 1, so it covers every camp child. Ids are
		// stored as given, not reduced to base ids as AreaRoadProfile does.
		for (int i = 1; i <= count; ++i) {
			XMLNode childXml = campList.xml(i - 1);
			_aCamp.Add(AScomp.toInt(childXml.attribute("id")));
		}
		
		_id = AScomp.toInt(xml.attribute("id"));
	}
	
	public ArrayList m_aCamp {
		get {
			return this._aCamp;
		}
	}
	
	public int m_id{
		get {
			return this._id;
		}
	}
	
} 
