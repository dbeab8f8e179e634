/*
 * Turns the server's result table for one journey into public fields: experience, stamina, cart
 * values, rank, scout flag, levelled-up monsters, gained items, treasures, treasure effects,
 * equipment, fallen monsters and an optional event parade score. setProfile fills these fields.
 * addItemInventory then pushes the gained items, treasures and equipment into the current user's
 * inventory, so it must run after setProfile. reset clears the per-journey lists and also clears
 * the user's parade success flag. ProfileJourneyLevelupParam is a separate holder for a level, exp
 * and six stat offsets read from a table; addParam sums the offsets of two such holders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds a level, an exp value and six stat offsets read from a table, plus two detail tables taken
/// from the table's aParameterDetail list.
/// </summary>
public class ProfileJourneyLevelupParam
{
    // db保存しないデータ

    private int _level;
    private int _exp;
    private int _ofsHp;
    private int _ofsMp;
    private int _ofsAtk;
    private int _ofsDef;
    private int _ofsInt;
    private int _ofsAgl;

    // 必要経験値詳細
    private Hashtable _baseDetail;		// 基礎情報
    /// <summary>
    /// Taken from element 1 of aParameterDetail; null when that list is absent.
    /// </summary>
    private Hashtable _seedBonusDetail;	// 種ボーナス.

	
    public ProfileJourneyLevelupParam()
    {
    }

    //-----------------------------------------------
    // 設定

    public int level { get { return _level; } set { _level = value; } }
    public int exp { get { return _exp; } set { _exp = value; } }
    public int ofsHp { get { return _ofsHp; } set { _ofsHp = value; } }
    public int ofsMp { get { return _ofsMp; } set { _ofsMp = value; } }
    public int ofsAtk { get { return _ofsAtk; } set { _ofsAtk = value; } }
    public int ofsDef { get { return _ofsDef; } set { _ofsDef = value; } }
    public int ofsInt { get { return _ofsInt; } set { _ofsInt = value; } }
    public int ofsAgl { get { return _ofsAgl; } set { _ofsAgl = value; } }

    /// <summary>
    /// Read-only views of the two detail tables; check for null before use.
    /// </summary>
    public Hashtable m_baseDetail { get { return _baseDetail; } }
    public Hashtable m_seedBonusDetail { get { return _seedBonusDetail; } }

    /// <summary>
    /// Keys map directly to fields: "HP" to ofsHp, "Atk" to ofsAtk and so on, each converted with
    /// AScomp.toInt.
    /// </summary>
    public void setProfileObject(Hashtable data, ProfileMonsterSpecies profSpecies)
    {
        _level = AScomp.toInt(data["level"]);
        _exp = AScomp.toInt(data["exp"]);

        _ofsHp = AScomp.toInt(data["HP"]);
        _ofsMp = AScomp.toInt(data["MP"]);
        _ofsAtk = AScomp.toInt(data["Atk"]);
        _ofsDef = AScomp.toInt(data["Def"]);
        _ofsInt = AScomp.toInt(data["Int"]);
        _ofsAgl = AScomp.toInt(data["Agl"]);

        ArrayList paramDetail = data["aParameterDetail"] as ArrayList;
        // Both tables are reset to null when the list is missing, so details from an earlier call
        // never outlive new data.
        if (paramDetail != null) {
            // Expects the list to hold at least two entries, the base detail first and the seed
            // bonus second; an entry that is not a Hashtable leaves the field null through the as
            // cast.
            _baseDetail = ZnUtils.clone(paramDetail[0]) as Hashtable;
            _seedBonusDetail = ZnUtils.clone(paramDetail[1]) as Hashtable;
        } else {
            _baseDetail = null;
            _seedBonusDetail = null;
        }
    }

    /// <summary>
    /// Adds only the six offsets; level and exp stay unchanged. Example: ofsHp 5 plus a param with
    /// ofsHp 3 gives 8.
    /// </summary>
    public void addParam(ProfileJourneyLevelupParam param)
    {
        _ofsHp += param.ofsHp;
        _ofsMp += param.ofsMp;
        _ofsAtk += param.ofsAtk;
        _ofsDef += param.ofsDef;
        _ofsInt += param.ofsInt;
        _ofsAgl += param.ofsAgl;
    }
}

/// <summary>
/// All fields are public and filled by setProfile from one server table; they stay null or zero
/// until then.
/// </summary>
public class ProfileJourneyResult : ProfileBase
{
    // モンスター経験値
    public int m_exp;

    // 倒れたモンスターリスト
    public ArrayList m_deadMonster;

    // 上がった.
    public ArrayList m_aLevelUpMonster;

    // アイテム.
    public ArrayList m_aGetItem;
    public ArrayList m_aTreasure;
    public ArrayList m_aTreasureEffect;

    // 店.
    public ArrayList m_aGetEquip;

	// 積める.
	public ArrayList m_aCarriageExp;
	public int m_carriageLevel;
	public int m_carriageCost;
	public int m_carriageEntryMax;	// 積める数.
	public int m_carriageLimitMove;	// 持久力限界. -1無限.
	
    /// <summary>
    /// reset sets this to -1.
    /// </summary>
    public int m_rank;

    public bool m_bScout; // サーチライトチャージの効果が発動したか

    public int m_stamina;	// 持久力.

    public ProfileJourneyResult()
    {
    }

    public EventParadeScore m_eventParadeScore { get; set; }

    /// <summary>
    /// Reads each section of the table in turn; every list key used in a foreach must be present,
    /// since a missing key gives a null list and the loop throws.
    /// </summary>
    public override void setProfile(Hashtable objectData)
    {
        // モンスター経験値
        m_exp = AScomp.toInt(objectData["exp"]);

        // 持久力.
        if (objectData["stamina"] != null) {
            m_stamina = AScomp.toInt(objectData["stamina"]);
        } else {
            // 持久値をサーバから送られることなかったら1戦闘でしか走ってないので現在の値を設定
            m_stamina = ProfileSystem.m_profileUser.m_move;
        }

        //-------------------------------------

		// かさまし.
		Hashtable carriage = objectData["cart"] as Hashtable;
		// The cart section is a nested table; aExpNext is kept as the raw list without conversion.
		m_aCarriageExp = carriage["aExpNext"] as ArrayList;
        m_carriageLevel = AScomp.toInt(carriage["level"]);
        m_carriageCost = AScomp.toInt(carriage["cost"]);
		m_carriageEntryMax = AScomp.toInt(carriage["entryMax"]);
		m_carriageLimitMove = AScomp.toInt(carriage["move"]);
		
        // ランク
        m_rank = AScomp.toInt(objectData["rank"]);

        // スカウトのアビリティ使用判定
        m_bScout = Convert.ToBoolean(objectData["bScout"]);

        //-------------------------------------
        // 上がったドラキー.
        m_aLevelUpMonster = new ArrayList();
        // Each level-up entry becomes a ProfileMonsterLevelup built by setNetData, in server
        // order.
        foreach (Hashtable data in objectData["aLevelUpMonster"] as ArrayList) {
            ProfileMonsterLevelup mon = new ProfileMonsterLevelup();
            mon.setNetData(data);
            m_aLevelUpMonster.Add(mon);		// お知らせリストに追加.
        }

        // ゲットアイテム
        m_aGetItem = new ArrayList();
        foreach (Hashtable item in objectData["aGetItem"] as ArrayList) {
            // Items are created with -1 placeholders for both constructor arguments and then
            // filled from the entry by setProfile.
            ProfileItem prItem = new ProfileItem(-1, -1);
            prItem.setProfile(item);
            m_aGetItem.Add(prItem);
        }

        // すてきなおもちゃ.
        m_aTreasure = new ArrayList();
        foreach (Hashtable item in objectData["aTreasure"] as ArrayList) {
            ProfileItem prItem = new ProfileItem(-1, -1);
            prItem.setProfile(item);
            m_aTreasure.Add(prItem);
        }

        // すてきなおもちゃ効果.
        m_aTreasureEffect = new ArrayList();
        // Each effect entry is cast to int, so a non-int element throws an InvalidCastException.
        foreach (int no in objectData["aTreasureEffect"] as ArrayList) {
            m_aTreasureEffect.Add(no);
        }

        // ゲット装備品
        m_aGetEquip = objectData["aGetEquip"] as ArrayList;

        //-------------------------------------
        // 倒れたモンスター
        m_deadMonster = new ArrayList();
        // Only uniqueId and speciesId are copied into each BattleMonsterInfo; its other fields
        // keep their defaults.
        foreach (Hashtable observe in objectData["aDeadMonster"] as ArrayList) {
            BattleMonsterInfo mon = new BattleMonsterInfo();
            mon.m_uniqueId = AScomp.toInt(observe["uniqueId"]);
            mon.m_speciesId = AScomp.toInt(observe["speciesId"]);

            m_deadMonster.Add(mon);
        }

        // イベントバトルのパレードランクスコア
        if (objectData["score"] != null) {
            // Without a "score" key this property is left as it was, because neither setProfile
            // nor reset clears it.
            m_eventParadeScore = new EventParadeScore(objectData["score"] as Hashtable);
        }
    }

    /// <summary>
    /// Builds a list of score rows sorted by their sort value. After sorting, row 0 is the base
    /// score, row 1 is the total, and any later rows are bonuses.
    /// </summary>
    public sealed class EventParadeScore
    {
        public EventParadeScore(Hashtable score)
        {
            m_bNewRecord = (bool)score["bNewRecord"];

            // ScoreInfo is a struct, so reusing one local is fine: each Add stores its own copy of
            // the current values.
            ScoreInfo info = new ScoreInfo();
            foreach (Hashtable element in score["aScoreDetail"] as ArrayList)
            {
                info.title = (string)element["name"];
                info.sign = (string)element["operator"];
                info.socre = AScomp.toFloat(element["score"]);
                info.sort = (int)element["sort"];

                info.bNumber = false;
                // Marks the multiplying and dividing operators. The comparison ignores case, so
                // "X" matches as well as "x".
                if (string.Compare(info.sign, "/", true) == 0 ||
                    string.Compare(info.sign, "*", true) == 0 ||
                    string.Compare(info.sign, "x", true) == 0 ||
                    string.Compare(info.sign, "×", true) == 0 ||
                    string.Compare(info.sign, "÷", true) == 0)
                {
                    info.bNumber = true;
                }

                info.bDispScoreNashi = false;
                // Flags a row whose score has no effect: 1.0 for a multiplying or dividing sign, 0
                // for any other sign. Since && binds tighter than ||, "×" with 1.0 is flagged, "+"
                // with 0 is flagged and "×" with 1.5 is not.
                if (info.bNumber && info.socre == 1.0 ||
                    !info.bNumber && info.socre == 0)
                {
                    info.bDispScoreNashi = true;
                }

                _scoreList.Add(info);
            }

            // Sorts ascending by sort through subtraction. List.Sort is not stable, so rows with
            // equal sort values may swap.
            _scoreList.Sort(
                delegate(ScoreInfo a, ScoreInfo b)
                {
                    return a.sort - b.sort;
                } );
        }

        public bool m_bNewRecord { get; private set; }

        /// <summary>
        /// Both accessors need at least two rows; fewer throws ArgumentOutOfRangeException.
        /// </summary>
        public ScoreInfo m_baseScore { get { return _scoreList[0]; } }
        public ScoreInfo m_totalScore { get { return _scoreList[1]; } }

        public List<ScoreInfo> m_bonusScoreList
        {
            get
            {
                // Copies the list first so removing the base and total rows leaves _scoreList
                // intact.
                List<ScoreInfo> scoreList = new List<ScoreInfo>(_scoreList.ToArray());
                scoreList.RemoveAt(0);
                scoreList.RemoveAt(0);

                return scoreList;
            }
        }

        public struct ScoreInfo
        {
            public string title;
            public string sign;
            public float socre;
            public int sort;
            public bool bDispScoreNashi;
            public bool bNumber;
        }

        private List<ScoreInfo> _scoreList = new List<ScoreInfo>();
    }

    /// <summary>
    /// Needs setProfile first, because m_aGetEquip is only assigned there and a null list makes its
    /// foreach throw.
    /// </summary>
    public virtual void addItemInventory()
    {
        ProfileUser user = ProfileSystem.m_profileUser;

        // 通常アイテム.
        ProfileItemInventory inv = null;
        foreach (ProfileItem item in m_aGetItem) {
            // Each gained item is added as its own inventory entry with count 1, so duplicates
            // become separate add calls.
            inv = new ProfileItemInventory(item.m_category, item.m_id, 1, -1, 0);
            user.addItem(inv);
        }

        // すてきなおもちゃ.
        foreach (ProfileItem item in m_aTreasure) {
            // 呪いのくじは1個増やしてほしいのでまだ弾かない
            if (item.m_category != (int)ProfileItem.Category.Treasure)
            {
                // Treasures of the Treasure category are skipped here; every other category is
                // added like a normal item.
                inv = new ProfileItemInventory(item.m_category, item.m_id, 1, -1, 0);
                user.addItem(inv);
            }
        }

        // 装備アイテム.
        foreach (Hashtable item in m_aGetEquip) {
            // Equipment stays as raw tables and is handed to the user profile with true as the
            // second argument.
            user.addEquipProfile(item, true);
        }
    }

    /// <summary>
    /// Clears the flags, experience and per-journey lists. Stamina, cart values, m_aGetEquip and
    /// m_eventParadeScore keep their values until they are overwritten.
    /// </summary>
    public override void reset()
    {
        m_bScout = false;
        m_exp = 0;
        m_rank = -1;
        m_deadMonster = new ArrayList();
        m_aLevelUpMonster = new ArrayList();
        m_aGetItem = new ArrayList();
        m_aTreasure = new ArrayList();
        m_aTreasureEffect = new ArrayList();

        ProfileSystem.m_profileUser.m_bParadeSuccess = false;
    }
}
