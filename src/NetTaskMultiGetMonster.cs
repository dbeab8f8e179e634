/*
 * Fetches one monster of another user, sending that user's id as selectInquiryId along with the
 * monster id. Success runs the shared result handling, and any nonzero error code makes receive
 * return false.
 */
using UnityEngine;

public class NetTaskMultiGetMonster : NetTask
{
    public NetTaskMultiGetMonster(ZnCallback.NetResultCallback cbRecv, string userId, int monsterId)
        : base(cbRecv, true)
    {
        _param["selectInquiryId"] = userId;
        _param["monsterId"] = monsterId;
    }

    public override void release()
    {
        base.release();
    }

    //通信プロトコルID
    public override int m_protocolId { get { return 7812; } }
	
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
            _receiveCommon(res);
            return true;
        }
        return false;
    }
};
