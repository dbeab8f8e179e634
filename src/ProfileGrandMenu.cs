/*
 * Stores the grand menu contents sent by the server as a 14-slot list indexed by menu type, along
 * with new-story and payment-bonus flags. Each filled slot holds an array of ProfileGrandMenuItem.
 * setProfile resets every slot to null and then fills the types listed in aMenu. getMenuItem
 * returns the first item in a slot whose time window contains the current time. The quest counts
 * are not stored: they are read from EquestManager each time they are accessed.
 */
using System.Collections;

/// <summary>
/// グランドメニュー用プロフィール
/// </summary>
public class ProfileGrandMenu
{
	private ArrayList _aMenu = new ArrayList();		// 表示しているメニュー
	public ArrayList m_aMenu {
		get {
			return _aMenu;
		}
	}
	
	private bool _bNewStory;		// 新着ストーリー
	public bool m_bNewStory {
		get {
			return _bNewStory;
		}
	}

	public bool m_bPaymentBonus{ get; set; }

	public int m_questNum {
		get {
			return EquestManager.getInstance().getEquestNoneClearNum();
		}
	}

	public int m_questMax {
		get {
			return EquestManager.getInstance().getEquestListMax();
		}
	}

	// Constructor.
	public ProfileGrandMenu()
	{
		// Pre-filled with 14 nulls so types 0 to 13 can be indexed before any setProfile call; an
		// index of 14 or more throws.
		for (int i = 0; i < 14; i++) {
			this._aMenu.Add(null);
		}
	}

	// Server → Client
	public void setProfile(Hashtable data)
	{
		this._bNewStory = AScomp.toBoolean(data["bNewStory"]);
		this.m_bPaymentBonus = AScomp.toBoolean(data["bPaymentBonus"]);
		//グランドメニュー
		_aMenu.Clear();
		// Rebuilt on each load so a type missing from the new data reads as null and not as stale
		// items.
		for (int i = 0; i < 14; i++) {
			_aMenu.Add(null);
		}
		foreach(Hashtable wMenuList in data["aMenu"] as ArrayList) {
			ArrayList wMList = wMenuList["aList"] as ArrayList;
			// This is a direct unboxing, so the value must be a boxed int; a type outside 0 to 13
			// makes the assignment below throw.
			int wMenuType = (int)wMenuList["type"];
			ProfileGrandMenuItem[] wProf = new ProfileGrandMenuItem[wMList.Count];
			int i=0;
			foreach(Hashtable wProfItem in wMList){
				ProfileGrandMenuItem wProfileGrandMenuItem = new ProfileGrandMenuItem(wProfItem);
				wProf[i] = wProfileGrandMenuItem;
				++i;
			}
			// If the data lists the same type twice, the later entry replaces the earlier one.
			_aMenu[wMenuType] = wProf;
		}
	}
	
	public ProfileGrandMenuItem getMenuItem(int type){
		ProfileGrandMenuItem[] wMenuItemArray = _aMenu[type] as ProfileGrandMenuItem[];
		if( wMenuItemArray == null ){
			return null;
		}
		else{
			// The server's order decides which item wins when several windows are active at once.
			foreach( ProfileGrandMenuItem wMenu in wMenuItemArray){
				if( wMenu.m_bTime ){
					return wMenu;
				}
			}
			return null;
		}
	}
}

/// <summary>
/// グランドメニュー詳細用プロフィール
/// </summary>
public class ProfileGrandMenuItem
{
	private string _imageURL;
	private int _startTime;
	private int _endTime;
	
	// Constructor.
	public ProfileGrandMenuItem(Hashtable data)
	{
		// A missing image entry throws here, because ToString is called on null.
		this._imageURL = (string)data["image"].ToString();
		this._startTime = (int)data["start"];
		this._endTime = (int)data["end"];
	}
	
	public string m_imageURL{
		get{
			return _imageURL;
		}
	}
	
	public bool m_bTime{
		get{
			int wTime = ProfileSystem.getInstance().getNowEpochTime();
			// Both bounds are inclusive: with start 100 and end 200, a time of 200 is active and
			// 201 is not.
			if( wTime >= _startTime && wTime <= _endTime ){
				return true;
			}
			return false;
		}
	}
};
