/*
 * Holds one expedition entry parsed from a server Hashtable. setInfo reads id, type, prices,
 * ticket cost, campaign, images and schedule, and refills the rank, monster and pickup lists in
 * place. getPrice, getNeedItemName and getNeedItemIconFilePath answer from those fields, and
 * toConnectObject writes a subset back into a Hashtable with empty lists. Identity is the id plus
 * type, used by Equals and GetHashCode, so one id can appear as several entries with different
 * types. Clone gives a copy whose lists can be changed separately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ExpeditionInfoParam
{
    private int _id;
    private int _price;                      // 最安価格
    /// <summary>
    /// Always ten times the single price, not read from the server.
    /// </summary>
    private int _priceRepeat;                // 10連続の最安価格
    /// <summary>
    /// -1 means no campaign; isValidCampaign then only matches a caller passing -1.
    /// </summary>
    private int _campaignId = -1;            // 現在キャンペーン中のID
    private string _name;                      // Expedition name
    private List<ExpeditionAppearanceRank> _aRank;               // 出現モンスターのランク情報
    private List<ExpeditionAppearanceMonster> _aMonster;           // 特定のモンスターの出現情報
    private List<ExpeditionPickupMonsterStatus> _aPickupMonsterStatus;     // ピックアップの表示に使うモンスター情報
    private bool _bDispMonsProbability;              // 数値排出が選択された状態でもピックアップモンスターの数値を表示するか

    // 複数IDを兼用するために、一意で扱えるIDを返す
    public string m_uniqueId
    {
        // Example: id 12 with type 3 gives "12 3"; the space keeps id 1 with type 23 apart from id
        // 12 with type 3.
        get { return _id.ToString() + " " + m_type; }
    }

    public int m_id
    {
        get { return _id; }
    }

    public int m_type { get; private set; }
    public int m_payment { get; private set; }
    public int m_needGold { get; private set; }             // ゴールド価格
    public int m_needGem { get; private set; }              // 石価格
    public int m_needItemCategory { get; private set; }   // チケット消費アイテムのカテゴリ
    public int m_needItemId { get; private set; }         // チケット消費アイテムのID
    public int m_needItemNum { get; private set; }         // チケット消費アイテムの数
    public bool m_bNew { get; private set; }          // NEW募集か

    public int m_price
    {
        get
        {
            return _price;
        }
    }

    public int m_priceRepeat
    {
        get
        {
            return _priceRepeat;
        }
    }

    public string m_name
    {
        get { return _name; }
    }                      // Expedition name
    public List<ExpeditionAppearanceRank> m_aRank
    {
        get { return _aRank; }
    }               // 出現モンスターのランク情報
    public List<ExpeditionAppearanceMonster> m_aMonster
    {
        get { return _aMonster; }
    }           // 特定のモンスターの出現情報
    public List<ExpeditionPickupMonsterStatus> m_aPickupMonsterStatus
    {
        get { return _aPickupMonsterStatus; }
    }     // ピックアップの表示に使うモンスター情報

    /// <summary>
    /// The only settable member; setInfo never assigns it, so it keeps false from the constructor
    /// unless a caller sets it, and Clone copies it.
    /// </summary>
    public bool m_bDispMonsProbability
    {
        get { return _bDispMonsProbability; }

        set { _bDispMonsProbability = value; }
    }            // 数値排出が選択された状態でもピックアップモンスターの数値を表示するか

    public string m_titleImageFileName { get; private set; }      // タイトル画像ファイル名
    public string m_bgImageFileName { get; private set; }         // 背景画像ファイル名
    public string m_adImageUrl { get; private set; }         // 広告画像URL
    public string m_buttonImageFileName { get; private set; }     // ボタン画像リンケージ
    public string m_entranceImageInstancePrefix { get; private set; }     // 入口画像インスタンスプレフィックス名

    public int m_startTimeSec { get; private set; }             // 開催開始日時
    public int m_endTimeSec { get; private set; }             // 開催終了日時

    public int m_version { get; private set; }

    public string m_replaceDateMessage { get; private set; }

    public int m_count { get; private set; }


    /// <summary>
    /// The lists are created once here; setInfo clears and refills these same instances, so a list
    /// taken from m_aRank or the other getters shows the new contents after a later setInfo.
    /// </summary>
    public ExpeditionInfoParam()
    {
        _name = string.Empty;
        _aRank = new List<ExpeditionAppearanceRank>();
        _aMonster = new List<ExpeditionAppearanceMonster>();
        _aPickupMonsterStatus = new List<ExpeditionPickupMonsterStatus>();
        _bDispMonsProbability = false;
    }

    // 探検家情報を取得
    public void setInfo(Hashtable obj)
    {
        _id = AScomp.toInt(obj["id"]);
        _price = AScomp.toInt(obj["price"]);
        // Derived before the other fields; example price 300 gives a repeat price of 3000.
        _priceRepeat = _price * 10;

        m_type = AScomp.toInt(obj["type"]);
        m_payment = AScomp.toInt(obj["payment"]);

        m_needGold = AScomp.toInt(obj["gold"]);
        m_needGem = AScomp.toInt(obj["gem"]);
        // チケット情報
        Hashtable ticket = obj["ticket"] as Hashtable;
        // Without a ticket block, category, id and count are all -1, so getPrice for tickets
        // returns -1.
        if (ticket != null)
        {
            m_needItemCategory = AScomp.toInt(ticket["category"]);
            m_needItemId = AScomp.toInt(ticket["id"]);
            m_needItemNum = AScomp.toInt(ticket["num"]);
        }
        else
        {
            m_needItemCategory = -1;
            m_needItemId = -1;
            m_needItemNum = -1;
        }
        // The null check makes a missing campaignId key give -1, the no-campaign value.
        _campaignId = (obj["campaignId"] != null) ? AScomp.toInt(obj["campaignId"]) : -1;
        m_bNew = AScomp.toBoolean(obj["bNew"]);

        _name = AScomp.toString(obj["name"]);


        // 出現モンスターのランク情報
        _aRank.Clear();
        // All three lists are cleared even if their keys are absent, so a reparse without aRank
        // leaves an empty list instead of old entries.
        _aMonster.Clear();
        _aPickupMonsterStatus.Clear();

        ArrayList tmpAryData = obj["aRank"] as ArrayList;
        if (tmpAryData != null)
        {
            // Every element must be a Hashtable; any other element type throws an invalid cast in
            // foreach.
            foreach (Hashtable rankObj in tmpAryData)
            {
                ExpeditionAppearanceRank rank = new ExpeditionAppearanceRank();
                rank.setParam(rankObj);
                _aRank.Add(rank);
            }
        }

        // 特定のモンスターの出現情報
        tmpAryData = obj["aMonster"] as ArrayList;
        if (tmpAryData != null)
        {
            foreach (Hashtable monsterObj in tmpAryData)
            {
                ExpeditionAppearanceMonster monster = new ExpeditionAppearanceMonster();
                monster.setParam(monsterObj);
                _aMonster.Add(monster);
            }
        }
        // ピックアップモンスターのステータス
        tmpAryData = obj["aPickupMonster"] as ArrayList;
        if (tmpAryData != null)
        {
            foreach (Hashtable pickupObj in tmpAryData)
            {
                ExpeditionPickupMonsterStatus status = new ExpeditionPickupMonsterStatus();
                status.setParam(pickupObj);
                _aPickupMonsterStatus.Add(status);
            }
        }
        // These three use as string, so a missing or non-string value gives null; btnImage instead
        // goes through AScomp.toString.
        m_titleImageFileName = obj["titleImage"] as string;
        m_bgImageFileName = obj["bgImage"] as string;
        m_adImageUrl = obj["adImageUrl"] as string;
        m_buttonImageFileName = AScomp.toString(obj["btnImage"]);

        if (obj["entranceImage"] != null)
        {
            m_entranceImageInstancePrefix = AScomp.toString(obj["entranceImage"]);
        }
        else
        {
            // Default entrance art used when the server sends none; ExpeditionMainField builds its
            // clip names from this prefix.
            m_entranceImageInstancePrefix = "entranceNormal";
        }
        m_startTimeSec = AScomp.toInt(obj["start"]);
        m_endTimeSec = AScomp.toInt(obj["end"]);
        m_version = AScomp.toInt(obj["version"]);

        // Null when the server sends no replaceDateMessage.
        m_replaceDateMessage = obj["replaceDateMessage"] as string;

        m_count = AScomp.toInt(obj["count"]);
    }

    // 有効なキャンペーンIDかチェックする
    public bool isValidCampaign(int campaignId)
    {
        // Exact match only; there is no range or wildcard check.
        return _campaignId == campaignId;
    }

    // 必要アイテム名を取得する
    public string getNeedItemName()
    {
        ProfileItemData itemData = ProfileSystem.m_pItemDataManager.getItemObjectFromId(m_needItemCategory, m_needItemId);
        // Gives an empty string when the item manager finds no item for the ticket category and
        // id.
        return itemData == null ? string.Empty : itemData.m_name;
    }

    // 支払い方法にあった価格を取得
    public int getPrice(int paymentId)
    {
        // Any payment id other than ticket or stone, including unknown ones, falls through to the
        // gold price. Example: KIND_STONE returns m_needGem.
        switch (paymentId)
        {
            case Ability.KIND_GACHA_TICKET:
                return m_needItemNum;
            case Ability.KIND_STONE:
                return m_needGem;
            case Ability.KIND_GOLD:
            default:
                return m_needGold;
        }
    }

    // アイテムのアイコンファイルへのパスを取得する
    public string getNeedItemIconFilePath()
    {
        // 有効な支払い方法化チェック
        if (!ExpeditionBitInterpreter.isValidItem(m_payment))
        {
            // The check uses the entry's own m_payment, not a payment chosen by a caller.
            return string.Empty;
        }

        return ProfileSystem.m_pItemDataManager.getFileNameFromId(m_needItemCategory, m_needItemId, 0, true);
    }


    /*
     * ダミーのConnectObjectを生成する
     */
    public Hashtable toConnectObject()
    {
        // Only these fields and the ticket block are written; price, images, bNew and
        // replaceDateMessage are left out, so passing the result to setInfo does not restore them
        // or the three lists.
        Hashtable rObj = new Hashtable
		{
			{"id", _id},
			{"type", m_type},
			{"payment", m_payment},
			{"gold", m_needGold},
			{"gem", m_needGem},
			{"name", _name},
			{"start", m_startTimeSec},
			{"end", m_endTimeSec},
			{"version", m_version},
            {"campaignId", _campaignId},
			{"count", m_count}
		};

        Hashtable ticketObj = new Hashtable
		{
			{"category", m_needItemCategory},
			{"id", m_needItemId},
			{"num", m_needItemNum}
		};
        // The ticket block is always written, even with the -1 defaults, so setInfo on the result
        // reads those -1 values through its ticket branch.
        rObj["ticket"] = ticketObj;

        rObj["aRank"] = new ArrayList();
        rObj["aMonster"] = new ArrayList();
        rObj["aPickupMonster"] = new ArrayList();

        return rObj;
    }

    /// <summary>
    /// Copies the three lists so adding to or removing from the clone's lists does not affect this
    /// object; the list items themselves are shared.
    /// </summary>
    public object Clone()
    {
        // MemberwiseClone copies every value field and auto-property backing field; only the lists
        // are then replaced.
        ExpeditionInfoParam param = (ExpeditionInfoParam)MemberwiseClone();
        param._aRank = new List<ExpeditionAppearanceRank>(_aRank);
        param._aMonster = new List<ExpeditionAppearanceMonster>(_aMonster);
        param._aPickupMonsterStatus = new List<ExpeditionPickupMonsterStatus>(_aPickupMonsterStatus);
        return param;
    }

    /// <summary>
    /// Two params are equal when id and type match, even if prices or schedule differ.
    /// </summary>
    public bool Equals(ExpeditionInfoParam other)
    {
        if (other == null)
        {
            return false;
        }
        return m_uniqueId == other.m_uniqueId;
    }

    public override int GetHashCode()
    {
        // Uses the same m_uniqueId as Equals(ExpeditionInfoParam), so two params that compare
        // equal also hash the same.
        return m_uniqueId.GetHashCode();
    }
}
