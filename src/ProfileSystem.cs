/*
 * Holds the profile data sent by the server. setLoginProfile and setSystemProfile fill it in, and
 * reset returns it to its state before login. Through partial methods, reset also rebuilds the
 * resume and map parts, and login prepares the multiplayer resume saver. Current time is the last
 * server time plus the seconds elapsed on the device since it arrived. System switches are a table
 * of int ids; the server list replaces it, and setSystemSwitch can change single ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プロフィール一式の置き場(シングルトン)。サーバから受け取ったユーザー・システム情報を持つ。
/// 戦闘の再開データは ProfileSystem.Resume.cs、拠点一覧・作戦会議は ProfileSystem.Map.cs
/// </summary>
public partial class ProfileSystem
{
	/// <summary>
	/// Created on first use and never cleared, so reset() is the only way back to a fresh state.
	/// </summary>
	private static ProfileSystem _inscance = null;
	public static ProfileSystem getInstance()
	{
		if( _inscance == null )
		{
			_inscance = new ProfileSystem();
		}
		return _inscance;
	}

	// システムスイッチID
	public const int SW_ID_CHURCH_MAP_IMAGE_SETTING = 15;
	public const int SYS_SWITCH_SPECIAL_SKILLATTACK = 16;
	public const int SYSTEM_SWITCH_POWER_VIEW = 17;
	public class InitSystemSwitch
	{
		public const int Gem = 18;
	}

	/// <summary>
	/// These four are static. reset() resets only m_profileUser and leaves the other three as they
	/// are.
	/// </summary>
	public static ProfileUser m_profileUser = new ProfileUser();
	public static ProfileItemDataManager m_pItemDataManager = new ProfileItemDataManager();
	public static ProfileBattle m_profileBattle = new ProfileBattle();
	public static ProfileJourneyResult m_profileJourneyResult = new ProfileJourneyResult();

	public ProfileExpedition m_profileExpedition { get; private set; }
	public ProfileLoginBonus m_profileLoginBonus { get; private set; }
	public ProfileGrandMenu m_profileGrandMenu { get; private set; }
	public ProfileInformation m_profileInformation { get; private set; }
	public ProfileMission m_mission { get; private set; }
	public List<AreaJumpingCost> m_areaJumpingCostList { get; private set; }

	public bool m_bInitialize;
	public bool m_bLogin;
	public bool m_bAllMonsterRecieve;
	public bool m_bWingMoveIn;
	public bool m_bExploration;
	public bool m_bAreaMove;
	public bool m_bTutorialPatchEnd;
	public bool m_bNetRetryCancelToTitle;
	public int m_resumeType;
	public uint m_inquiryId;
	public int m_firstPatchVersion;
	public int m_timezoneOffsetSec;
	public int m_loginWaitingSec { get; private set; }

	// NetTaskGetURL で受け取るURL
	public string m_backupUrl;
	public string m_backupRegistUrl;
	public string m_resourceBundleUrl;
	public string m_contactUrl;
	public string m_webinfoUrl;
	public string m_helpUrl;
	public string m_agreeUrl;
	public string m_legallyUrl;
	public string m_creditUrl;
	public string m_licenseUrl;
	public string m_rsettlementUrl;
	public string m_eIconUrl;
	public string m_inquiryMailAddress;

	/// <summary>
	/// Keys are boxed ints with bool values, and isSystemSwitch looks them up by int.
	/// </summary>
	private Hashtable _hSystemSwitch = new Hashtable();
	// サーバ時刻と、それを受け取った時の端末時刻(秒)
	private int _serverTime;
	/// <summary>
	/// Device time in Unix seconds when _serverTime arrived.
	/// </summary>
	private double _serverTimeReceived;

	private ProfileSystem()
	{
		// Running reset here creates every sub-profile, including those of the partial parts.
		reset();
	}

	// ProfileSystem.Resume.cs / ProfileSystem.Map.cs
	partial void _resetResume();
	partial void _onLoginResume();
	partial void _resetMap();

	// ログインでユーザー情報一式を受け取った
	public void setLoginProfile( Hashtable data )
	{
		// The inquiry id is taken before the user profile is filled in.
		m_inquiryId = AScomp.toUint( data[ "inquiryId" ] );
		m_profileUser.setProfile( data );
		m_bLogin = true;
		_onLoginResume();
	}

	// ログイン前の状態に戻す
	public void reset()
	{
		m_profileUser.reset();
		m_profileExpedition = new ProfileExpedition();
		m_profileLoginBonus = new ProfileLoginBonus();
		m_profileGrandMenu = new ProfileGrandMenu();
		m_profileInformation = new ProfileInformation();
		m_mission = new ProfileMission();
		_hSystemSwitch = new Hashtable();
		m_bLogin = false;
		m_bAllMonsterRecieve = false;
		m_resumeType = 0;
		m_inquiryId = 0;
		// Zero makes getNowEpochTime use the device clock until the server time arrives again.
		_serverTime = 0;
		m_areaJumpingCostList = new List<AreaJumpingCost>();
		_resetResume();
		_resetMap();
	}

	// 毎フレーム
	public void control()
	{
	}

	//----------------------------------------
	// 時刻
	//----------------------------------------
	private static double _nowSec()
	{
		// Seconds since the Unix epoch in UTC, with the fractional part.
		return ( DateTime.UtcNow - new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ) ).TotalSeconds;
	}

	public void setServerTime( int epochSec )
	{
		_serverTime = epochSec;
		_serverTimeReceived = _nowSec();
	}

	// 現在時刻(サーバ時刻基準のUNIX秒。サーバ時刻を受け取る前は端末時刻)
	public int getNowEpochTime()
	{
		// A server time of 0 is treated as not yet received.
		if( _serverTime == 0 )
		{
			return (int)_nowSec();
		}
		// If server time 1,000,000 arrived at device time 500.0 and the device now reads 530.4,
		// this gives 1,000,000 + 30 = 1,000,030. Changing the device clock shifts the elapsed
		// part.
		return _serverTime + (int)( _nowSec() - _serverTimeReceived );
	}

	//----------------------------------------
	// システム情報
	//----------------------------------------
	public void setSystemProfile( Hashtable data )
	{
		if( data == null ) return;
		// Every key is optional; keys that are missing keep their current values.
		if( data.ContainsKey( "serverTime" ) ) setServerTime( AScomp.toInt( data[ "serverTime" ] ) );
		if( data.ContainsKey( "timezoneOffsetSec" ) ) m_timezoneOffsetSec = AScomp.toInt( data[ "timezoneOffsetSec" ] );
		if( data.ContainsKey( "bNetRetryCancelToTitle" ) ) m_bNetRetryCancelToTitle = AScomp.toBoolean( data[ "bNetRetryCancelToTitle" ] );
		// Replaces the whole switch table. A value that is not a list is ignored.
		if( data[ "aSystemSwitch" ] is ArrayList ) varifySystemSwitch( data[ "aSystemSwitch" ] as ArrayList );
		if( data[ "grandMenu" ] is Hashtable ) m_profileGrandMenu.setProfile( data[ "grandMenu" ] as Hashtable );
		if( data[ "expedition" ] is Hashtable ) m_profileExpedition.setProfile( data[ "expedition" ] as Hashtable );
	}

	public void setLoginWaitingSec( int sec )
	{
		m_loginWaitingSec = sec;
	}

	// システムスイッチ: サーバから届いたONのIDの一覧で置き換える
	public void varifySystemSwitch( ArrayList aSwitch )
	{
		// Every switch not listed ends up off; a null list turns all of them off.
		_hSystemSwitch = new Hashtable();
		if( aSwitch == null ) return;
		foreach( object id in aSwitch )
		{
			// Converting to int makes the keys match the int lookups in isSystemSwitch.
			_hSystemSwitch[ AScomp.toInt( id ) ] = true;
		}
	}

	public bool isSystemSwitch( int id )
	{
		// An id that is missing, or one set false, reads as off.
		return _hSystemSwitch.ContainsKey( id ) && (bool)_hSystemSwitch[ id ];
	}

	public bool isSystemSwitch( Enum id )
	{
		// ProfileExtInfo.Switch.ParadePowerView converts to 17 and is checked as that id.
		return isSystemSwitch( Convert.ToInt32( id ) );
	}

	public void setSystemSwitch( int id, bool bOn )
	{
		// Holds only until the next varifySystemSwitch or reset replaces the table.
		_hSystemSwitch[ id ] = bOn;
	}

	public bool isClearMission( int missionId )
	{
		return m_mission.isClearMission( missionId );
	}

	// 陣形生成時のワープゲート利用料金
	public void addJumpingCost( AreaJumpingCost cost )
	{
		// Only grows; reset is what empties it.
		m_areaJumpingCostList.Add( cost );
	}

	//----------------------------------------
	// ログインボーナス
	//----------------------------------------
	public void setLoginBonus( Hashtable data )
	{
		if( data == null ) return;
		// The new bonus is filled before it is assigned, so if setProfile throws, the old bonus
		// stays. Null data also keeps it.
		ProfileLoginBonus bonus = new ProfileLoginBonus();
		bonus.setProfile( data );
		m_profileLoginBonus = bonus;
	}

	public void clearLoginBonus()
	{
		// An empty bonus object, not null, so readers need no null check.
		m_profileLoginBonus = new ProfileLoginBonus();
	}
}
