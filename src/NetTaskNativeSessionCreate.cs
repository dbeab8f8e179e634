/*
 * Creates a native session by posting a hand-built JSON body with the stored UUID, device type and
 * native token to its own URL instead of a numbered protocol. The reply bytes are gunzipped when
 * possible and flattened into key:value pairs, and the shared security key and native session id
 * are then stored in the net manager.
 */
using UnityEngine;
using System;
using System.Collections;
using static ZnCallback;
using System.Text.RegularExpressions;

public class NetTaskNativeSessionCreate : NetTask
{
	public NetTaskNativeSessionCreate(NetResultCallback cbRecv)
		: base(cbRecv,false)
	{
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 0; }
	}

	override public void request(NetSender.EndCallback cbResult)
	{
        String URL = NetManager.getInstance().nativeSessionCreateUrl;
        String httpParam = "{" +
                               "\"UUID\":\"" + Preference.getInstance().m_uuid + "\"" +
                               ",\"deviceType\":" + Preference.getInstance().m_deviceType +
                               ",\"nativeToken\":\"" + NetManager.getInstance().m_nativeToken + "\"" +
                            "}";
		NetManager.getInstance().sendRequest(URL, httpParam, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
            var session = (ByteArray)res.data["result"];
            try{
                // If decompression throws, the exception is swallowed and the bytes are decoded as
                // they arrived.
                session.gunzip();
            }catch (Exception){//解凍失敗
            //何もしない
            }
            
            String responseData = System.Text.Encoding.UTF8.GetString(session.bytes);
            // Regex処理
            responseData = Regex.Replace(responseData, "}[\\s\\S]*$", string.Empty);
            responseData = responseData.Replace("{", string.Empty);
            responseData = responseData.Replace("\"", string.Empty);

            string[] sessionInfo = responseData.Split(',');
            if (sessionInfo.Length < 2)
            {
                return false;
            }
            System.Collections.Hashtable info = new System.Collections.Hashtable();
            for (int i = 0; i < sessionInfo.Length; ++i)
            {
                string[] infoKeyValue = sessionInfo[i].Split(':');
                // A piece without a colon fails the whole parse; with more than one colon, only
                // the text between the first and second colon is kept as the value.
                if (infoKeyValue.Length < 2)
                {
                    return false;
                }
                info[infoKeyValue[0]] = infoKeyValue[1];
            }

            NetManager.getInstance().setSharedSecurityKey((string)info["sharedSecurityKey"]);
            NetManager.getInstance().setNativeSessionId((string)info["nativeSessionId"]);

            return true;

		}
		return false;
	}
}
