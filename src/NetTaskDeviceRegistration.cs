using System.Collections;

/// <summary>
/// Stands in for the missing request: registers the device's push notification token with the
/// server (HomeMenuProcess, once the player has allowed push notices).
/// </summary>
public class NetTaskDeviceRegistration : NetTask
{
	public NetTaskDeviceRegistration(ZnCallback.NetResultCallback cbRecv, string deviceToken)
		: base(cbRecv, true)
	{
		_param["deviceToken"] = deviceToken;
	}

	//通信プロトコルID
	public override int m_protocolId { get { return ConstDefine.P_DEVICE_REGISTRATION; } }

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
}
