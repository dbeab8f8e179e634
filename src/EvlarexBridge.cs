using System.Collections;
using System.Runtime.InteropServices;
using System;
using System.IO;

using UnityEngine;

public class EvlarexBridge : MonoBehaviour
{
	//================================================================================
	// 関数宣言
	//================================================================================

	/// <summary>
	/// サウンドシステム生成
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_Create(string config);

	/// <summary>
	/// サウンドシステム破棄
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern void SdSoundSystem_Release();

	/// <summary>
	/// サウンド停止
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_Suspend();

	/// <summary>
	/// サウンド再開
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_Resume();

	/// <summary>
	/// タイマー更新の起動（ミリ秒間隔）
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern void SdSoundSystem_StartTimerMSEC(int intervalTimeMSec, int priority);

	/// <summary>
	/// タイマー更新の起動（VSYNC間隔）
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern void SdSoundSystem_StartTimerVSYNC(int intervalTimeMSec, int priority);

	/// <summary>
	/// Bankデータ追加
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_AddData(IntPtr akbFilePath);

	/// <summary>
	/// 再生データを追加
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_AddStreamDataFromPath (string scdpath);

	/// <summary>
	/// 再生データを追加
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_AddStreamDataFromFile (string scdPath);

	/// <summary>
	/// Bankデータ削除
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_RemoveData(int bankID);

	/// <summary>
	/// サウンド生成（インデックス指定）
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_CreateSound(int bankID, int soundIndex);

	/// <summary>
	/// サウンドコントロール開始。
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_SoundCtrl_Start(int soundID, int transTimeMSec);

	/// <summary>
	/// サウンドコントロール停止
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern void SdSoundSystem_SoundCtrl_Stop(int soundID, int transTimeMSec);

	/// <summary>
	/// サウンドコントロールの存在を確認
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_SoundCtrl_IsExist(int soundID);

	/// <summary>
	/// サウンドコントロールのフェードイン開始
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_SoundCtrl_StartFadeIn(int soundID, int transTimeMSec, float initVolume, float targetVolume, int offsetTimeMSec);

	/// <summary>
	/// サウンドコントロールのポーズ状態変更。
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern void SdSoundSystem_SoundCtrl_SetPause(int soundID, int pauseOn, int transTimeMSec);

	/// <summary>
	/// サウンドコントロールのポーズ状態の取得。
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_SoundCtrl_IsPaused(int soundID);

	/// <summary>
	/// サウンドコントロールの音量変更。
	/// 0.0f：無音，1.0f：最大音量。
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern void SdSoundSystem_SoundCtrl_SetVolume(int soundID, float volume, int transTimeMSec);
	/// <summary>
	/// サウンドコントロールの音量取得。
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern float SdSoundSystem_SoundCtrl_GetVolume(int soundID);


	/// <summary>
	/// すべてのサウンドを停止
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern void SdSoundSystem_StopAllSounds(int transTimeMSec);

	/// <summary>
	/// アセットマネージャー設定
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_SetAssetManagerFromJava(IntPtr assetMgr);

	/// <summary>
	/// サウンドコントロールの再生経過時間。
	/// </summary>
	[DllImport("sdlib_android")]
	public static extern int SdSoundSystem_SoundCtrl_GetElapsedPlaybackTime(int soundID);

	//================================================================================
	// メンバー変数
	//================================================================================
	public bool m_isInitialized = false;

	private Hashtable _aSoundResource;

	//================================================================================
	// メンバー関数
	//================================================================================
    
	// 初期化
	public bool InitializePlugin()
	{
		if(m_isInitialized) {
			return true;
		}
        
		int result = SdSoundSystem_Create("");
		if (result < 0) {
			return false;
		}

		_aSoundResource = new Hashtable();
        
		#if UNITY_ANDROID
 		AndroidJavaClass jnc           = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo           = jnc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject assetManager = jo.Call<AndroidJavaObject>("getAssets");
		SdSoundSystem_SetAssetManagerFromJava(assetManager.GetRawObject());
		#endif // #  if UNITY_ANDROID

        
		m_isInitialized = true;

		return true;
	}
    
