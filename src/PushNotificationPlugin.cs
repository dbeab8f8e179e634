using UnityEngine;
using System.Collections;
using System;

#if UNITY_ANDROID

public class PushNotificationPlugin : MonoBehaviour 
{
	private static PushNotificationPlugin _this;

	// コールバック
	public delegate void VoidCallback();

	// ローカル通知の種類 (登録 ID)
	public enum ELocalPushMsgType { BOOST_SP_REPLAY = 1 }
	// 指定 ID: スタミナ回復の通知は BOOST_SP_REPLAY と同じもの
	public enum ENUM_DESIGNATED_ID { STAMINA = ELocalPushMsgType.BOOST_SP_REPLAY }

	// UTC
	private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); 
	
	private static bool isShowLog = false;

	private static string _deviceToken 				  = string.Empty;
	private static VoidCallback _cbRegistredDeviceToken = null;

	private static AndroidJavaObject _localPushNotifPlugin = null;
	private static AndroidJavaObject _remotePushNotifPlugin = null;

	public static string m_deviceToken {
		get{
			return _deviceToken;
		}
	}

	void Awake() {
		_this = this;
		
		_localPushNotifPlugin = new AndroidJavaObject ("jp.co.cydanex.pushnotificationplugin.LocalPushNotificationPlugin");			// ローカルプラグインの初期化
		ClearReceivedLocalPushNotification ();
		
		_remotePushNotifPlugin = new AndroidJavaObject ("jp.co.cydanex.pushnotificationplugin.GcmRegister");				// リモートプラグインの初期化
		_remotePushNotifPlugin.CallStatic ("ShowLog", isShowLog);
	}

	public static void RegisterForNotification(VoidCallback cb = null)
	{
		Debug.Log("@PUSH@ RegisterForNotification:");
		_cbRegistredDeviceToken = cb;
		if(_remotePushNotifPlugin == null) return;
		
		string registId = _remotePushNotifPlugin.CallStatic<string>("GetRegistrationId");
		if(isShowLog) Debug.Log("@REMOTE PUSH@ registId=" + registId);
		
		if(string.IsNullOrEmpty(registId)){
			_remotePushNotifPlugin.CallStatic("Register", _this.name);
		}
		else{
			_this.CallbackRegistId(registId);
		}
	}

	internal void CallbackRegistId(string token)
	{
		_deviceToken = token;
		if(isShowLog) Debug.Log("@REMOTE PUSH@ DeviceToken:[" + _deviceToken + "]");
		
		if(_cbRegistredDeviceToken != null)
			_cbRegistredDeviceToken();
		
		_cbRegistredDeviceToken = null;
	}

	// ローカル通知登録メソッド
	public static void RegistLocalPushNotification(int registId, DateTime fireDate, string title, string message) 
	{
		if(isShowLog) Debug.Log("@PUSH@ RegistLocalPushNotification:" + registId);

		// 通知を予約中なら、前の通知を止めて、登録
		if (IsRegisteredLocalPushNotification(registId)) {
			UnregistLocalPushNotification (registId);
		}
		if(_localPushNotifPlugin == null) return;
		double ms = (fireDate.ToUniversalTime() - UNIX_EPOCH).TotalMilliseconds;
		_localPushNotifPlugin.CallStatic("RegistLocalPushNotification", registId, (long)ms, title, message);
	}

	public static ArrayList GetRegisteredLocalPushNotificationIds() 
	{
		if(isShowLog) Debug.Log("@PUSH@ GetRegisteredLocalPushNotificationIds:");
		ArrayList registIds = new ArrayList();
		
		if(_localPushNotifPlugin == null) return null;
		
		string registIdArrString = _localPushNotifPlugin.CallStatic<string>("GetRegisteredLocalPushNotificationIds");
		string[] registIdArr = registIdArrString.Split(new char[]{','});
		
		foreach(string registId in registIdArr){
			if(registId == string.Empty) continue;
			try{
				if(isShowLog) Debug.Log("GET REGISTERED " + registId);
				registIds.Add(int.Parse(registId));
			}catch(Exception){}
		}
		
		return registIds;
	}

	// ローカル通知予約確認
	public static bool IsRegisteredLocalPushNotification(int registId) 
	{
		if(isShowLog) Debug.Log("@PUSH@ IsRegisteredLocalPushNotification:" + registId);

		if(_localPushNotifPlugin == null) return false;
		return (bool)_localPushNotifPlugin.CallStatic<bool>("IsRegisteredLocalPushNotification", registId);		
	}

	// ローカル通知削除
	public static void UnregistLocalPushNotification(int registId) 
	{
		if(isShowLog) Debug.Log("@PUSH@ UnregistLocalPushNotification:" + registId);

		if(_localPushNotifPlugin == null) return;

		_localPushNotifPlugin.CallStatic("UnregistLocalPushNotification", registId);
	}

	public static ArrayList GetReceivedLocalPushNotificationIds()
	{
		if(isShowLog) Debug.Log("@PUSH@ GetReceivedLocalPushNotificationIds:");
		ArrayList receivedIds = new ArrayList();
		
		if(_localPushNotifPlugin == null) return null;
		
		string receivedIdArrString = _localPushNotifPlugin.CallStatic<string>("GetReceivedLocalPushNotificationIds");
		string[] receivedIdArr = receivedIdArrString.Split(new char[]{','});
		
		foreach(string receivedId in receivedIdArr){
			if(receivedId == string.Empty) continue;
			try{
				if(isShowLog) Debug.Log("GET RECEIVED:" + receivedId);
				receivedIds.Add(int.Parse(receivedId));
			}catch(Exception){}
		}
		
		return receivedIds;
	}
	
	public static void ClearReceivedLocalPushNotification()
	{
		if(isShowLog) Debug.Log("@PUSH@ ClearReceivedLocalPushNotification:");
		if(_localPushNotifPlugin == null) return;
		
		_localPushNotifPlugin.CallStatic("ClearReceivedLocalPushNotification");
	}
	
	public static bool IsEnablePushNotification(){
		return false;
	}

	public static void ClearRegisrationRemotePrefs(){
		_remotePushNotifPlugin.CallStatic("Clear");
	}
}
#endif
