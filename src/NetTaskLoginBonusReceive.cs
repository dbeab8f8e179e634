/*
 * Asks the server to grant the login bonus for one day, optionally paid with gems. On a zero error
 * code, receive stores the returned bonus display data and marks that day as received in the
 * profile, then runs the shared result handling.
 */
using System.Collections;

public class NetTaskLoginBonusReceive : NetTask
{
    /// <summary>
    /// Kept so that receive flags the same day the request named.
    /// </summary>
    int _loginDay;
    public NetTaskLoginBonusReceive(ZnCallback.NetResultCallback cbRecv, int loginDay, bool useGem)
        : base(cbRecv, true)
    {
        _loginDay = loginDay;
        _param["loginDay"] = loginDay;
        _param["bUseGem"] = useGem;
    }

    public override void release()
    {
        base.release();
    }

    //通信プロトコルID
    public override int m_protocolId { get { return 100101; } }
	
	//リトライ付きJson要求
    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }
    //受信
    public override bool receive(NetResult res)
    {
        if (res.errorCode == 0)
        {
            ProfileSystem.getInstance().setLoginBonus(res.data["loginBonusDisp"] as Hashtable);
            ProfileSystem.getInstance().m_profileLoginBonus.setReceiveDayFlag(_loginDay);
            _receiveCommon(res);
            return true;
        }
        return false;
    }
}
