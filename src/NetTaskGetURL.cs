/*
 * Fetches the service URL table. request encrypts a small JSON body with client version, device
 * type and current timestamp, records that timestamp and a CRC32 of the encrypted text in fields,
 * and posts it to the configured guide URL. receive decrypts the reply, parses it as flat
 * key:value pairs, and accepts it only when the echoed timestamp and crc match those fields, so
 * receive depends on request having run on the same instance. On a match it hands the gateway and
 * session-creation URLs to NetManager and stores the other URLs in the system profile.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Text;


/// <summary>
/// URL取得
/// </summary>
public class NetTaskGetURL : NetTask
{
	/// <summary>
	/// Both fields stay 0 until request runs.
	/// </summary>
	private long timeStamp = 0;
	private uint crc = 0;
	
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskGetURL"/> class.
    /// </summary>
    public NetTaskGetURL( ZnCallback.NetResultCallback cbRecv )
    : base( cbRecv, false )
	{
	}

	public override void release()
	{
		base.release();
	}

    /// <summary>
    /// プロトコルIDを返す(必須)
    /// </summary>
    public override int m_protocolId
    {
        get { return 0; }
    }


    /// <summary>
    /// プロトコル送信(必須)
    /// </summary>
    public override void request( NetSender.EndCallback cbResult )
    {
		string url = (string)Preference.getInstance().getConfigValue( "guideurl" );

		uint version = uint.Parse((string)Preference.getInstance().getConfigValue( "version" ));

		// device id
		int deviceType = AScomp.toInt( Preference.getInstance().m_deviceType );
		
		System.DateTime dt_now = new AsDate();
		timeStamp = dt_now.getTime();
		
		string requestStr = "{\"cver\":" + version + ",\"deviceType\":" + deviceType + ",\"timestamp\":" + timeStamp + "}";
		
		string requestAes = AES.encrypt( requestStr );
		
		ByteArray requestByte = new ByteArray();
		requestByte.Set( System.Text.Encoding.ASCII.GetBytes(requestAes) );
		// The CRC covers the ASCII bytes of the encrypted string, which is the same text passed to
		// sendRequest.
		crc = Crc32.calc( requestByte );
		
		NetManager.getInstance().sendRequest( url, requestAes, cbResult, _cbRetry );
    }

    /// <summary>
	/// プロトコル受信(必須)
	/// </summary>
	public override bool receive( NetResult res )
	{
		if ( res.errorCode == 0 )
		{
			ByteArray byte_array = (ByteArray)res.data[ "result" ];
			string str = System.Text.Encoding.UTF8.GetString( byte_array.bytes );
			
			string str2 = AES.decrypt( str.Trim( '\0' ) );
			
			// }以降は切り捨て
			string _str = Regex.Replace(str2, "}.*$", string.Empty);
			
			_str = _str.Replace("{", string.Empty);
			_str = _str.Replace("\"", string.Empty);
			_str = _str.Replace("\\/", "/");
			
			// ,で区切る
			string[] kvs = _str.Split(","[0]);
			// A reply with fewer than two comma-separated pairs is rejected.
			if (kvs.Length < 2) {
				return false;
			}
			
			Hashtable ht = new Hashtable();
			
			for (int i = 0; i < kvs.Length; i++) {
				string[] kv = kvs[i].Split(":"[0]);
				if (kv.Length < 2) {
					return false;
				}
				
				// vは:以後すべて
				string v = kv[1];
				for (int j = 2; j < kv.Length; j++) {
					v = v + ":" + kv[j];
				}
				
				ht[kv[0]] = v;
			}
			
			// check
			long _timeStamp = long.Parse((string)ht["timestamp"]);
			
			if(_timeStamp != timeStamp)
			{
				DebugUtil.printf( "タイムスタンプ不整合 s:%d, c:%d", _timeStamp, timeStamp );
				return false;
			}
			
			uint _crc = uint.Parse((string)ht["crc"]);
			
			if(_crc != crc)
			{
				DebugUtil.printf( "crc不整合 s:%d, c:%d", _crc, crc );
				return false;
			}
			
			// 使うのはapiとnscだけ
			string gatewayurl = (string)ht["api"];
			NetManager.getInstance().setGatewayUrl(gatewayurl);
			NetManager.getInstance().setNativeSessionCreateUrl((string)ht["nsc"]);
			// 他もついでにセットしておく
			ProfileSystem.getInstance().m_backupUrl = (string)ht["bku"] + Preference.getInstance().m_uuid;
			ProfileSystem.getInstance().m_backupRegistUrl = (string)ht["reg"] + Preference.getInstance().m_uuid;
			ProfileSystem.getInstance().m_resourceBundleUrl = (string)ht["rsb"];
			// ResourceManager receives the same value that was just stored in the profile.
			ResourceManager.getInstance().setResourceBundleUrl(ProfileSystem.getInstance().m_resourceBundleUrl);
			ProfileSystem.getInstance().m_contactUrl = (string)ht["info"];
			ProfileSystem.getInstance().m_webinfoUrl = (string)ht["webinfo"];
			ProfileSystem.getInstance().m_helpUrl = (string)ht["help"];
			ProfileSystem.getInstance().m_agreeUrl = (string)ht["agree"];
			ProfileSystem.getInstance().m_legallyUrl = (string)ht["legally"];
			ProfileSystem.getInstance().m_creditUrl = (string)ht["credit"];
			ProfileSystem.getInstance().m_licenseUrl = (string)ht["license"];
			ProfileSystem.getInstance().m_rsettlementUrl = (string)ht["settlement"];
			ProfileSystem.getInstance().m_eIconUrl = (string)ht["emark"];
			ProfileSystem.getInstance().m_inquiryMailAddress = (string)ht["tw_mail"];	// 台湾で使われる問い合わせ用メールアドレス
			
			return true;
		}

		return false;
	}
}
