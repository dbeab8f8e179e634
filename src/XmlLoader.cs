//================================================
//  Xmlをロードするだけのユーティリティクラス.
//================================================

/// <summary>
/// XMLのロード
/// </summary>
public class XmlLoader
{
	//類委譲呼び出し
	public delegate void CallbackFunc( XmlLoader loader );

	//引数
	protected string			_filePath;
	/// <summary>
	/// Cleared before it is invoked, so each load reports at most once.
	/// </summary>
	protected CallbackFunc		_cbEndLoad;
	/// <summary>
	/// Null until loading finishes; read through m_xml.
	/// </summary>
	protected XMLNode 			_xml;						//読込んだXML管理クラス

	public XmlLoader()
	{
	}
	
	//------------------------------------------------
	//開放
	public void release()
	{
		// Unloads by the path of the last load call.
		ResourceManager.getInstance().unload(_filePath);
	}
	
	//------------------------------------------------
	//読込み開始
	public void load( string filePath, CallbackFunc cbEndLoad )
	{
		_cbEndLoad = cbEndLoad;
		//ロード開始
		_filePath = filePath;
		ResourceManager.getInstance().load(_filePath, _cbLoaded);
	}
	
	//------------------------------------------------
	//ロード終了
	private void _cbLoaded(ResourceManager.IResourceLoader loader)
	{
		//XML解析
		_xml = ResourceManager.getInstance().createXml(_filePath);
		
		if(_cbEndLoad != null)
		{
			// Copying and clearing before the call lets the callback start a new load with its own
			// callback without having it wiped afterwards.
			CallbackFunc func = _cbEndLoad;
			_cbEndLoad = null;
			//ロード終了
			func( this );
		}
	}
	
	//---------------------------------------
	//アクセッサ
	public XMLNode m_xml{get{return _xml;}}
}
//  end of file
