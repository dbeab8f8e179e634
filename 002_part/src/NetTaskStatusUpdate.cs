/// <summary>
/// ステータス更新通信
/// Written from its callers (the home screen, the status window, the multi lobby): asks the
/// server for the player's current status, which the shared reply handling takes in. The
/// protocol id is not in the files; 1051 is a stand-in number next to the home's 1050.
/// </summary>
public class NetTaskStatusUpdate : NetTask {
	public NetTaskStatusUpdate(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true) {
	}

	public override int m_protocolId {
		get { return 1051; }
	}

	public override void request(NetSender.EndCallback cbResult) {
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res) {
		if (res.errorCode == 0) {
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
