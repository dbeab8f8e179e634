/*
 * Sends a monster id with the list of trait ids to fix for breeding. The list object goes into the
 * request as given, not copied. A zero error code leads to the shared result handling and a true
 * return.
 */
using System.Collections;

public class NetTaskMonsterCoupleTrait : NetTask
{
    public NetTaskMonsterCoupleTrait(ZnCallback.NetResultCallback cbRecv, int monsId, ArrayList aFixTraitId)
        : base(cbRecv, true)
    {
        _param["monsId"] = monsId;
        _param["aFixTraitId"] = aFixTraitId;
    }

    public override void release()
    {
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 5902; } }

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
