/*
 * Loads the breeding screen data, asking for the full monster list only while the profile has not
 * yet received it. On success, the list and the server's monster total are stored in the user
 * profile.
 */
using System.Collections;

public class NetTaskMonsterCoupleIn : NetTask
{
    public NetTaskMonsterCoupleIn(ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, true)
    {
        // Once a successful reply sets the flag, later requests leave out bAllMonster unless the
        // flag is cleared again.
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
    public override int m_protocolId { get { return 5901; } }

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
            //全情報を取得したことを覚えておく
            ProfileSystem.getInstance().m_bAllMonsterRecieve = true;
            ProfileSystem.m_profileUser.setMonsterProfileAll(res.data["aMonsterList"] as ArrayList);
            ProfileSystem.m_profileUser.m_totalMonster = AScomp.toInt(res.data["totalMonster"]);
            _receiveCommon(res);
            return true;
        }
        return false;
    }
};
