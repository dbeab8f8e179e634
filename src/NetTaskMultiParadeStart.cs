/*
 * Starts a multiplayer parade for the given members. User ids and unique ids are copied into new
 * ArrayLists, and the starting index comes from the saved battle resume data. On success, receive
 * subtracts the reply's required item from the profile and applies each returned emote set, then
 * runs the shared result handling.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class NetTaskMultiParadeStart : NetTask
{
    public NetTaskMultiParadeStart(List<string> aUserId,List<int> aUniqueId, ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, true)
    {
        _param["aInquiryId"] = new ArrayList( aUserId );
        _param["aUniqueId"] = new ArrayList(aUniqueId);
        // Read once at construction, so the index sent is the one held when the task was created.
        _param["startIdx"] = ProfileSystem.getInstance().m_battleResumData.m_encountAreaIdx;
    }

    public override int m_protocolId
    {
        get
        {
            return 7802;
        }
    }


    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }
    //受信
    public override bool receive(NetResult res)
    {
        if (res.errorCode == 0)
        {
            if (res.data["requireItem"] != null)
            {
                MultiRequireItemInfo info = new MultiRequireItemInfo(res.data["requireItem"] as Hashtable);
                int count = ProfileSystem.m_profileUser.getItemNum(info.m_category, info.m_id);
                // Example: holding 5 of the item with m_num 2 leaves 3. No lower bound is applied
                // to the result.
                ProfileSystem.m_profileUser.setItemNum(info.m_category, info.m_id, count - info.m_num);
            }

            if (res.data["aEmoteBattle"] != null)
            {
                ArrayList tmpAry = res.data["aEmoteBattle"] as ArrayList;
                foreach (Hashtable table in tmpAry)
                {
                    MultiEmoteSetList tmp = new MultiEmoteSetList(-1, null);
                    tmp.setInfo(table);
                    ProfileSystem.m_profileUser.updateMultiEmoteSetList(tmp);
                }
            }

            _receiveCommon(res);
            return true;
        }
        return false;
    }
}
