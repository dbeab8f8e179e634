/*
 * Sends a breeding request for two monsters, with the chosen skill source, the inherited trait ids
 * and the resulting level. Receive only runs the shared result handling on success.
 */
using System.Collections;

public class NetTaskMonsterCouple : NetTask
{
    public NetTaskMonsterCouple(ZnCallback.NetResultCallback cbRecv, int femaleId, int maleId, int sex, int selectSkillMonsterId, ArrayList aTrait, int level)
        : base(cbRecv, true)
    {
        _param["breedId1"] = femaleId;
        _param["breedId2"] = maleId;
        // sex picks which parent becomes the base: 0 selects the female id and any other value the
        // male id. For example, femaleId 10, maleId 20 and sex 1 give baseId 20.
        _param["baseId"] = (sex == 0) ? femaleId : maleId;
        _param["skillSelectId"] = selectSkillMonsterId;
        _param["aInheritTraitId"] = aTrait;
        _param["afterLevel"] = level;
    }

    public override void release()
    {
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 5900; } }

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
