/*
 * One delivered present: id, name, request code, a multi flag, a date in epoch seconds, and a list
 * of PresentItemInfo entries. setXML fills it from a parsed hashtable and builds one
 * PresentItemInfo for each element of aInfo. setDummy writes random test values into a hashtable
 * with the same keys, so that table can be passed to setXML. Properties give read and write access
 * to every field.
 */
using System.Collections;
using pumpkin.xml;


//納品したプレゼントの情報

public class PresentInfo {


	protected int _id;							// 識別ID
	protected string _name;						// プレゼント名
	protected string _requestCode;				// 納品コード
	protected bool _multiFlag;					// 複した納品するかのフラグ
	protected int _date;						// 納品日
	protected ArrayList _itemInfo;				// 納品アイテム情報(最大3種類)
	
	
	// コンストラクタ
	public PresentInfo() 	{
		// -1 means not loaded; _itemInfo stays null until setXML, which is why readers check it
		// for null.
		_id = -1;
		_itemInfo = null;
	}
	
	// プレゼント情報をXMLより取得
	public void setXML(Hashtable infoObj) {		
		_id = AScomp.toInt( infoObj["presentId"] );
		_name = (string)infoObj["name"];
		_requestCode = (string)infoObj["requestCode"];
		_multiFlag = System.Convert.ToBoolean(infoObj["multiFlag"]);
		_date = AScomp.toInt(infoObj["date"]);
		
		// A fresh list on each call means repeated setXML calls never pile up items; it stays
		// empty when aInfo is absent.
		_itemInfo = new ArrayList();
		if ( infoObj["aInfo"] != null ) {
			// aInfo must be an ArrayList of Hashtables; anything else makes the cast or the loop
			// throw.
			foreach( Hashtable sObj in infoObj["aInfo"] as ArrayList ) {
				PresentItemInfo pii = new PresentItemInfo();
				pii.setXML( sObj );
				_itemInfo.Add( pii );
			}
		}
	}
	
	// テストデータ取得
	public static void setDummy(Hashtable infoObj){
		// Results are seen only through a table the caller passes; when the argument is null,
		// values go into a local table that is then dropped.
		if( infoObj == null){
			infoObj = new Hashtable();
		}
		infoObj["presentId"] = ZnRandom.globalInstance().getRange16(1,32);
		infoObj["name"] = Printf.printf("仮プレゼント%d",infoObj["presentId"]);
		
		// The lowest bit of a random draw picks either an ASCII or a non-ASCII request code, the
		// two cases the history list's first-character check separates.
		if( (ZnRandom.globalInstance().getRange16(0,31) & 0x0001) !=0 ){
			infoObj["requestCode"] = "aaaabbbbcccc";
		}else{
			infoObj["requestCode"] = "ああああ";
		}

		infoObj["name"] = "テストアイテム";
		infoObj["multiFlag"] = true;
		// Stamps the current epoch time, so the dummy appears as delivered now.
		infoObj["date"] = ProfileSystem.getInstance().getNowEpochTime();
		
		var aInfo = new ArrayList();
		var item = new Hashtable();
		
		// その1
		PresentItemInfo.setDummy(item,0);    // 道具
		aInfo.Add( item );

		// その2
		if( (ZnRandom.globalInstance().getRange16(0,31) & 0x0001) !=0 ){
			item = new Hashtable();
			PresentItemInfo.setDummy(item,0);  // 道具
			aInfo.Add( item );
		}

		// その3
		if ((ZnRandom.globalInstance().getRange16(0,31) & 0x0001) !=0) {
			item = new Hashtable();
			PresentItemInfo.setDummy(item,1);     //モンスター
			aInfo.Add( item );
		}

		infoObj["aInfo"] = aInfo;
	}

	
	public int m_id { 
		get {
			return _id; 
		} 
		set { 
			_id = value; 
		} 
	} 

	public string m_name { 
		get {
			return _name; 
		} 
		set { 
			_name = value; 
		} 
	} 

	public string m_requestCode { 
		get { 
			return _requestCode; 
		} 
		set { 
			_requestCode = value; 
		} 
	} 

	public int m_date { 
		get { 
			return _date; 
		} 
		set { 
			_date = value; 
		} 
	} 

	public bool m_multiFlag { 
		get { 
			return _multiFlag; 
		} 
		set { 
			_multiFlag = value; 
		} 
	} 
	  
	public ArrayList m_itemInfo { 
		get { 
			return _itemInfo; 
		} 
		set { 
			_itemInfo = value; 
		} 
	} 
}//クラス終わり
