/*
 * One item inside a present: an ItemSpecNum with category, id and count, or a monster species id.
 * setXML reads these; when a monster entry exists, the spec is replaced by the one for id 589828
 * and _monsterId takes speciesId. PresentHistoryList uses that non-zero id to show a monster row
 * instead of an item row. setDummy writes the plain item layout.
 */
using System.Collections;
using pumpkin.xml;


public class PresentItemInfo {


	protected ItemSpecNum	_item;							// プレゼント情報
	protected int _monsterId;							// モンスター
	
	
	// コンストラクタ
	public PresentItemInfo() 	{
		_item = null;
		// 0 means the entry is an ordinary item, not a monster.
		_monsterId = 0;
	}
	
	// アイテム情報をXMLより取得
	public void setXML(Hashtable infoObj) {	
		_item = new ItemSpecNum(null, 0);	
		
		ItemSpec sp = new ItemSpec(AScomp.toInt( infoObj["category"] ),AScomp.toInt( infoObj["id"] ));
		_item.item = sp;
		_item.num = AScomp.toInt( infoObj["num"] );
		// Reset so an instance that is filled again does not keep an earlier monster id.
		_monsterId = 0;
		
		if( infoObj["monster"] != null ) {
			// モンスター
			sp = ItemSpec.getSpecFromId(589828);
			_item.item = sp;
			// "monster" must be a Hashtable, or as yields null and the index throws; num keeps the
			// value read above.
			_monsterId = AScomp.toInt( (infoObj["monster"] as Hashtable)["speciesId"] );
		}
	}
	
	// テストデータ取得
	public static void setDummy(Hashtable infoObj,int itemid){
		if( infoObj == null){
			infoObj = new Hashtable();
		}
		var sp = ItemSpec.getSpecFromId(itemid);
		infoObj["category"] = sp.m_category;
		infoObj["id"] = sp.m_id;
		infoObj["num"] = 1;
		// A null monster makes setXML take the plain item path.
		infoObj["monster"] = null;
	}
	
	public ItemSpecNum m_item { 
		get {
			return _item; 
		} 
		set { 
			_item = value; 
		} 
	} 
	
	public int m_monsterId { 
		get {
			return _monsterId; 
		} 
		set { 
			_monsterId = value; 
		} 
	} 
	
}//クラス終わり
