/*
 * Two data holders for profile titles. TitleInfo reads one master entry from a hashtable whose
 * keys carry an @ prefix, and PlayerProfileTitleData describes a title the player owns. A
 * PlayerProfileTitleData is filled either in two steps, setTitleInfo from a TitleInfo followed by
 * setGetTitleTime for the date, or all at once from a single hashtable through setTitleData.
 */
using System.Collections;


//プレイヤ-プロフィール所有タイトルデータ、タイトル情報

//所有タイトルデータ
//　取得タイトルリスト画面やタイトル選択画面に引き渡し、表示
//　各種データにあたる

public class PlayerProfileTitleData {
	
	private int 		_titleId;
	private string 		_titleName;
	private string 		_nameKana;
	private int			_getDate;
	
	public PlayerProfileTitleData() {

	}

	public int m_TitleId { 
		get { 
			return _titleId; 
		} 
	} 
	
	public string m_TitleName { 
		get { 
			return _titleName; 
		} 
	} 
	
	public int m_GetTime { 
		get {
			return _getDate; 
		} 
	} 
	
	public string  m_Kana { 
		get { 
			return _nameKana; 
		} 
	} 

	//　もとマスターデータのタイトル情報を取得する
	public void setTitleInfo( TitleInfo info ) {
		// Copies id, name and kana only; the master comment is not carried over, and the date
		// stays unset until setGetTitleTime runs.
		_titleId 	= info.m_id;
		_titleName 	= info.m_title;
		_nameKana 	= info.m_kana;
	}
	
	//　取得日をセットする
	public void setGetTitleTime( Hashtable obj ) {
		_getDate	= AScomp.toInt( obj["getDate"] );
	}

	//すべてのデータを取得
	public void setTitleData( Hashtable obj ) {
		_titleId 	= AScomp.toInt( obj["id"] ); 
		_titleName 	= (string)obj["name"]; 
		_nameKana 	= (string)obj["kana"]; 
		// getDate is stored as the raw integer and exposed unchanged through m_GetTime.
		_getDate	= AScomp.toInt( obj["getDate"] );
	}
	
}


//タイトルマスター
public class TitleInfo {
	
	private int		_id;
	private string	_title;
	private string	_kana;
	private string _comment;
	
	//　xmlオブジェクトを受け取り数値をセット
	//initialize
	public TitleInfo( Hashtable xmlObject ) {
		_id 		= AScomp.toInt( xmlObject["@id"] );
		_title		= (string)xmlObject["@title"]; 
		_kana		= (string)xmlObject["@kana"];
		_comment 	= (string)xmlObject["@comment"];
	}
	
	public int m_id { 
		get { 
			return _id; 
		} 
	} 
	
	public string m_title { 
		get { 
			return _title; 
		} 
	} 
	
	public string m_kana { 
		get { 
			return _kana; 
		} 
	} 

	public string m_comment { 
		get { 
			return _comment; 
		} 
	} 
}
