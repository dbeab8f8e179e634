/*
 * Process-wide configuration store reached through getInstance, which creates the single instance
 * on first use. The instance starts from ZnUtils.clone of a built-in default table. initialize
 * then overlays every entry of AsMain.m_loadParameters, and setConfigValue can change entries
 * later. The class also supplies a user identifier: m_uuid reads it from a local file on first
 * access or makes a new GUID, and safeSaveUUID writes it back only in the second case.
 */
using System.Collections;
using pumpkin.events;
using pumpkin.text;
using pumpkin.display;
using pumpkin.xml;
using pumpkin.utils;

using System.Text.RegularExpressions;


//コンフィグ設定

public class Preference {

	//コンフィグファイル名キー
	public const string		KEY_GUIDEURL	= "guideurl";
	public const string		KEY_VERSION		= "version";

	private static Preference _inscance = null; //インスタンス
	/// <summary>
	/// Set by m_uuid when it had to generate a GUID; safeSaveUUID checks it before writing.
	/// </summary>
	private bool			_bIssuedUUID = false;
	
	private static Hashtable _O_DEFAULT_CONFIG = new Hashtable(){
		{"configFile", "config.txt"},
		{KEY_GUIDEURL, "https://api.game-host.example/guide.php"},
		{KEY_VERSION, "10001"},
		{"gateway", string.Empty},
		{"client", "index.html"},
		{"bridgeNativeSessionCreate", string.Empty},
		{"urlBackupRegist", string.Empty},
		{"urlBackup", string.Empty},
		{"userBridge", "1"},
		{"deviceType", "2"},
	};
	
	private Hashtable _oConfig = null;							// configファイル内データ置き場
	private string _uuid = string.Empty;
	
	//private
	//singleton
	//initialize
	private Preference() {
		_oConfig = ZnUtils.clone(_O_DEFAULT_CONFIG) as Hashtable;
	}

	//获取单例
	public static Preference getInstance() {
		if (_inscance == null) {
			_inscance = new Preference();
		}
		
		return _inscance;
	}
	
	public void initialize() {
		Hashtable configs = AsMain.m_loadParameters;
		if (configs != null) {
			// Loaded parameters replace defaults that share a key. Every key must be a string, or
			// the foreach cast throws.
			foreach(string key in configs.Keys)
			{
				_oConfig[key] = configs[key];
			}
		}
	}

	/// <summary>
	/// Reads no file: it only calls cbLoad right away when one is given.
	/// </summary>
	public void loadConfigFile(ZnCallback.DefaultCallback cbLoad = null) {
		if (cbLoad!=null)
		{
			ZnCallback.DefaultCallback cb = cbLoad;
			cbLoad = null;
			cb();  
		}
	}

	//取得
	public bool containsKey(string key) {
		if (_oConfig == null) {
			return false;
		}
		return _oConfig.ContainsKey(key);
	}

	public object getConfigValue(string key) {
		if (_oConfig == null) {
			return null;
		}
		// A key stored with a null value also returns null, so use containsKey to tell a stored
		// null from a missing key.
		if (!_oConfig.ContainsKey(key)) {
			return null;
		}
		return _oConfig[key];
	}

	//セット
	public void setConfigValue(string key, object value) {
		// Adds the key or replaces its value; this method has no null check on _oConfig, unlike
		// the readers.
		_oConfig[key] = value;
	}

	
	//ユーザー識別用のID
	public string m_uuid {
		get {
			// The empty string means not yet known, so the first read loads from the file.
			// Assigning string.Empty through the setter makes the next read load again.
			if (_uuid == string.Empty) {
				UUIDPref uuidPref = new UUIDPref();
				_uuid = uuidPref.getUUID();
				if (_uuid == string.Empty) {
					System.Guid guid = System.Guid.NewGuid();
					_bIssuedUUID = true;
					_uuid = guid.ToString();
				}
			}
			return _uuid;
		}
		
		set {
			_uuid = value;
		}
	}
	// uuidの保存
	public void safeSaveUUID( ) {
		//今回新規のidを生成した場合に保存する
		if (_bIssuedUUID == false) {
			return;
		}
		
		UUIDPref uuidPref = new UUIDPref();
		// m_uuid returns the cached GUID here, so the value saved is the one already handed out.
		uuidPref.saveUUID(m_uuid);
	}
	
