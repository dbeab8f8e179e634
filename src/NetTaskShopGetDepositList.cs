/*
 * Requests the shop deposit list with empty parameters; a zero error code runs the common receive
 * step and returns true, any other returns false.
 */
using static ZnCallback;

public class NetTaskShopGetDepositList : NetTask
{
	public NetTaskShopGetDepositList(NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
    }
 
	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}
 
    public override int m_protocolId
    {
        get { return 2918; }
    }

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
