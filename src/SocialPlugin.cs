using System;
#if UNITY_ANDROID
using UnityEngine;

public class SocialPlugin: MonoBehaviour {
	static AndroidJavaClass _clazz = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	static AndroidJavaObject _activity = _clazz.GetStatic<AndroidJavaObject>("currentActivity");

    /// <summary>
    /// TwitterがインストールされているかBoolean型で返す
    /// </summary>
    /// <returns>インストール済み</returns>
    public static bool IsInstalledTwitter() {
        bool isInstalled = true;

		//android.content.pm.PackageManager クラスの取得
		AndroidJavaClass cJavaPackageManager = new AndroidJavaClass("android.content.pm.PackageManager");
		//アクティビティから、パッケージマネージャー クラスを取得
		AndroidJavaObject cPackageManager = _activity.Call<AndroidJavaObject>("getPackageManager");
		try
		{
            //アプリケーション情報の取得
			cPackageManager.Call<AndroidJavaObject>( "getApplicationInfo" , "com.twitter.android" , cJavaPackageManager.GetStatic<int>("GET_META_DATA") );

		}catch(Exception e)
		{
            Debug.Log("NOT INSTALLED TWITTER [" + e + "]");
            isInstalled = false;
		}
        cJavaPackageManager.Dispose();
        cPackageManager.Dispose();

        return isInstalled;
    }

    /// <summary>
    /// GooglePlayのTwitter表示画面を開く
    /// </summary>
	public static void OpenDownloadPageTwitter()
	{
		Application.OpenURL( "market://details?id=com.twitter.android" );
	}

    /// <summary>
    /// ツイートする
    /// </summary>
    /// <param name="message">ツイート文</param>
	public static void PostTwitter(string message) { PostTwitter(message,null); }
	
    /// <summary>
    /// ツイートする
    /// </summary>
    /// <param name="message">ツイート文</param>
    /// <param name="imageUrl">添付イメージへのURL</param>
    public static void PostTwitter(string message,string imageUrl)
    {
        try
        {
            using (AndroidJavaObject InttShare = new AndroidJavaObject("android.content.Intent"))
            {
                InttShare.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
                InttShare.Call<AndroidJavaObject>("setType", string.IsNullOrEmpty(imageUrl) ? "text/plain" : "image/png");
                InttShare.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", message);
                if (!string.IsNullOrEmpty(imageUrl))
                {
                    using (AndroidJavaClass cls = new AndroidJavaClass("android.net.Uri"))
                    using (AndroidJavaObject obj = new AndroidJavaObject("java.io.File", imageUrl))
                        InttShare.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", cls.CallStatic<AndroidJavaObject>("fromFile", obj));
                }
                InttShare.Call<AndroidJavaObject>("setPackage", "com.twitter.android");

                AndroidJavaObject shareIntent = InttShare.CallStatic<AndroidJavaObject>("createChooser", InttShare, "");
                shareIntent.Call<AndroidJavaObject>("putExtra", "android.intent.EXTRA_INITIAL_INTENTS", InttShare);
                _activity.Call("startActivity", shareIntent);
            }
        }catch(Exception e){
            Debug.Log("failed Intent. [" + e + "]");
        }
    }

    /// <summary>
    /// LINEがインストールされているかBoolean型で返す
    /// </summary>
    /// <returns>インストール済み</returns>
    public static bool IsInstalledLINE()
    {
        bool isInstalled = true;

		//android.content.pm.PackageManager クラスの取得
		AndroidJavaClass cJavaPackageManager = new AndroidJavaClass("android.content.pm.PackageManager");
		//アクティビティから、パッケージマネージャー クラスを取得
		AndroidJavaObject cPackageManager = _activity.Call<AndroidJavaObject>("getPackageManager");
		try
		{
            //アプリケーション情報の取得
			cPackageManager.Call<AndroidJavaObject>( "getApplicationInfo" , "jp.naver.line.android" , cJavaPackageManager.GetStatic<int>("GET_META_DATA") );
		}catch(Exception)
		{
            isInstalled = false;
		}
        cJavaPackageManager.Dispose();
        cPackageManager.Dispose();

        return isInstalled;
    }

    /// <summary>
    /// GooglePlayのLINE表示画面を開く
    /// </summary>
	public static void OpenDownloadPageLINE()
	{
        Application.OpenURL( "market://details?id=jp.naver.line.android" );
	}

    // LINEでメッセージ
	public static void PostLINE(string message)
	{
		if (!IsInstalledLINE ()) {
			Application.OpenURL ("http://line.me/R/msg/text/?" + WWW.EscapeURL(message));
			return;
		}
		
		try{
			using (AndroidJavaClass cls = new AndroidJavaClass ("android.net.Uri"))
			using (AndroidJavaObject intent = new AndroidJavaObject ("android.content.Intent", "android.intent.action.VIEW", cls.CallStatic<AndroidJavaObject>("parse", "line://msg/text/" + WWW.EscapeURL(message))))
				_activity.Call ("startActivity", intent);
		}catch(Exception e){
			Debug.Log("failed Intent. [" + e + "]");
		}
	}

    // LINEで画像を共有
	public static void PostLINEWithImage(string imageUrl)
	{
		try{
			using (AndroidJavaClass cls = new AndroidJavaClass ("android.net.Uri"))
			using (AndroidJavaObject intent = new AndroidJavaObject ("android.content.Intent", "android.intent.action.VIEW", cls.CallStatic<AndroidJavaObject>("parse", "line://msg/image/" + imageUrl)))
				_activity.Call ("startActivity", intent);
		}catch(Exception e){
			Debug.Log("failed Intent. [" + e + "]");
		}
	}
    
    /// <summary>
    /// 共有画面を表示する
    /// </summary>
    /// <param name="message">投稿する文章</param>
	public static void Share(string message) { Share(message, null); }

    /// <summary>
    /// 共有画面を表示する
    /// </summary>
    /// <param name="message">投稿する文章</param>
    /// <param name="imageUrl">添付イメージへのURL</param>
    public static void Share(string message, string imageUrl)
    {
        try
        {
            using (AndroidJavaObject InttShare = new AndroidJavaObject("android.content.Intent"))
            {
                InttShare.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
                InttShare.Call<AndroidJavaObject>("setType", string.IsNullOrEmpty(imageUrl) ? "text/plain" : "image/png");
                InttShare.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", message);
                if (!string.IsNullOrEmpty(imageUrl))
                {
                    using (AndroidJavaClass cls = new AndroidJavaClass("android.net.Uri"))
                    using (AndroidJavaObject obj = new AndroidJavaObject("java.io.File", imageUrl))
                        InttShare.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", cls.CallStatic<AndroidJavaObject>("fromFile", obj));
                }

                AndroidJavaObject shareIntent = InttShare.CallStatic<AndroidJavaObject>("createChooser", InttShare, "");
                shareIntent.Call<AndroidJavaObject>("putExtra", "android.intent.EXTRA_INITIAL_INTENTS", InttShare);
                _activity.Call("startActivity", shareIntent);
            }
        }catch(Exception e){
            Debug.Log("failed Intent. [" + e + "]");
        }
    }
}
#endif
