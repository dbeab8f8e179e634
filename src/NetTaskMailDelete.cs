/*
 * Deletes the mails the player has ticked. The constructor reads mailbox 0 from the manager and
 * sends the id of each mail whose select flag is set; receive only runs the shared result handling
 * on success.
 */
using System.Collections;

public class NetTaskMailDelete : NetTask
{
    protected MailboxManager _mailman;
    public NetTaskMailDelete(ZnCallback.NetResultCallback cbRecv, MailboxManager mailman)
        : base(cbRecv, true)
    {
        _mailman = mailman;

        //----checkの入ってるメールを取得してidxリストを作る
        ArrayList aAll = _mailman.getMailbox(0);
        ArrayList aId = new ArrayList();
        // Ids are captured at construction, so later tick changes are not sent. With nothing
        // ticked, an empty list is sent.
        foreach( MailInfo mail in aAll )
        {
            if( mail.m_selectFlag )
            {
                aId.Add( mail.m_id );
            }
        }


        //リクエストパラメータ作る
        _param["aMailIdx"] = aId;
    }

    public override void release()
    {
        _mailman = null;
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 4003; } }
	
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
