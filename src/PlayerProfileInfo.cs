/*
 * Holds one player's profile: identity, level and experience, chosen icon and title, an
 * introduction text, an inquiry number, multi-battle rank figures, and a mail address with the
 * date it was added. Values arrive either through the constructor, whose parameters all have
 * defaults, or from a parsed hashtable through setPlayerProfile, which overwrites each field it
 * reads. Both paths pass the introduction through _convText, which keeps at most its first two
 * lines. clone builds a new instance by handing the current field values back to the constructor.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;


//プレイヤ-プロフィール情報

public class PlayerProfileInfo { 

	private string	_userId;		// ユーザーID
	private string	_name;			// 名前
	private int		_level = 0;			// レベル
	private int		_honor = 0;			// 爵位
	private int		_exp = 0;			// EXP
	private int		_nextExp;		// 次のレベルまでのEXP
	private int		_charaIconId;	// 選択キャラクターアイコンID
	private int		_titleId;		// プロフィールタイトルID
	private bool	_bBlock = false;		// 遊べるかフラグ
	private string	_introduction; 	//紹介文
	/// <summary>
	/// Only the m_bReopenBlock setter assigns this; the constructor and setPlayerProfile leave it
	/// as it is.
	/// </summary>
	private bool    _bReopenBlock;    //紹介文閲覧制限
	private uint    _inquiryId;       //お問い合わせ識別番号
	private int    _multiLevel;       //マルチバトルランク
	private int    _multiExp;         //マルチバトルランク経験値
	private int    _multiExpNext;     //マルチバトルランク 次のレベルまで
	private int    _multiBattlePoint; //マルチバトルランクポイント
	private int    _multiLevelLimit;  //マルチバトルランク上限

	/// <summary>
	/// Set by the constructor and by setPlayerProfile, and writable from outside like any public
	/// field.
	/// </summary>
	public string m_mailAddress;

	//set:初期化時のみ
	//initialize
	public PlayerProfileInfo(string userId = "",string name = "", int level = 0, int honor = 0, int exp = 0, 
	                      	int nextExp = 0, int charaIconId = 0, int titleId = 0, bool bBlock = false,string introduction = "",
	                       uint inquiryId = 0, int multiLevel = 0, int multiExp = 0, int multiExpNext = 0,
	                       int multiBattlePoint = 0, int multiLevelLimit = 0, string mailAddress = "", string mailAdded = ""
	                       
	                      ) {
		_userId			= userId;
		_name 			= name;
		_level			= level;
		_honor			= honor;
		_exp			= exp;
		_nextExp 		= nextExp; 
		_charaIconId	= charaIconId; 
		_titleId		= titleId;
		_bBlock			= bBlock;
		// A null introduction makes the regex replace inside _convText throw; the default empty
		// string passes through unchanged.
		_introduction   = _convText(introduction);
		_inquiryId		= inquiryId;
		
		// マルチバトル
		_multiLevel			= multiLevel;
		_multiExp			= multiExp;
		_multiExpNext		= multiExpNext;
		_multiBattlePoint	= multiBattlePoint;
		_multiLevelLimit	= multiLevelLimit;

		m_mailAddress = mailAddress;
		// Takes an already formatted date string, whereas setPlayerProfile builds it from epoch
		// seconds through setMailAddedDate.
		m_mailAdded = mailAdded;
	}

	
	public string m_userId {
		get {
			return _userId;
		} 	
	} 

	public string m_name { 
		get { 
			return _name; 
		} 	
	} 

	public int m_level { 
		get {
			return _level; 
		} 
	} 

	public int m_honor { 
		get { 
			return _honor; 
		} 
	} 

	public int m_exp { 
		get { 
			return _exp;
		} 
	} 
	
	public int m_nextExp { 
		get { 
			return _nextExp;
		} 
	} 
	//setゲッター
	public int m_charaIconId { 
		set { 
			_charaIconId = value;
		} 
		get { 
			return _charaIconId; 
		} 
	} 

	public int m_titleId {  
		set { 
			_titleId = value; 
		} 
		get { 
			return _titleId; 
		} 
	} 

	public bool m_bBlock { 
		get { 
			return _bBlock;
		} 
	} 
	
	public string m_introduction { 
		set { 
			// The setter shortens the text to two lines in the same way the constructor does.
			_introduction = _convText( value);
		} 
		get { 
			return _introduction; 
		} 
	} 

	public bool m_bReopenBlock { 
		set { 
			_bReopenBlock = value;
		} 
		get { 
			return _bReopenBlock;
		} 
	} 

	public uint m_inquiryId { 
		get { 
			return _inquiryId; 
		} 
	} 

	public int m_multiLevel{ 
		get { 
			return _multiLevel; 
		} 
	} 

	public int m_multiExp{ 
		get { 
			return _multiExp; 
		} 
	} 

	public int m_multiExpNext{ 
		get { 
			return _multiExpNext; 
		} 
	} 

	public int m_multiBattlePoint { 
		get { 
			return _multiBattlePoint; 
		} 
	} 

	public int m_multiLevelLimit { 
		get { 
			return _multiLevelLimit; 
		} 
	} 

	/// <summary>
	/// Stays null after setPlayerProfile when mailAdded converts to 0.
	/// </summary>
	public string m_mailAdded{get;private set;}
	/// <summary>
	/// Treats epochTime as Unix seconds and turns them into a local date; for example, 86400 is
	/// 1970-01-02 00:00 UTC, which shows as 1970/01/02 east of UTC and 1970/01/01 in zones behind
	/// it. In the format string, "/" is replaced by the current culture's date separator.
	/// </summary>
	public void setMailAddedDate(int epochTime){
		DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    	date = date.AddSeconds(epochTime).ToLocalTime();
    	m_mailAdded = date.ToString("yyyy/MM/dd");
	}

	//プロフィール情報をXMLから取得する
	public void setPlayerProfile( Hashtable obj ) {
		// The direct (string) casts keep a missing key as null but throw if the value is not a
		// string.
		_userId			= (string)obj["profileUserId"];
		_name			= (string)obj["name"];
		_level			= AScomp.toInt( obj[ "level" ] );
		_honor			= AScomp.toInt( obj[ "honor" ] );
		_charaIconId	= AScomp.toInt( obj[ "charaIcon" ] );
		_charaIconId	= AScomp.toInt( obj[ "charaIcon" ] );
		_titleId		= AScomp.toInt( obj[ "titleId"] );
		_exp			= AScomp.toInt( obj[ "exp"] );
		_nextExp		= AScomp.toInt( obj[ "nextExp"]);
		// Convert.ToBoolean gives false for null, parses "true" and "false" strings, and throws on
		// other strings.
		_bBlock			= Convert.ToBoolean(obj[ "bBlock"]);
		// This key must hold a string, because as yields null for anything else and _convText does
		// not accept null.
		_introduction   = _convText(obj["introduction"] as string);
		_inquiryId		= AScomp.toUint( obj["inquiryId"]);
		
		// マルチバトル
		_multiLevel			= AScomp.toInt( obj["multiLevel"]);
		_multiExp			= AScomp.toInt( obj["multiExp"]);
		// The server keys are nextMultiExp and limitMultiLv, not the field names.
		_multiExpNext		= AScomp.toInt( obj["nextMultiExp"]);
		_multiBattlePoint	= AScomp.toInt( obj["multiBattlePoint"]);
		_multiLevelLimit	= AScomp.toInt( obj["limitMultiLv"] );

		m_mailAddress		= AScomp.toString(obj["mailAddress"]);
		// Cleared first so that a profile without a date does not keep the date from an earlier
		// call.
		m_mailAdded = null;
		if(AScomp.toInt(obj["mailAdded"]) != 0){
			setMailAddedDate(AScomp.toInt(obj["mailAdded"]));
		}
		
	}

	//クローン
	public PlayerProfileInfo clone() {

		PlayerProfileInfo clone = new PlayerProfileInfo(
			_userId, 
			_name, 
			_level, 
			_honor,
			_exp, 
			_nextExp, 
			_charaIconId,
			_titleId, 
			_bBlock, 
			_introduction,
			_inquiryId,
			
			// マルチバトル
			_multiLevel,
			_multiExp,
			_multiExpNext,
			_multiBattlePoint,
			_multiLevelLimit,
			m_mailAddress,
			m_mailAdded

		);

		return clone;
	} 





	//表示テキスト（紹介文）を改行コードによって[2行分以下まで]短くして「ポップアップ」や「選択決定」に
	//　テキストを引き渡す。
	private string _convText( string srcText ) {
		// Every \r becomes \n, so a lone \r also counts as a line break in the split below.
		Regex reg = new Regex("\r");
		srcText = reg.Replace(srcText, "\n");
		ArrayList txtArray = new ArrayList( srcText.Split( '\n' ));
		// Text with at most one break is returned as is; "a\nb\nc" becomes "a\nb", and "a\nb\n"
		// also becomes "a\nb" because the trailing break yields a third, empty part.
		if( txtArray.Count > 2 ) {
			srcText = txtArray[0] + "\n" + txtArray[1];
		}

		return srcText;
	}



}//クラス終わり
