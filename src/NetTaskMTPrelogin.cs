/*
 * Prepares a multiplayer session with a request that has no parameters. A reply whose result is 0
 * hands the returned URL, crypt key, token, monster id and launcher URL to the network managers
 * and the user profile.
 */
using System;
using UnityEngine;

public class NetTaskMTPrelogin : NetTask
{
    public NetTaskMTPrelogin(ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, true)
    {
    }

    public override void release()
    {
        base.release();
    }

    //通信プロトコルID
    public override int m_protocolId { get { return 7800; } }
	
	//リトライ付きJson要求
    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry );
    }
    //受信
    public override bool receive(NetResult res)
    {
        if (res.errorCode == 0)
        {
            // This unboxing cast needs result to be a boxed int. A nonzero result still makes
            // receive return true, but it leaves all session state unchanged and skips the shared
            // result handling.
            int result = (int)res.data["result"];
            if (result == 0)
            {
                string url = (string)res.data["url"];
                NetManager.getInstance().setMultiPlayURL(url);
                NetManager.getInstance().setRSCryptKey(Convert.ToUInt32(res.data["cryptKey"]));
                NetManager.getInstance().setRSConToken((string)res.data["token"]);
                ProfileSystem.m_profileUser.m_multiMonsterId = AScomp.toInt(res.data["monsId"]);
                // A missing launcher URL is stored as an empty string, not null.
                if (res.data["urlSchemeLauncherUrl"] == null)
                {
                    MultiNetworkManager.getInstance().m_urlSchemeLauncherUrl = string.Empty;
                }
                else
                {
                    MultiNetworkManager.getInstance().m_urlSchemeLauncherUrl = res.data["urlSchemeLauncherUrl"] as string;
                }

                _receiveCommon(res);
            }
            return true;
        }
        return false;
    }
};
