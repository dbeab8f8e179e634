/*
 * Opens several mails at once. The constructor collects the ids of ticked mails from mailbox 0,
 * leaving out friend gifts, and receive only runs the shared result handling when the error code
 * is zero.
 */
using System.Collections;

public class NetTaskMailOpenMulti : NetTask
{
    protected MailboxManager _mailman;
    public NetTaskMailOpenMulti(ZnCallback.NetResultCallback cbRecv, MailboxManager mailman, int divtype = 0)
        : base(cbRecv, true)
    {
        _mailman = mailman;
        ArrayList a;
        ArrayList mailIdListGift = new ArrayList();

        a = _mailman.getMailbox(0);
        foreach( MailInfo mail in a )
        {
            // Example: if mail 3 (an item) and mail 7 (a friend gift) are ticked and mail 9 is
            // not, only [3] is sent. Friend gifts are left out of this request.
            if( mail.m_selectFlag && mail.m_presentCategory != MailPresentCategory.FRIENDGIFT)
            {
                mailIdListGift.Add( mail.m_id );
            }
        }


        _param["aMailIdx"] = mailIdListGift;
    }

    public override void release()
    {
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 4004; } }
	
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
