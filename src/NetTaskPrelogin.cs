/*
 * Runs the pre-login exchange with no added parameters. A zero error code copies the reply's login
 * values into the profile and network manager before the shared handling runs. Any other error
 * code returns false and writes nothing.
 */
using System;
using System.Collections;
using static ZnCallback;

/// <summary>
/// First login step: stores system status, waiting time, session id, native token and first
/// resource version.
/// </summary>
public class NetTaskPrelogin : NetTask
{
	public NetTaskPrelogin(NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
	}

	override public void release()
	{
		base.release();
	}

	public override int m_protocolId
	{
		get { return 1005; }
	}

	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			ProfileSystem.getInstance().setSystemProfile(res.data["systemStatus"] as Hashtable);
			ProfileSystem.getInstance().setLoginWaitingSec(AScomp.toInt(res.data["waitingSec"]));
			NetManager.getInstance().setSessionId(AScomp.toUint(res.data["sessionId"]));
			NetManager.getInstance().setNativeToken((String)res.data["nativeToken"]);
			ProfileSystem.getInstance().m_firstPatchVersion = AScomp.toInt(res.data["firstResourceVer"]);
			// The timeout changes only when the key is present; otherwise the earlier value stays.
			// For example, 30 becomes 30000 milliseconds.
			if(res.data.ContainsKey("netTimeOutSec"))
				NetManager.getInstance().m_netTimeOutMiliSec = (int)res.data["netTimeOutSec"] * 1000;	//秒で送られてくるので
            _receiveCommon(res);
			return true;
		}
		return false;
	}
}