	// デバイスタイプの取得
	public string m_deviceType {
		get {
			string deviceType = string.Empty;
			deviceType = "2"; // 2:ios 3:android
			return deviceType;
		}
	}
	
	
	
	//解析
	private void _analysisConfig(string str) {
		// Splits the text into lines, removes // comments, strips every tab, space and full-width
		// space, even inside values, and keeps only lines with exactly one '='. For example, name
		// = "a b" // x becomes name="ab" and stores "ab". Slashes written as \/ survive the
		// comment strip and become / afterwards, so a value written with \/\/ keeps its double
		// slash.
		Regex reg0 = new Regex("(\t| |　)");
		Regex reg1 = new Regex("(\r*\n)");
		string[] lines = reg1.Split(str);
		for (int iIndex = 0 ; iIndex < lines.Length ; iIndex++) {
			string line = lines[iIndex];
			line = reg1.Replace(line, string.Empty);
			line = Regex.Replace(line, "//.*", string.Empty);
			line = reg0.Replace(line, string.Empty);
			line = Regex.Replace(line, "\\\\/", "/");
			string[] refer = line.Split('=');
			if (refer.Length == 2) {
				string key = reg0.Replace(refer[0], string.Empty);
				string itm = reg0.Replace(refer[1], string.Empty);
				object val = null;
				Match main = Regex.Match(refer[1], "\".+\"");
				if (main.Success){
					val = Regex.Replace(main.Groups[0].Value, "\"(.+)\"", "$1");
				}
				// The single-quote match runs second, so it wins when both quote styles match.
				main = Regex.Match(refer[1], "'.+'");
				if (main.Success){
					val = Regex.Replace(main.Groups[0].Value, "'(.+)'", "$1");
				}
				// Unquoted values become true, false, an int for strings made only of digits and
				// minus signs (for example 10001), or else the raw string.
				if (val == null) {
					if (itm == "true") {
						val = true;
					} else if (itm == "false") {
						val = false;
					} else if (Regex.IsMatch(itm, "^[0-9-]+$")) {
						if (itm.IndexOf(".") != -1){
							val = AScomp.toFloat(itm);
						}else{
							val = AScomp.toInt(itm);
						}
					} else {
						val = itm;
					}
				}
				_oConfig[key] = val;
				val = null;
			}
		}
	}

	// 一部機能の解禁フラグ
	private bool _isEnableValue( string key )
	{
		object val = getConfigValue(key);
		if (val == null) {
			// A missing key counts as enabled, so each debug switch stays on unless the
			// configuration gives it a false value.
			return true;
		}
		return AScomp.toBoolean(val);
	}
	
	public bool isEnableDebugMenuButton(){
		return _isEnableValue("dbEnableDebugMenuButton");
	}

	public bool isEnableDebugScreenLog(){
		return _isEnableValue("dbEnableDebugScreenLog");
	}

	public class UUIDPref {
		private const string _FILE_NAME = "userkey";
		private const string _HASH_KEY = "id";
		
		public UUIDPref() {}
		
		/// <summary>
		/// Reads the "userkey" file and returns the "id" entry, or string.Empty when there is none,
		/// which makes m_uuid create a GUID.
		/// </summary>
		public string getUUID() {
			TemporaryFile file = new TemporaryFile( _FILE_NAME, false );
			
			Hashtable hash = file.load();
			if (!hash.ContainsKey(_HASH_KEY)) {
				return string.Empty;
			}

			return AScomp.toString( hash[_HASH_KEY] );
		}
		
		public void saveUUID(string uuid) {
			TemporaryFile file = new TemporaryFile( _FILE_NAME, false );
			
			Hashtable save = new Hashtable();
			save[_HASH_KEY] = uuid;
			
			// Writes a new table that holds only the id.
			file.save(save);
		}
	}
}//クラス終わり
