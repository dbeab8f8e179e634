using System.Collections.Generic;

/// <summary>
/// スタンプ(エモート)の定義表。parameter/MultiEmote.xml (ロビーの読み込みで読む) の emote 要素 (@id, @name, @icon) を id で引く
/// </summary>
public class MultiEmoteManager
{
	public const string FILE_NAME = "parameter/MultiEmote.xml";

	private static MultiEmoteManager _instance = null;
	public static MultiEmoteManager getInstance()
	{
		if( _instance == null )
		{
			_instance = new MultiEmoteManager();
		}
		return _instance;
	}

	private Dictionary<int, MultiEmoteParam> _aParam = new Dictionary<int, MultiEmoteParam>();

	// 無い id は null
	public MultiEmoteParam getParamById( int id )
	{
		// まだ読んでいなければ読んだ xml から作る
		if( _aParam.Count == 0 )
		{
			foreach( XMLNode node in ResourceManager.getInstance().createXml( FILE_NAME ).GetNodeList( "emote" ) )
			{
				MultiEmoteParam param = new MultiEmoteParam( node );
				_aParam[param.m_id] = param;
			}
		}
		MultiEmoteParam ret;
		return _aParam.TryGetValue( id, out ret ) ? ret : null;
	}
}
