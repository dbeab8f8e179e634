/*
 * Holds an id and a type, defaulting to -1 and 3, and converts them to and from a Hashtable keyed
 * "id" and "type", so setData reads the same two keys that createNetData writes.
 */
using System.Collections;

/// <summary>
/// 
/// レジストリサイボ情報取得クラス
/// 
/// id			:レジストリアビリティのID
/// type	:属性タイプ(通常)
/// 
/// </summary>
public class AbilityResistParam
{
	
	private int _id;
	private int _type;
	
	public AbilityResistParam(int id = -1, int type = 3)
	{
		_id = id;
		_type = type;
	}

	public int m_id{ get{ return _id; } set{ _id = value; } }
	
	public int m_type{ get{ return _type; } set{ _type = value; } }
	
	public void setData(Hashtable data)
	{
		_id = AScomp.toInt(data["id"]);
		_type = AScomp.toInt(data["type"]);
	}
	public Hashtable createNetData()
	{
		Hashtable netData = new Hashtable();
		netData["id"] = _id;
		netData["type"] = _type;
		return netData;
	}
}