	// 解放
	public void FinalizePlugin()
	{
		if(!m_isInitialized) {
			return;
		}

		SdSoundSystem_Release ();

        // データ解放
        foreach(IntPtr ptr in _aSoundResource.Values)
        {
			if(ptr != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(ptr);
			}
        }
		m_isInitialized = false;
	}
    
	// バンクを登録
	public int RegisterBank(byte[] aResource)
	{
		// バンクをネイティブ領域に転送して、ネイティブに渡していい
		// 解放は必要
		IntPtr unmanagedPointer	= Marshal.AllocHGlobal(aResource.Length);
		Marshal.Copy(aResource, 0, unmanagedPointer, aResource.Length);

		int bankId = SdSoundSystem_AddData(unmanagedPointer);
		_aSoundResource[bankId.ToString()] = unmanagedPointer;

		return bankId;
	}

	// サウンドを生成
	// 今は０番決め打ち
	public int CreateSound(int bankId)
	{
		int soundId = SdSoundSystem_CreateSound(bankId, 0);

		return soundId;
	}
    
	// バンクを登録
	public int RegisterStreamBank(string resourceID)
	{
		string path = string.Empty;
		path =  resourceID + ".bytes";

		int bankId = 0;
		if(File.Exists(path)) {
			bankId = SdSoundSystem_AddStreamDataFromPath (path);
		} else {
			Debug.Log("file not found! :" + path);
		}
		return bankId;
	}
    
    /// <summary>
    /// Bankを解除する
    /// 
    /// Stopを先に呼んで、すべてのSoundを停止してから解除すること
    /// </summary>
    /// <param name="bankId">Bank.</param>
	public void ReleaseBank(int bankId)
	{
		if(_aSoundResource.ContainsKey(bankId.ToString())) {
			SdSoundSystem_RemoveData(bankId);

			// ネイティブ領域を解放
			IntPtr ptr = (IntPtr)_aSoundResource[bankId.ToString()];
			if(ptr != IntPtr.Zero) {
				Marshal.FreeHGlobal(ptr);
			}
			_aSoundResource.Remove(bankId.ToString());
		}
	}
    
    
    //soundIdはCreateSoundで取得した値

    // 再生
    public void play(int soundId, int position = 0) //positionはミリ秒
    {
    	SdSoundSystem_SoundCtrl_Start (soundId, position);
    }

    // 停止
    public void stop(int soundId)
    {
    	this.stop(soundId, 0);
    }

    // 停止
    public void stop(int soundId, int ms)
    {
    	SdSoundSystem_SoundCtrl_Stop (soundId, ms);
    }

    // フェードイン
	public void fadeIn(int soundId, int ms, float volume)
    {
    	this.fadeIn(soundId, ms, volume, 0);
    }

    // フェードイン
 	public void fadeIn(int soundId, int ms, float volume, int offset)
    {
    	SdSoundSystem_SoundCtrl_StartFadeIn(soundId, ms, 0, volume, offset);
    }

    // 存在判定
    public bool isExist(int soundId)
    {
    	if(SdSoundSystem_SoundCtrl_IsExist (soundId) == 0)
    	{
    		return false;
    	}
    	
    	return true;
    }

    // ポーズ判定
    public bool isPause(int soundId)
    {
    	int isPause = 0;
    	if(SdSoundSystem_SoundCtrl_IsExist (soundId) != 0)
    	{
    		isPause = SdSoundSystem_SoundCtrl_IsPaused (soundId);
    	}
    	return (isPause != 0);
    }

    // ポーズ設定
    public void setPause(int soundId, int pause, int ms)
    {
    	SdSoundSystem_SoundCtrl_SetPause (soundId, pause, ms);
    }

    // 音量を設定
    public void setVolume(int soundId, float volume)
    {
    	SdSoundSystem_SoundCtrl_SetVolume (soundId, volume, 0);
    }

    // サウンドの再生位置を取得
    public int getPosition(int soundId)
    {
    	return SdSoundSystem_SoundCtrl_GetElapsedPlaybackTime (soundId);
    }
    
    public void ApplicationPause(bool bPause)
    {
    	if(bPause)
    	{
    		SdSoundSystem_Suspend();
    	}else{
    		SdSoundSystem_Resume();
    	}
    }
    
    // アプリ終了処理
    public void ApplicationQuit()
    {
		// All Stop
    	SdSoundSystem_StopAllSounds (0);
    	FinalizePlugin();
    }
}
