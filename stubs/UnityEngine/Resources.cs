// Stand-in for the game engine (Unity): assets packed with the app. Load reads the file of that name
// (any extension) under Resources.path; missing assets give null, as in the engine.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// 既定は環境変数 GAME_RESOURCES_PATH、無ければ実行ファイルの横の Resources
		public static string path = Environment.GetEnvironmentVariable( "GAME_RESOURCES_PATH" ) ?? Path.Combine( AppContext.BaseDirectory, "Resources" );

		// 読み込んだ資産は持ち続けないので、解放するものは無い
		public static void UnloadUnusedAssets()
		{
		}

		public static Object Load( string name )
		{
			string dir = Path.Combine( path, Path.GetDirectoryName( name ) ?? "" );
			if( !Directory.Exists( dir ) ){
				return null;
			}
			string[] files = Directory.GetFiles( dir, Path.GetFileName( name ) + ".*" );
			if( files.Length == 0 ){
				return null;
			}
			TextAsset asset = new TextAsset( File.ReadAllBytes( files[0] ) );
			asset.name = Path.GetFileName( name );
			return asset;
		}
	}
}
