/*
 * Reports the end of a multiplayer parade. The constructor copies fourteen named results from the
 * caller's table into the request, and updateRetire can replace the retire list later. Request
 * installs its own retry handler, so a retry resends the parameters as they are then. On success,
 * receive applies stamina data from the reply's userData before the shared result handling.
 */
using System;
using UnityEngine;
using System.Collections;

public class NetTaskMultiParadeEnd : NetTask
{
    private Action<System.Object> _retryProc = null;
    public NetTaskMultiParadeEnd(ZnCallback.NetResultCallback cbRecv, Hashtable sendObj)
        : base(cbRecv, true)
    {
        // Keys missing from sendObj are stored as null, because Hashtable indexing returns null
        // for a missing key.
        _param["questResult"] = sendObj["questResult"];
        _param["aMonsBattleResult"] = sendObj["aMonsBattleResult"];
        _param["aMonsKillInfo"] = sendObj["aMonsKillInfo"];
        _param["encountIdx"] = sendObj["encountIdx"];
        _param["average"] = sendObj["average"];
        _param["frame"] = sendObj["frame"];
        _param["damage"] = sendObj["damage"];
        _param["sumDamage"] = sendObj["sumDamage"];
        _param["sumHeal"] = sendObj["sumHeal"];
        _param["sumAction"] = sendObj["sumAction"];
        _param["sumDrag"] = sendObj["sumDrag"];
        _param["clearTime"] = sendObj["clearTime"];
        _param["deadNum"] = sendObj["deadNum"];
        _param["aRetire"] = sendObj["aRetire"];
    }

    public override int m_protocolId
    {

        get { return 7803; }
    }

    public override void release()
    {
        _retryProc = null;
        base.release();
    }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _dispRetryWidnowHandler);
    }

    //----------------------------------------------
    // メッセージを受け取って差し替えたいので.作る
    public void updateRetire( ArrayList aRetire )
    {
        _param["aRetire"] = aRetire;
    }


    //リトライウィンドウ表示要求
    private void _dispRetryWidnowHandler( Action<System.Object> retryProc, ZnCallback.DefaultCallback endProc)
    {
        //--- プロセスを置き換えて.Paramは引数で来たらアレだから.
        _retryProc = retryProc;
        // The sender's retry action is kept, and _doRetryHandler is offered in its place, so a
        // retry goes through _param as it stands at that moment.
        _cbRetry( _doRetryHandler , endProc);
    }

    //リトライ実行
    private void _doRetryHandler( System.Object newParam )
    {
        if (_retryProc != null)
        {
            // The value passed in is ignored. The current _param is used, so a retire list
            // replaced by updateRetire after a failure is included.
            _retryProc(_param);
        }
    }

    //受信
    public override bool receive(NetResult res)
    {
        if (res.errorCode == 0)
        {

            //-------------------------------------
            // main側のだと抜けてるモノを補完する
            Hashtable h = res.data["userData"] as Hashtable;
            ProfileSystem.m_profileUser.verifyStamina( h );
            ProfileSystem.m_profileUser.veryfyStaminaPush();


            _receiveCommon( res );
            return true;
        }
        return false;
    }
}
