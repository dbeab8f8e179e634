/*
 * Fetches connection index data from a given URL with a plain request rather than a numbered
 * protocol, then replaces the raw bytes in res.data["result"] with decoded text. If the URL
 * contains either of two fixed markers, the body gets binary AES decryption, trailing-zero
 * trimming and zlib decompression. Any other URL has its body read as UTF-8, stripped of NUL
 * characters and decrypted as a string.
 */
using System.Text;
using ServerProtocol;


/// <summary>
/// 接続情報の取得
/// </summary>
public class NetTaskGetIndexes : NetTask
{
	/// ベースURL
	string _request_url;
	
	
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskGetIndexes"/> class.
    /// </summary>
	public NetTaskGetIndexes( ZnCallback.NetResultCallback cbRecv,
							  string url )
    : base( cbRecv, false )
	{
		_request_url = url;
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
        // The ID is 0 because request uses sendRequest with the stored URL and never sends a
        // protocol ID.
        get { return 0; }
    }


    /// <summary>
    /// プロトコル送信(必須)
    /// </summary>
    public override void request( NetSender.EndCallback cbResult )
    {
		NetManager.getInstance().sendRequest( _request_url, null, cbResult, _cbRetry );
    }

    /// <summary>
	/// プロトコル受信(必須)
	/// </summary>
	public override bool receive( NetResult res )
	{
		if ( res.errorCode == 0 )
		{
			// インデックス取得
			ByteArray byte_array = (ByteArray)res.data[ "result" ];
			
			if ( _request_url.LastIndexOf(
				"bfef4a43dda453d0" ) != -1
			|| _request_url.LastIndexOf(
				"f8b3af3f87f99df3" ) != -1 )
			{
                // 暗号化されたデータを、先に暗号解除する
                byte[] decryptData = null;
                AES.decrypt( byte_array.Get(), out decryptData );

                // 解除したデータにはpaddingで最後に0が付与されているため、取り除く
                // いったん、32byte手前までを先に検索し、最後に0ではない文字が見つかったらその次までを採用する。
                // もし、見つからない場合には、32byte手前を採用する。
                
                int nIgnoreIndex = decryptData.Length;

                // Only the last 32 bytes are scanned for zero padding. For a buffer shorter than
                // 32 bytes the start clamps to 0, and the whole buffer is scanned.
                int lastProcessIdx = decryptData.Length - 32;
                if ( lastProcessIdx < 0 ) { lastProcessIdx = 0; }

                for ( int j = (nIgnoreIndex-1); j >= lastProcessIdx; j-- )
                {
                    if ( decryptData[ j ] == 0 )
                    {
                        continue;
                    }
                    else
                    {
                        // Example: with 40 bytes where bytes 36 to 39 are zero and byte 35 is
                        // nonzero, nIgnoreIndex becomes 36, so 36 bytes go to decompression.
                        nIgnoreIndex = j+1; break;
                    }
                }

                byte[] aValidData = new byte[ nIgnoreIndex ];
                System.Array.Copy( decryptData, aValidData, nIgnoreIndex );

                // 伸張して圧縮を解除
                byte[] uncompress_data = Compress.ZlibDeCompress( aValidData );

                res.data[ "result" ] = System.Text.Encoding.UTF8.GetString( uncompress_data );
			}
			else
			{
				string str = Encoding.UTF8.GetString( byte_array.bytes );
				string str2 = AES.decrypt( str.Trim( '\0' ) );
				
				res.data[ "result" ] = str2;
			}

			return true;
		}

		return false;
	}
}
