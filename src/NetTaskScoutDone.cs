/*
 * Finishes a scout by sending its id and the items it uses, each flattened to a table of category,
 * id and count; on error code zero only the common receive step runs.
 */
using UnityEngine;
using System;
using System.Collections;
using static ZnCallback;

public class NetTaskScoutDone : NetTask
{
    protected static UnityEngine.Object _resultCashData          = null;
    public NetTaskScoutDone(NetResultCallback cbRecv, int id, ArrayList aItem)
		: base(cbRecv, true)
	{
		_param["id"] = id;
        _param["aItem"] = new ArrayList();
        // Every element of aItem is cast to ProfileItemInventory, so the list must hold only that
        // type or the loop throws.
        foreach (ProfileItemInventory eachItem in aItem)
        {
            Hashtable item = new Hashtable();
            item["category"] = eachItem.m_category;
            item["id"] = eachItem.m_id;
            item["num"] = eachItem.m_num;
            (_param["aItem"] as ArrayList).Add(item);
        }
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 3410; }
	}
 
	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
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
