/*
 * Boot scene behaviour: Start waits for the Unity cache, initialises Preference, starts loading
 * the config file and then loads the "ModeA" scene. ModeA loads straight after loadConfigFile
 * returns, and the empty callback plays no part in that timing. The download coroutine fetches a
 * serialized dictionary of file data, restricts which types it will rebuild, and prepares the
 * target folder. _makeBootLocalResrouce writes one entry per call to disk beneath Const.LocalPath.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class ModeMenu : MonoBehaviour
{
	[System.Serializable]
	public class SButton
	{
		public Rect rect;
		public string sceneName;
		public int fontSize;
	}
	
	[SerializeField]
	public SButton[] ButtonList;
	
	string _version;
	private string _guideUrl = string.Empty;
	
	private class DLInfo
	{
		public string url {
			get;
			set;
		}
		public string dir {
			get;
			set;
		}
	}
	
	//ダウンロードデータとして許可する型のみ復元する
	private class DLDicBinder : SerializationBinder
	{
		/// <summary>
		/// Rebuilds only the string-to-bytes dictionary, its pair and array types, strings, byte
		/// arrays and string comparers; any other type, or one that cannot be resolved, throws and
		/// stops deserialization.
		/// </summary>
		public override System.Type BindToType( string assemblyName, string typeName )
		{
			System.Type t = System.Type.GetType( typeName + ", " + assemblyName );
			if( t == null ){
				throw new SerializationException( "Unknown type: " + typeName );
			}
			if( t == typeof(Dictionary<string, byte[]>) || t == typeof(KeyValuePair<string, byte[]>) || t == typeof(KeyValuePair<string, byte[]>[]) || t == typeof(string) || t == typeof(byte[]) ){
				return t;
			}
			if( t.Namespace == "System.Collections.Generic" && typeof(IEqualityComparer<string>).IsAssignableFrom( t ) ){
				return t;
			}
			throw new SerializationException( "Type not allowed: " + typeName );
		}
	}
	
	List<DLInfo> 						_dlInfos	= new List<DLInfo>();
	
	string								_dlDir	= string.Empty;
	Dictionary<string, byte[]>			_dlDic	= new Dictionary<string, byte[]>();
	
    IEnumerator Start () {
        while (!Caching.ready)
        {
            yield return 0;
        }

        Preference.getInstance().initialize();
        Preference.getInstance().loadConfigFile(
            delegate {
            });

        Application.LoadLevel("ModeA");
	}
	
	// Update is called once per frame
	public void Update ()
	{
	}
	
	public void OnGUI ()
	{
	}
	
	IEnumerator _downloadBootLocalResrouce ()
	{{
			{
				{
					// Takes the first pending entry and removes it, so _dlInfos must not be empty
					// when this runs.
					string url = _dlInfos [0].url;
					_dlDir = _dlInfos [0].dir;
					_dlInfos.RemoveAt (0);
					
					bool bDone = false;
					// A failed request is retried with the same URL until WWW reports no error.
					while (!bDone) {
						using (WWW www = new WWW(url)) {
						
							while (!www.isDone) {
								yield return null;
							}
							
							bDone = string.IsNullOrEmpty (www.error);
							
							if (bDone) {
								using (MemoryStream ms = new System.IO.MemoryStream(www.bytes)) {
									
									BinaryFormatter f = new BinaryFormatter();
									f.Binder = new DLDicBinder();
									// The as cast leaves _dlDic null if the data deserializes to
									// some other type.
									_dlDic = f.Deserialize (ms) as Dictionary<string, byte[]>;//読み込んだデータをキャスト
									
								}
							}
						}
					}
					
					string folderPath = Const.LocalPath + "/" + _dlDir;
					folderPath = folderPath.Replace( "\\", "/" );
					if( !Directory.Exists( folderPath ) ){
						Directory.CreateDirectory( folderPath );
					}
					yield return null;
				}
			}
		}
	}
	
	void _makeBootLocalResrouce()
	{{			
			string savePath = Const.LocalPath + "/" + _dlDir;
			// Handles only the first key, so the dictionary is written one file per call; it must
			// not be empty.
			string fileName = new List<string>(_dlDic.Keys) [0];
			string pathAndFilename = savePath + fileName;
			
			// Drops any entry whose resolved path leaves Const.LocalPath, and writes nothing for
			// it.
			if (!_isUnderLocalPath (pathAndFilename)) {
				_dlDic.Remove (fileName);
				return;
			}
			
			// Removes the last path segment, the file name, to get the directory to create.
			List<string> dirList = new List<string>(pathAndFilename.Split ('/'));
			dirList.RemoveAt (dirList.Count - 1);
			
			string dir = string.Join ("/", dirList.ToArray ());
			
			if (!Directory.Exists (dir)) {
				Directory.CreateDirectory (dir);
			}
			
			File.WriteAllBytes (pathAndFilename, _dlDic [fileName]);
			_dlDic.Remove (fileName);
		}
	}
	
	/// <summary>
	/// Resolves both paths in full and compares them as prefixes. The trailing slash keeps a
	/// sibling folder such as "LocalPathX/a" from matching "LocalPath/", and resolving in full
	/// makes "../" segments count.
	/// </summary>
	private static bool _isUnderLocalPath( string path )
	{
		string basePath = Path.GetFullPath( Const.LocalPath + "/" ).Replace( "\\", "/" );
		if( !basePath.EndsWith( "/" ) ){
			basePath += "/";
		}
		string fullPath = Path.GetFullPath( path ).Replace( "\\", "/" );
		return fullPath.StartsWith( basePath, System.StringComparison.Ordinal );
	}
}
