/*
 * Loads the multiplayer quest list. On success, it refreshes the profile's monster list and
 * replaces its emote sets with those in the reply, then runs the shared result handling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetTaskMultiQuestList : NetTask
{
    public NetTaskMultiQuestList(ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, true)
    {
    }

    public override void release()
    {
        base.release();
    }

    //通信プロトコルID
    public override int m_protocolId { get { return 7806; } }
	
	//リトライ付きJson要求
    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult , _cbRetry );
    }
    //受信
    public override bool receive(NetResult res)
    {
        if (res.errorCode == 0)
        {
            if( res.data["aMonsterList"] != null)
            {
                ArrayList aList = res.data["aMonsterList"] as ArrayList;
                ProfileSystem.m_profileUser.setMonsterProfileAll(aList);
                // The total is the count of returned monsters, not a server field. The
                // all-monsters flag set by the breeding and synthesis tasks is left unchanged.
                ProfileSystem.m_profileUser.m_totalMonster = aList.Count;
            }

            if( res.data["aEmoteList"] != null)
            {
                ArrayList aList = res.data["aEmoteList"] as ArrayList;
                List<MultiEmoteSetList> emoteLists = new List<MultiEmoteSetList>();
                // Each table becomes a new MultiEmoteSetList filled by setInfo, and the whole
                // profile list is replaced. If aEmoteList is absent, the old list is kept.
                foreach (Hashtable table in aList)
                {
                    MultiEmoteSetList tmp = new MultiEmoteSetList(-1,null);
                    tmp.setInfo(table);
                    emoteLists.Add(tmp);
                }
                ProfileSystem.m_profileUser.m_aMultiEmote = emoteLists;
            }


            _receiveCommon(res);
            return true;
        }
        return false;
    }
};
