/*
 * Loads the synthesis screen data, asking for every monster only while the profile has not yet
 * received the full list.
 */
using System.Collections;

public class NetTaskMonsterSynthesizeIn : NetTask
{
    public NetTaskMonsterSynthesizeIn(ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, true)
    {
        if (ProfileSystem.getInstance().m_bAllMonsterRecieve == false)
        {
            //全取得していなければ全件ほしいフラグいれる
            _param["bAllMonster"] = true;
        }
    }

    public override void release()
    {
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 2301; } }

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
            // Only a reply that carries aMonsterList marks the full list as received and replaces
            // the profile's monsters. A reply without it leaves the next request still asking for
            // everything.
            if(res.data["aMonsterList"] != null)
            {
                ProfileSystem.getInstance().m_bAllMonsterRecieve = true;
                ProfileSystem.m_profileUser.setMonsterProfileAll(res.data["aMonsterList"] as ArrayList);
            }
            _receiveCommon(res);
            return true;
        }
        return false;
    }
};
