/*
 * Fetches the mailbox into the given MailboxManager. bAll defaults to false and goes to the server
 * unchanged.
 */
using System.Collections;

public class NetTaskMail : NetTask
{
    protected MailboxManager _mailman;
    public NetTaskMail(ZnCallback.NetResultCallback cbRecv, MailboxManager mailman
                , bool bAll = false)
        : base(cbRecv, true)
    {
        // Held so that receive can store the reply; release clears it.
        _mailman = mailman;
        _param["bAll"] = bAll;
    }

    public override void release()
    {
        _mailman = null;
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 4001; } }
	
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
            // Without a mail list in the reply, the manager keeps its current mails, but the
            // unread count is still recomputed from them.
            if (res.data["aMails"] != null)
            {
                _mailman.setMails(res.data["aMails"] as ArrayList);
            }
            _mailman.updateUnreadCount();
            _receiveCommon(res);
            return true;
        }
        return false;
    }
};
