/*
 * Packet only converts data. pack turns a table into UTF-8 JSON bytes, and unpack reverses this,
 * giving null when the JSON is not an object table. crc gives the body's checksum as lowercase hex
 * without leading zeros.
 */
using System;
using System.Collections;
using System.Text;
using MarronJson;

namespace ServerProtocol
{
	/// <summary>
	/// ゲームサーバとのプロトコル電文。
	/// 送信: {"protocolId":n,"sessionId":n,"nativeSessionId":s,"param":{...}} をUTF-8のJSONで送る。
	/// 受信: {"errorCode":n,"data":{...}}。どちらもヘッダ X-Crc32 に本文のCRC32(16進)を付ける。
	/// </summary>
	public class Packet
	{
		public const string HEADER_CRC = "X-Crc32";

		public static byte[] pack( Hashtable obj )
		{
			return Encoding.UTF8.GetBytes( Json.encode( obj ) );
		}

		public static Hashtable unpack( byte[] body )
		{
			return Json.decode( Encoding.UTF8.GetString( body ) ) as Hashtable;
		}

		public static string crc( byte[] body )
		{
			return Convert.ToString( (long)Crc32.calc( body ), 16 );
		}
	}
}
