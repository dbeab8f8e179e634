// Stand-in for the game engine (Unity): the running application. Quit() only sets quitRequested,
// which the host reads to end its loop.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool quitRequested { get; private set; }
		// 最後に読み込みを求められたシーン名と開くよう求められた URL (ここでは何もしない)
		public static string loadedLevelName { get; private set; }
		public static string lastOpenedURL { get; private set; }

		static string _persistentDataPath;

		// 書き込める保存先。既定は環境変数 GAME_DATA_PATH、無ければユーザーのアプリデータ下
		public static string persistentDataPath
		{
			get {
				if( _persistentDataPath == null ){
					string p = Environment.GetEnvironmentVariable( "GAME_DATA_PATH" );
					if( string.IsNullOrEmpty( p ) ){
						p = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create ), "GameClient" );
					}
					Directory.CreateDirectory( p );
					_persistentDataPath = p;
				}
				return _persistentDataPath;
			}
			set { _persistentDataPath = value; }
		}

		public static void Quit()
		{
			quitRequested = true;
		}

		public static void LoadLevel( string name )
		{
			loadedLevelName = name;
		}

		public static void OpenURL( string url )
		{
			lastOpenedURL = url;
			Debug.Log( "OpenURL: " + url );
		}
	}
}
