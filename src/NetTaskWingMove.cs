/*
 * Requests a wing move to a place, or a move with no destination, and on success copies the
 * server's reply into the user profile. The constructor turns a place id into world, area and base
 * values through PlaceSpec. receive then updates the carriage and monsters, the wing item count,
 * gems, quest state, wing moves, the mini map, passengers, guild rank info and the new-mail flag,
 * and runs the shared base handling last.
 */
using System.Collections;

/// <summary>
/// ネットタスク：翼移動
/// </summary>
public class NetTaskWingMove : NetTask
{
    // コンストラクタ（行き先がダンジョンの場合）
    public NetTaskWingMove(ZnCallback.NetResultCallback cbRecv, int placeId, bool bRula, int useGem) : base(cbRecv, true)
    {
        // A placeId of -1 sends -1 for all three location fields, false for bRula and 0 for
        // useGem, ignoring the bRula and useGem arguments.
        if (placeId != -1)
        {
            // Any other id is looked up in PlaceSpec, and the result is dereferenced directly; its
            // world, area and baseId become toWorld, toArea and toBp.
            PlaceSpec placeSpec = PlaceSpec.getSpecFromId(placeId);
            _param["toWorld"] = placeSpec.world;
            _param["toArea"] = placeSpec.area;
            _param["toBp"] = placeSpec.baseId;
            _param["bRula"] = bRula;
            _param["useGem"] = useGem;
        }
        else
        {
            _param["toWorld"] = -1;
            _param["toArea"] = -1;
            _param["toBp"] = -1;
            _param["bRula"] = false;
            _param["useGem"] = 0;
        }
    }

    /// <summary>
    /// このインスタンスをクリーンアップ
    /// </summary>
    public override void release() { base.release(); }

    public override int m_protocolId { get { return 2700; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == 0)
        {
            // 移動後の馬車データセット
            if (res.data["userData"] != null)
            {
                ProfileSystem.m_profileUser.setCarriageProfile(res.data["userData"] as Hashtable);

                // The monster list is applied only when userData is also present in the reply.
                if (res.data["aMonsterList"] != null)
                {
                    ProfileSystem.m_profileUser.setMonsterProfileAll(res.data["aMonsterList"] as ArrayList);
                }
            }

            // 翼のアイテム数更新
            ItemSpec wingSpec = ItemSpec.getSpecFromId(1000);
            // The count is overwritten only when the reply has itemNum and the user holds an
            // inventory entry for the item; otherwise the old count stays.
            ProfileItemInventory wingInventory = ProfileSystem.m_profileUser.getProfileItemInventoryBySpec(wingSpec);
            if (res.data["itemNum"] != null && wingInventory != null)
            {
                wingInventory.m_num = AScomp.toInt(res.data["itemNum"]);
            }

            if (res.data["gem"] != null)
            {
                ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(res.data["gem"]));
            }

            // クエスト情報受け取り(アチーブは毎回届くが ギルドクエストは、受諾したら次回から届くようになる)
            EquestManager.getInstance().resetClearFlag();
            // Clear flags are reset before this check, so they are cleared even when aQuestInfo is
            // absent; each listed entry is then applied as an accepted quest.
            if (res.data["aQuestInfo"] != null)
            {
                foreach (Hashtable hashQuest in res.data["aQuestInfo"] as ArrayList)
                {
                    EquestManager.getInstance().updateAcceptEquest(hashQuest);
                }
            }

            // ワープを追加
            ProfileSystem.m_profileUser.addWingMove(res.data["aWingMove"] as ArrayList);

            // ミニマップをセット
            ProfileSystem.m_profileUser.m_miniMap.verifyProfile(res.data["miniMap"] as Hashtable);

            // 他プレイヤー情報が一緒にもらえる
            if (res.data["aPassenger"] != null)
            {
                // The passenger and guild rank lists are replaced only when their keys are
                // present, so an absent key keeps the previous list.
                ProfileSystem.m_profileUser.m_aPassenger = res.data["aPassenger"] as ArrayList;
            }

            // パーティランキング報酬情報
            if (res.data["aGuildRankInfo"] != null)
            {
                ProfileSystem.m_profileUser.m_aGuildRankInfo = res.data["aGuildRankInfo"] as ArrayList;
            }

            // 新着郵便情報
            ProfileSystem.m_profileUser.m_bNewMail = AScomp.toBoolean(ASutil.GetHash(res.data, "bNewMail"));

            _receiveCommon(res);

            return true;
        }

        return false;
    }
}
