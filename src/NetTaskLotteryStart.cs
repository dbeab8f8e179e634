/*
 * Starts a lottery draw: the constructor puts the ticket type and count into the request
 * parameters, and request sends them with the shared retry handler. On a zero error code, receive
 * checks the returned ticket item against the user profile, but only when the reply carries one,
 * then runs the shared result handling.
 */
using System.Collections;

public class NetTaskLotteryStart : NetTask
{
    protected LotteryManager _lotoman;

    public NetTaskLotteryStart(ZnCallback.NetResultCallback cbRecv, int ticketType, int num)
        : base(cbRecv, true)
    {
        _param["ticketType"] = ticketType;
        _param["num"] = num;
    }

    public override void release()
    {
        base.release();
    }

    //通信プロトコルID
    public override int m_protocolId { get { return 4201; } }
	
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
            if(res.data["ticketItem"] != null)
            {
                ProfileSystem.m_profileUser.verifyItemByNetItemInfo(res.data["ticketItem"] as Hashtable);
            }

            _receiveCommon(res);
            return true;
        }
        return false;
    }
};
