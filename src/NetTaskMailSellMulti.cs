/*
 * Sells the mails whose ids the caller passes. On success, the user's gold is set from the reply.
 */
using System.Collections;

public class NetTaskMailSellMulti : NetTask
{
    public NetTaskMailSellMulti(ZnCallback.NetResultCallback cbRecv, ArrayList aMialId)
        : base(cbRecv, true)
    {
        _param["aMailIdx"] = aMialId;
    }

    public override void release()
    {
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 4006; } }
	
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
            // The reply's gold replaces the stored amount instead of adding to it: whatever the
            // player held before, a reply of 1500 gives 0 + 1500, so m_gold becomes 1500.
            int gold = 0;
            gold += AScomp.toInt(res.data["gold"]);

            ProfileSystem.m_profileUser.m_gold = gold;
            _receiveCommon(res);
            return true;
        }
        return false;
    }
};
