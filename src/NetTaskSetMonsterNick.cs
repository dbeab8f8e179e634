/*
 * Sends a new nickname for a monster; a reply with error code zero or 7001 is accepted, and the
 * local nickname changes only when bResult is false.
 */
using System;
using static ZnCallback;

public class NetTaskSetMonsterNick : NetTask
{
	public NetTaskSetMonsterNick(NetResultCallback cbRecv, int monsId, string nick)
		: base(cbRecv, true)
	{
		_param["monsId"] = monsId;
		_param["nick"] = nick;
	}

    override public void release()
    {
        base.release();
    }
    public override int m_protocolId
    {
        get { return 1015; }
    }

    override public void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == 0 || res.errorCode == 7001)
        {
            // Convert.ToBoolean(0) is false, so this branch runs when bResult is false; the
            // monster id and nick are read back from the sent parameters, and a missing monster is
            // skipped.
            if(Convert.ToBoolean(res.data["bResult"]) == Convert.ToBoolean(0))
            {
				var profileMons = ProfileSystem.m_profileUser.getMonsterProfile(AScomp.toInt (_param ["monsId"] ) );
				if(profileMons != null) profileMons.m_nick = (string)_param ["nick"];
            }
            _receiveCommon(res);
            return true;
        }
        return false;
    }
}
