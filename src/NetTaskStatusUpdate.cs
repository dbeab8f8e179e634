using System.Collections;

/// <summary>
/// ステータス更新通信
/// Written from its callers (the home screen, the status window, the multi lobby): sends the
/// monsters updated and not sent yet (hp, mp, strategy, equipment, skill permits), whose update
/// flags are reset once the server has answered. The protocol id is not in the files; 1051 is
/// a stand-in number next to the home's 1050.
/// </summary>
public class NetTaskStatusUpdate : NetTask {
	private ArrayList _aMonster;

	public NetTaskStatusUpdate(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true) {
		_aMonster = ProfileSystem.m_profileUser.getUpdateMonster();
		_param["aMonster"] = new ArrayList();
		foreach (ProfileMonster monster in _aMonster) {
			(_param["aMonster"] as ArrayList).Add(monster.getUpdateStatusObject());
		}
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
			foreach (ProfileMonster monster in _aMonster) {
				monster.resetUpdateFlag();
			}
			return true;
		}
		return false;
	}
}
