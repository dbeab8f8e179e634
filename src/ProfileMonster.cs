/*
 * Holds one monster's profile and keeps its derived combat stats in step with it. setProfile fills
 * the fields from a server Hashtable, and copy fills them from another instance. Both then build
 * the equipment, trait and passive offsets and call _updateTotalParam, which folds the base stats
 * and every offset into the cached totals and lowers current HP and MP to fit. Later mutators such
 * as level-up, stat seeds, equipment and passive or battle trait updates each change one input and
 * call _updateTotalParam again. The skill list and the permit list are parallel ArrayLists kept
 * index-aligned, and a bitfield carries the boolean state flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.math;
using pumpkin.geom;

/// <summary>
/// Total and current HP/MP fields are stored XOR-ed with MonsterCommon.FAKE_CODE. Read them only
/// through the m_total*, m_nowHp and m_nowMp properties, and write them only through
/// _updateTotalParam, setNowHp and setNowMp.
/// </summary>
public class ProfileMonster : ProfileBase
{
	// memoryCheck の結果(NONE: 改ざんなし)
	public enum memory_type
	{
		/// <summary>
		/// memoryCheck returns zero when _checkSum matches the recomputed stat sum; m_bEnCh reports
		/// any other result.
		/// </summary>
		NONE = 0,
	}

	// ## 更新フラグ用 ##.
	protected int _equipUniqueIdOrg = 0;
	/// <summary>
	/// These snapshots are taken on load, on copy and in resetUpdateFlag. The m_bUpdate* properties
	/// compare the live values against them to detect edits made since then.
	/// </summary>
	protected int _strategyOrg = 0;
    protected ArrayList _aPermitSkillOrg = null;
    protected int _hpOrg = 0;
    protected int _mpOrg = 0;

	/// <summary>
	/// Set only by setEquipItem. It is independent of _equipUniqueId and _equipStatus, which
	/// updateEquip maintains.
	/// </summary>
	private ProfileEquip _equipItem = null;

	/// <summary>
	/// Filled in setProfile from callMonsExId and splitMonsExId. When the key is absent it becomes
	/// an empty string rather than null.
	/// </summary>
	private string _callMonsterId = null;
	private string _splitMonsterId = null;
	
	// ## モンスターのステータス表示用 ##.
	private ProfileMonsBasicStatus _baseDetail = null;
	/// <summary>
	/// In setProfile these are built from aParameterDetail entries 1 and 3. A missing entry gives
	/// an all-zero status, so the bonus properties never see null.
	/// </summary>
	private ProfileMonsBasicStatus _seedBonusDetail = null;
	private ProfileMonsBasicStatus _coupleBonusDetail = null;
	
	// 図鑑捕獲時からのモンスのスキル保存用.
	private ArrayList _aCapturedMonsSkill = null;
	
	/// <summary>
	/// The m_speciesId setter also refetches _profSpecies. setProfile and copy write this field
	/// directly and fetch _profSpecies themselves right after.
	/// </summary>
	protected int _speciesId;
	protected ProfileMonsterSpecies _profSpecies = null;

	protected int _familyId;

	protected int _uniqId;
	protected string _nick;
	protected bool _bDefaultNick;

	protected string _seikaku;

	protected int _level;
	protected int _enemyExp;
	protected int _enemyGold;

	protected int _hp;
	protected int _mp;
	protected int _atk;
	protected int _def;
	protected int _int;
	protected int _agl;
	protected float _ddg;
	protected float _crt;
	protected int _luk;

	// キャッシュ.
	protected int _totalHp;
	/// <summary>
	/// The HP, MP, ATK, DEF, INT and AGL totals are held XOR-ed with MonsterCommon.FAKE_CODE; DDG,
	/// CRT and LUK are plain. Only _updateTotalParam writes any of them.
	/// </summary>
	protected int _totalMp;
	protected int _totalAtk;
	protected int _totalDef;
	protected int _totalInt;
	protected int _totalAgl;
	protected float _totalDdg;
	protected float _totalCrt;
	protected int _totalLuk;
	
	/// <summary>
	/// Equipment bonus added into every m_status* value. It must be non-null before any status
	/// property or _updateTotalParam runs; setProfile and updateEquip replace it.
	/// </summary>
	protected ProfileMonsterEquipStatus _equipStatus;

	/// <summary>
	/// Read through both m_levelMax and m_maxLevel. setSyntheParam, setLevelup and
	/// setFutureBasicStatus change it after load.
	/// </summary>
	protected int _levelMax;

	protected int _nowExp;
	protected int _preExp;
	protected int _nextExp;

	/// <summary>
	/// m_formationPos clones on both get and set, so callers can never change this point in place.
	/// </summary>
	protected AsPoint _formationPos;

	protected bool _bDead;

	protected ProfileItem _dropItem;

	/// <summary>
	/// Rank before any rank-ups, derived in setProfile as rank minus rankDiff. For example, rank 5
	/// with rankDiff 2 gives 3.
	/// </summary>
	protected int _rankDefault;
	protected int _rank;
	/// <summary>
	/// -1 means no rank-up level was sent, and m_bIsReachedRankupLevel treats that as never
	/// reached.
	/// </summary>
	protected int _rankupLevel;
	
	protected int _cost;
	
	protected int _equipUniqueId;
	protected int _strategy;
	/// <summary>
	/// Holds one flag per entry of _aMonsSkill at the same index. updateEquip, setSkillPermit and
	/// setSkillPermitId keep the two lists aligned.
	/// </summary>
	protected ArrayList _aPermitSkill;

    protected float _dispScale;

    protected int _sex;

    protected int _praise;

    /// <summary>
    /// Raw moveSpeed from the server. It enters memoryCheck unchanged, while _moveSpeed holds the
    /// scaled value.
    /// </summary>
    private float _orgMoveSpeed;
	protected float _moveSpeed;
	protected int _attackDelay;

	/// <summary>
	/// Stays -1 until setProfile or copy takes the value from the species data or from the source
	/// monster.
	/// </summary>
	protected int _passiveSkillSelectId = -1;

	/// <summary>
	/// Current HP and MP, stored XOR-ed like the totals. setNowHp and setNowMp clamp each value
	/// before storing it.
	/// </summary>
	private int _nowHP;
    private int _nowMP;

	protected ArrayList _aMonsSkill;

	/// <summary>
	/// Built by _updateTrait: the species latent trait comes first as type 1 when the species has
	/// one, followed by each sent trait as type 2.
	/// </summary>
	protected List<ProfileMonsterTrait> _aTrait;

	/// <summary>
	/// setProfile stores breedGeneration minus one in _numCouple. m_numCouple reports that count
	/// capped at 999.
	/// </summary>
	protected int _numSynthe;
	protected int _numCouple;
	
	protected int _bornTime;

	protected ArrayList _aUseFood;
	protected Hashtable _abUseFood;
	protected float _foodScale;

	protected ProfileMonsterLevelup _profileLvup;
	
	protected PassiveSkillHelper _passiveSkill = null;

	// 移動時のスキルパラ.
	public class TempStatusOfs
	{
		/// <summary>
		/// Every field starts at zero, so an offset that was never filled adds nothing in
		/// _updateTotalParam.
		/// </summary>
		public TempStatusOfs(){ clear(); }
		public void clear(){ _hp = _mp = _atk = _def = _agl = _int = 0; _ddg = _crt = 0.0f; }
		//
		public int m_hp{ get{ return _hp; } set{ _hp = value; } }
		public int m_mp{ get{ return _mp; } set{ _mp = value; } }
		public int m_atk{ get{ return _atk; } set{ _atk = value; } }
		public int m_def{ get{ return _def; } set{ _def = value; } }
		public int m_agl{ get{ return _agl; } set{ _agl = value; } }
		public int m_int{ get{ return _int; } set{ _int = value; } }
		public float m_ddg{ get{ return _ddg; } set{ _ddg = value; } }
		public float m_crt{ get{ return _crt; } set{ _crt = value; } }
		//
		private int _hp;
		private int _mp;
		private int _atk;
		private int _def;
		private int _agl;
		private int _int;
		private float _ddg;
		private float _crt;
	}

	protected bool _bCarriageTarget;

	/// <summary>
	/// Loaded from the server's "status" value. Each stat change made in this class adds the same
	/// delta, so the value keeps matching the sum memoryCheck recomputes.
	/// </summary>
	protected int _checkSum;

	protected bool _bEnCh = false;
	/// <summary>
	/// Caches the memoryCheck result on each _updateTotalParam; setProfile resets it to 0 first.
	/// </summary>
	protected int _sumSub = 0;
	
	/// <summary>
	/// Bitfield read by the state properties through _isState. The bit number is the argument each
	/// property passes.
	/// </summary>
	protected int _stateBit;

	// 現在のモンスのステータス上限値
	protected int _capHP;
	protected int _capMP;
	protected int _capAtk;
	protected int _capDef;
	protected int _capAgl;
	protected int _capInt;
	protected int _capLuk;

	/// <summary>
	/// Shown by m_dispCapRank and passed to every ProfileMonsBasicStatus built from server data
	/// here.
	/// </summary>
	private int _capRank;

	protected TempStatusOfs _passiveSkillOffset = new TempStatusOfs();	// パッシブスキルによるステータス差分(味方パーティのみ).

	protected TempStatusOfs _traitOffsetStatus = new TempStatusOfs();		// 特性によるステータス差分(通常時の特性).
	protected TempStatusOfs _traitOffsetBattle = new TempStatusOfs();	// 特性によるステータス差分(バトル時, バトルで実装).

	/// <summary>
	/// Holds the species resist values unless the server sent aResist, in which case that array is
	/// used instead. Every resist query hands this array to the species object.
	/// </summary>
	protected int[] _aResistVal = null;
	
	/// <summary>
	/// Species and family start at -1, and most other fields stay at their defaults until
	/// setProfile or copy runs.
	/// </summary>
	public ProfileMonster()
		: base()
	{
		_speciesId = -1;
		_familyId = -1;
		_aUseFood = new ArrayList();
		_abUseFood = new Hashtable();
		_foodScale = 1.0f;
		_bDefaultNick = false;
	}

	//
	// プロパティ
	//
	public int m_uniqId{ get{ return _uniqId; } }
	public string m_nick{ get{ return _nick; } set{ _nick = value; } }
	public bool m_bDefaultNick{ get{ return _bDefaultNick; } }
	public string m_seikaku{ get{ return _seikaku; } }
	public int m_enemyExp{ get{ return _enemyExp; } }
	public int m_enemyGold{ get{ return _enemyGold; } }
	public int m_level{ get{ return _level; } }
	/// <summary>
	/// The level is formatted two characters wide and then converted to full-width, so level 5
	/// becomes a padded space followed by 5. Once the level has reached m_levelMax, the text is
	/// placed between two color tags.
	/// </summary>
	public string m_dispLevel
	{
		get
		{
			string str = ZnUtils.str2zenkaku(Printf.printf("%2d",m_level));
			if(m_level >= m_levelMax){
                str = TextControl.createColorTag(16770560) + str + TextControl.createColorTag(0xffffffff);
			}
			return str;
		}
	}
	public int m_expType{ get{ return m_rank; } }

	/// <summary>
	/// XOR-ing with the same constant again undoes the stored form, so these properties return the
	/// plain totals.
	/// </summary>
	public int m_totalHp{ get{ return _totalHp ^ MonsterCommon.FAKE_CODE; } }
	public int m_totalMp{ get{ return _totalMp ^ MonsterCommon.FAKE_CODE; } }
	public int m_totalAtk{ get{ return _totalAtk ^ MonsterCommon.FAKE_CODE; } }
	public int m_totalDef{ get{ return _totalDef ^ MonsterCommon.FAKE_CODE; } }
	public int m_totalInt{ get{ return _totalInt ^ MonsterCommon.FAKE_CODE; } }
	public int m_totalAgl{ get{ return _totalAgl ^ MonsterCommon.FAKE_CODE; } }
	public float m_totalDdg{ get{ return _totalDdg; } }
	public float m_totalCrt{ get{ return _totalCrt; } }
	public int m_totalLuk{ get{ return _totalLuk; } }


	public int m_orgHp{ get{ return _hp; } }
	public int m_orgMp{ get{ return _mp; } }
	public int m_orgAtk{ get{ return _atk; } }
	public int m_orgDef{ get{ return _def; } }
	public int m_orgInt{ get{ return _int; } }
	public int m_orgAgl{ get{ return _agl; } }
	public float m_orgDdg{ get{ return _ddg; } }
	public float m_orgCrt{ get{ return _crt; } }
	public int m_orgLuk{ get{ return _luk; } }

	// ステータスパレード用のプロパティ(プロフィールのステータスにスキルパラ、装備パラメータの補正をかけた値).
	public int m_statusHp{ get{return this.m_orgHp + this._equipStatus.m_hp + this._traitOffsetStatus.m_hp;} }
	/// <summary>
	/// Each value is the base stat plus the equipment bonus plus the out-of-battle trait offset.
	/// Passive and battle offsets are added later in _updateTotalParam, not here, and luck takes no
	/// offsets at all.
	/// </summary>
	public int m_statusMp{ get{return this.m_orgMp + this._equipStatus.m_mp + this._traitOffsetStatus.m_mp;} }
	public int m_statusAtk{ get{return this.m_orgAtk + this._equipStatus.m_atk + this._traitOffsetStatus.m_atk;} }
	public int m_statusDef{ get{return this.m_orgDef + this._equipStatus.m_def + this._traitOffsetStatus.m_def;} }
	public int m_statusInt{ get{return this.m_orgInt + this._equipStatus.m_int + this._traitOffsetStatus.m_int;} }
	public int m_statusAgl{ get{return this.m_orgAgl + this._equipStatus.m_agl + this._traitOffsetStatus.m_agl;} }
	public float m_statusDdg{ get{return this.m_orgDdg + this._equipStatus.m_ddg + this._traitOffsetStatus.m_ddg;} }
	public float m_statusCrt{ get{return this.m_orgCrt + this._equipStatus.m_crt + this._traitOffsetStatus.m_crt;} }
	public int m_statusLuk{ get{return this.m_orgLuk;} }
	
	// ステータス成長とモンス必殺の値(表示用)を足したもの
	public int m_bonusHp{ get{return this._seedBonusDetail.m_orgHp + this._equipStatus.m_hp + this._traitOffsetStatus.m_hp;} }
	/// <summary>
	/// Seed growth values from _seedBonusDetail, with the equipment and trait offsets added.
	/// isSeedStatusMax compares these sums against 99.
	/// </summary>
	public int m_bonusMp{ get{return this._seedBonusDetail.m_orgMp + this._equipStatus.m_mp + this._traitOffsetStatus.m_mp;} }
	public int m_bonusAtk{ get{return this._seedBonusDetail.m_orgAtk + this._equipStatus.m_atk + this._traitOffsetStatus.m_atk;} }
	public int m_bonusDef{ get{return this._seedBonusDetail.m_orgDef + this._equipStatus.m_def + this._traitOffsetStatus.m_def;} }
	public int m_bonusInt{ get{return this._seedBonusDetail.m_orgInt + this._equipStatus.m_int + this._traitOffsetStatus.m_int;} }
	public int m_bonusAgi{ get{return this._seedBonusDetail.m_orgAgl + this._equipStatus.m_agl + this._traitOffsetStatus.m_agl;} }
	public float m_bonusDdg{ get{return this._seedBonusDetail.m_orgDdg + this._equipStatus.m_ddg + this._traitOffsetStatus.m_ddg;} }
	public float m_bonusCrt{ get{return this._seedBonusDetail.m_orgCrt + this._equipStatus.m_crt + this._traitOffsetStatus.m_crt;} }
	
	// ステータス成長値のみの値(表示用)
	public int m_seedBonusHp{ get{return this._seedBonusDetail.m_orgHp;} }
	public int m_seedBonusMp{ get{return this._seedBonusDetail.m_orgMp;} }
	public int m_seedBonusAtk{ get{return this._seedBonusDetail.m_orgAtk;} }
	public int m_seedBonusDef{ get{return this._seedBonusDetail.m_orgDef;} }
	public int m_seedBonusInt{ get{return this._seedBonusDetail.m_orgInt;} }
	public int m_seedBonusAgi{ get{return this._seedBonusDetail.m_orgAgl;} }
	public float m_seedBonusDdg{ get{return this._seedBonusDetail.m_orgDdg;} }
	public float m_seedBonusCrt{ get{return this._seedBonusDetail.m_orgCrt;} }
	
	// 初期LUC
	public int m_initialLuk{ get{ return this._baseDetail.m_orgLuk; } }
	// 初期LUCが「パートナーのLUC」かどうか
	public bool m_bPartnerLuk{ get{ return (this._baseDetail.m_orgLuk == -1); } }

	public ProfileMonsterEquipStatus m_equipStatus{ get{ return _equipStatus; } }

	/// <summary>
	/// The setter writes the value directly and does not change the level or the exp bounds.
	/// </summary>
	public int m_nowExp{ get{ return _nowExp; } set{ _nowExp = value; } }
	public int m_preExp{ get{ return _preExp; } }
	public int m_nextExp{ get{ return _nextExp; } }

	public float m_moveSpeed{ get{ return _moveSpeed; } }
	public int m_attackDelay
	{
		get
		{
			// Each read scales the stored delay by the battle profile's attack delay scale, rounds
			// it to an int, then converts it through ASutil.Calc15FrameRateTo.
			int attackDelay = AScomp.toInt(_attackDelay*ProfileSystem.m_profileBattle.m_attackDelayScale);
			return ASutil.Calc15FrameRateTo(attackDelay);
		}
	}

	public int m_levelMax
	{
		get
		{
			return this.m_maxLevel;
		}
	}

	public AsPoint m_formationPos
	{
		get
		{
			return _formationPos.clone();
		}
		set
		{
			_formationPos = value.clone();
		}
	}

	public bool m_bDead { get { return _bDead; } set { _bDead = value; } }

	public ProfileItem m_dropItem { get { return _dropItem; } }

	public int m_rank { get { return _rank; } }
	public int m_rankupLevel { get { return _rankupLevel; } }

	/// <summary>
	/// ランクアップ限界に達しているか
	/// </summary>
	public bool m_bLimitRank
	{
		get
		{
			if (_rankDefault < 7)
			{
				return m_rank >= 7;
			}
			else
			{
				return m_rank >= 7;
			}
		}
	}

	/// <summary>
	/// ランクアップ可能レベルに達しているか
	/// </summary>
	public bool m_bIsReachedRankupLevel { get { return _rankupLevel != -1 && _rankupLevel <= m_level; } }

	/// <summary>
	/// ランクアップ時に使用するアイテム群種別
	/// </summary>
	public int m_rankupItemTableId { get { return _profSpecies == null ? -1 : _profSpecies.m_rankupTableId; } }

	/// <summary>
	/// ランクアップ時の使用アイテム種別がランク毎に定められているか
	/// </summary>
	public bool m_bIsRankupItemTribe { get { return m_rankupItemTableId == -1; } }

	/// <summary>
	/// Same result as m_skillSlotNum; both look up the slot count for the current rank.
	/// </summary>
	public int m_numSkillSlot { get { return MonsterCommon.getNumSkillSlotByRank(this._rank); } }

	public int m_cost { get { return _cost; } }

	public int m_equipUniqueId { get { return _equipUniqueId; } }

	/// <summary>
	/// 戦略クロの設定
	/// </summary>
	/// <value> 戦略クロ番号 </value>
	public int m_strategy
	{
		get
		{
			return this._strategy;
		}
		set
		{
			// While mission 7 is not cleared and the value differs, a mission-clear request is
			// sent before the value is stored. Assigning the current value sends nothing.
			if (!ProfileSystem.getInstance().isClearMission(7) && _strategy != value)
			{
				NetMediator.getInstance().request(new NetTaskMissionClear(null, 7));
			}
			_strategy = value;
		}
	}

	/// <summary>
	/// 徘徊クロの設定(クロ数に従ってデフォを上下左右の順に反映したリスト)
	/// </summary>
	/// <value> 各クロの移動属性設定 </value>
	public ArrayList m_aPermitSkill{ get{ return _aPermitSkill.Clone() as ArrayList; } }

	/// <summary>
	/// ダイスの標準サイズからの倍率
	/// </summary>
	/// <value> The m_disp scale. </value>
	public float m_dispScale{ get{ return this._dispScale; } }

	/// <summary>
	/// サブステ用. 0が♂, 1が♀.
	/// </summary>
	public int m_sex { get { return this._sex; } }

    /// <summary>
    /// おだて度
    /// </summary>
    public int m_praise { get { return this._praise; } }

    /// <summary>
    /// 研究度.
    /// </summary>
    public int m_numSynthe { get { return this._numSynthe; } }

    /// <summary>
    /// 配合回数(子作り数).
    /// </summary>
    public int m_numCouple { get { return System.Math.Min(this._numCouple, 999); } }
	/// <summary>
	/// Uses the capped count, so any breeding generation above 1 makes this true.
	/// </summary>
	public bool m_isCoupled { get { return (0 < this.m_numCouple); } }

    /// <summary>
    /// 誕生時間.
    /// </summary>
    public int m_bornTime { get { return this._bornTime; } }

    /// <summary>
    /// Counts only skills that are not nothing-skills, using the filtered copy built below.
    /// </summary>
    public bool m_bHaveSkill { get { return this.m_aAvailableMonsSkill.Count > 0;} }

    //スキル情報.
    public ArrayList m_aMonsSkill { get { return this._aMonsSkill.Clone() as ArrayList; } }
    public ArrayList m_aAvailableMonsSkill
    {
        get
        {
            // Works on a clone, so removals never touch _aMonsSkill. The index advances only when
            // nothing was removed, so runs of adjacent nothing-skills are all caught: [A, none,
            // none, B] ends as [A, B].
            ArrayList aMonsSkill = this.m_aMonsSkill;
            for (int i = 0; i < aMonsSkill.Count; )
            {
                if ((aMonsSkill[i] as ProfileMonsterSkill).m_bNothingSkill)
                {
                    aMonsSkill.Remove(aMonsSkill[i]);
                }
                else
                {
                    ++i;
                }
            }
            return aMonsSkill;
        }
    }

	/// <summary>
	/// 特性ID情報.
	/// </summary>
	public ArrayList m_aTraitId { 
		get {
			ArrayList aReturn = new ArrayList();
			// A latent trait (type 1) counts only once isTraitRelease is true, a regular trait
			// (type 2) always counts, and other types are left out. Order follows _aTrait, so a
			// released latent trait comes first.
			foreach(ProfileMonsterTrait mt in this._aTrait) {
				// 潜在特性だった時、開放していれば戻り値に加える
				if (mt.m_type == 1 && this.isTraitRelease ()) {
					aReturn.Add (mt.m_id);
				}

				// 特性であれば戻りに加える
				if (mt.m_type == 2) {
					aReturn.Add (mt.m_id);
				}
			}
			return aReturn;
		}
	}

	/// <summary>
	/// 特性パラメータ情報.
	/// </summary>
	public ArrayList m_aTraitParam { 
		get {
			ArrayList aReturn = new ArrayList();
			// Looks up the parameters of each active trait id; an unknown id trips the debug
			// assert.
			foreach(int id in this.m_aTraitId){
				TraitParam tp = SkillManager.getInstance().getTraitParam(id);
				DebugUtil.assert(tp!=null, "無効な特性ID."+id);
				aReturn.Add(tp);
			}
			return aReturn;
		}
	}

    /// <summary>
    /// SpeciesIdの設定.
    /// </summary>
    public int m_speciesId
    {
        get { return this._speciesId; }
        set
        {
            // The species profile is refetched only when the id actually changes.
            if (this._speciesId != value)
            {
                this._speciesId = value;
                this._profSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(this._speciesId);
            }
        }
    }

    public int m_familyId { get { return this._familyId; } set { this._familyId = value; } }
    public ProfileMonsterSpecies m_profSpecies { get { return this._profSpecies; } }
    
    //HP/MP.
    public int m_nowHp { get { return this._nowHP ^ MonsterCommon.FAKE_CODE; } }
    public int m_nowMp { get { return this._nowMP ^ MonsterCommon.FAKE_CODE; } }

    // Lvup実行準備時の一時格納用
    public ProfileMonsterLevelup m_profLvup
    {
		get{ return _profileLvup; } set{ _profileLvup = value; }
    }

	/// <summary>
	/// 「ダイス表示倍率」「トレーニング実行画面でのダイス表示倍率」の二つのスケールを掛けたもの。
	/// 「ダイスの大きさ」はこのプロパティを使って描画する。
	/// </summary>
	/// <value> The m_specific scale. </value>
	public float m_specificScale { get {
			float scale = 1.0f * _dispScale;
			return scale;
		} }


	/// <summary>
	/// 水火陣風光闇無 の順は ConstantValue.DataTable.CRYSTAL_NAME を参照
	/// </summary>
	/// <param name="resistId">Resist identifier.</param>
	/// <returns>The resist.</returns>
    public int getResistVal(int resistId)
	{
		// The species object resolves the value against this monster's own resist array, which may
		// differ from the species default.
		return _profSpecies.getResistVal (_aResistVal, resistId);
	}

	/// <summary>
	/// 耐性をチェックする
	/// per ResistCheck = 1
	/// nul ResistCheck = 3
	/// more ResistCheck = 5
	/// less ResistCheck = 6
	/// immune ResistCheck = 7
	/// cap ResistCheck = 8
	/// maxResistCheck = 9
	/// </summary>
	/// <returns><c>true</c>, if resist type was ised, <c>false</c> otherwise.</returns>
	/// <param name="resistId">Resist identifier.</param>
	/// <param name="resistType">Resist type.</param>
    public bool isResistType(int resistId, int resistType)
	{
		return _profSpecies.isResistType (_aResistVal, resistId, resistType);
	}

	/// <summary>
	/// pumpkinのBitmapData.drawDisplay2を使ってステータスダイスを表示するための情報
	/// 戻り値の値は、単に戻り値をpumpkinに渡して引数とさせるだかでよい
	/// </summary>
	public ProfileMonsterSpecies.DispResistsInfo getDispResists()
	{
		return _profSpecies.getDispResists (_aResistVal);
	}

	/// <summary>
	/// ニックネームをセット
	/// </summary>
	/// <param name="val">ニックネーム</param>
	public void updateNickname(string val)
	{
		// _bDefaultNick is true when the server sent a non-empty nick. The rename therefore
		// applies only to monsters whose nick fell back to the species name.
		if (!_bDefaultNick)
		{
			m_nick = val;
		}
	}

	/// <summary>
	/// 指定の特性が解除可能かどうか
	/// </summary>
	/// <param name="traitId">特性ID</param>
	/// <returns>解除可能ならtrue</returns>
	public bool canRemoveTrait(int traitId)
	{
		return _profSpecies.canRemoveTrait(traitId);
	}

	/// <summary>
	/// スキルスロット数
	/// </summary>
	/// <value>スロットの数。ランク別</value>
	public int m_skillSlotNum { get { return MonsterCommon.getNumSkillSlotByRank(m_rank); } }
	
	/// <summary>
	/// 特性スロット数
	/// </summary>
	/// <value>スロットの数。ランク別</value>
	public int m_traitSlotNum { get { return MonsterCommon.getNumTraitSlotByRank(m_rank); } }
	
	/// <summary>
	/// 体力がパッシブスキルにより変更されているか
	/// </summary>
	/// <value><c>true</c> パッシブ効果がかかっている／<c>false</c> パッシブ効果がかかっていない</value>
	public bool m_bPassiveOfsHp { get { return (_passiveSkillOffset.m_hp != 0); } }
	
	/// <summary>
	/// マジカルアクションスピードがパッシブスキルにより変更されているか
	/// </summary>
	/// <value><c>true</c> パッシブ効果がかかっている／<c>false</c> パッシブ効果がかかっていない</value>
	public bool m_bPassiveOfsMp { get { return (_passiveSkillOffset.m_mp != 0); } }
	
	/// <summary>
	/// へんげATKがパッシブスキルにより変更されているか
	/// </summary>
	/// <value><c>true</c> パッシブ効果がかかっている／<c>false</c> パッシブ効果がかかっていない</value>
	public bool m_bPassiveOfsAtk { get { return (_passiveSkillOffset.m_atk != 0); } }
	
	/// <summary>
	/// ころげDEFがパッシブスキルにより変更されているか
	/// </summary>
	/// <value><c>true</c> パッシブ効果がかかっている／<c>false</c> パッシブ効果がかかっていない</value>
	public bool m_bPassiveOfsDef { get { return (_passiveSkillOffset.m_def != 0); } }
	
	/// <summary>
	/// ようじんINTがパッシブスキルにより変更されているか
	/// </summary>
	/// <value><c>true</c> パッシブ効果がかかっている／<c>false</c> パッシブ効果がかかっていない</value>
	public bool m_bPassiveOfsInt { get { return (_passiveSkillOffset.m_int != 0); } }
	
	/// <summary>
	/// たいりょくAGIがパッシブスキルにより変更されているか
	/// </summary>
	/// <value><c>true</c> パッシブ効果がかかっている／<c>false</c> パッシブ効果がかかっていない</value>
	public bool m_bPassiveOfsAgl { get { return (_passiveSkillOffset.m_agl != 0); } }
	
	/// <summary>
	/// きもだめしがパッシブスキルにより変更されているか
	/// </summary>
	/// <value><c>true</c> パッシブ効果がかかっている／<c>false</c> パッシブ効果がかかっていない</value>
	public bool m_bPassiveOfsDdg { get { return (_passiveSkillOffset.m_ddg != 0f); } }

	/// <summary>
	/// ぜつだいがパッシブスキルにより変更されているか
	/// </summary>
	/// <value><c>true</c> パッシブ効果がかかっている／<c>false</c> パッシブ効果がかかっていない</value>
	public bool m_bPassiveOfsCrt { get { return (_passiveSkillOffset.m_crt != 0f); } }

	/// <summary>
	/// mover使用
	/// </summary>
	public bool m_bCarriageTarget { get { return this._bCarriageTarget; } }

	/// <summary>
	/// トレーニング結果反映時に、変更されたかを判定する
	/// </summary>
	/// <returns>装備状態が変更されているかの<c>true/false</c></returns>
	public bool m_bUpdateEquip { get { return (_equipUniqueId != _equipUniqueIdOrg); } }
	/// <summary>
	/// トレーニング結果反映時に、戦略クロが変更されているかを判定する
	/// </summary>
	/// <value>戦略クロが変更されているかの<c>true/false</c></value>
	public bool m_bUpdateStrategy { get { return (_strategy != _strategyOrg); } }
	/// <summary>
	/// トレーニング結果反映時に、徘徊クロの設定に変更があるかを判定する
	/// </summary>
	/// <value>徘徊クロの設定に変更があるかの<c>true/false</c></value>
	public bool m_bUpdateaPermitSkill {
		get
		{
			// Walks the current list only. An entry that differs from the snapshot, or has no
			// snapshot entry, counts as a change, but extra trailing snapshot entries do not:
			// current [true] against snapshot [true, false] reports no change.
			for (int i = 0; i < _aPermitSkill.Count; i++)
			{
				if (_aPermitSkillOrg.Count <= i || !object.Equals(_aPermitSkill[i], _aPermitSkillOrg[i])) { return true; }
			}
			return false;
		}
	}
    /// <summary>
    /// トレーニング結果反映時に、体力の設定に変更があるかを判定する
    /// </summary>
    /// <value>体力の設定に変更があるかの<c>true/false</c></value>    
	public bool m_bUpdateHP { get { return (_hpOrg != _nowHP); } }
    /// <summary>
    /// トレーニング結果反映時に、魔力の設定に変更があるかを判定する
    /// </summary>
    /// <value>魔力の設定に変更があるかの<c>true/false</c></value>
	public bool m_bUpdateMP { get { return (_mpOrg != _nowMP); } }
    /// <summary>
    /// どれか一つでもステータスに変更があるか判定する
    /// </summary>
    /// <value>一つでも設定に変更があるかの<c>true/false</c></value>

	public bool m_bUpdateStatus { get {
			// True if any one of the five tracked settings differs from its _…Org snapshot.
			return(
				m_bUpdateEquip ||
				m_bUpdateaPermitSkill ||
				m_bUpdateStrategy ||
				m_bUpdateHP ||
				m_bUpdateMP
				);
		} }

	/// <summary>
	/// After this call, the m_bUpdate* properties measure changes from the current state. The
	/// permit list is cloned so that later edits do not alter the snapshot.
	/// </summary>
	public void resetUpdateFlag()
	{
		_equipUniqueIdOrg = _equipUniqueId;
		_strategyOrg = _strategy;
		_aPermitSkillOrg = ((ArrayList)_aPermitSkill.Clone());
		_hpOrg = _nowHP;
		_mpOrg = _nowMP;
	}

	public string m_callMonsterId
	{
		get { return _callMonsterId; }
	}

	public string m_splitMonsterId
	{
		get { return _splitMonsterId; }
	}
	
	/// <summary>
	/// Mons情報からMonsの設定.
	/// </summary>
	/// <param name="objectData">Object.</param>
	public override void setProfile(Hashtable objectData)
	{
		// The species is resolved first because the nick fallback, traits, passive skill and
		// resist values below all read _profSpecies.
		_speciesId = AScomp.toInt(objectData["speciesId"]);
		_profSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(_speciesId);
		_familyId = AScomp.toInt(objectData["familyId"]);

		_uniqId = AScomp.toInt(objectData["id"]);

		_nick = (string)objectData["nick"];
		// An empty nick is replaced by the species name and leaves _bDefaultNick false, which lets
		// updateNickname change it later.
		_bDefaultNick = _nick != string.Empty ? true : false;
		if (_nick == string.Empty)
		{
			_nick = _profSpecies.m_name;
		}
		
		_level = AScomp.toInt(objectData["level"]);

		_enemyExp = AScomp.toInt(objectData["exp"]);
		_enemyGold = AScomp.toInt(objectData["gold"]);

		_hp = AScomp.toInt(objectData["HP"]);
		_mp = AScomp.toInt(objectData["MP"]);
		_atk = AScomp.toInt(objectData["Atk"]);
		_def = AScomp.toInt(objectData["Def"]);
		_int = AScomp.toInt(objectData["Int"]);
		_agl = AScomp.toInt(objectData["Agl"]);
		_ddg = AScomp.toFloat(objectData["ddg"]);
		_crt = AScomp.toFloat(objectData["crt"]);
		_luk = AScomp.toInt(objectData["Luk"]);

		_capHP = AScomp.toInt(objectData["capHP"]);
		_capMP = AScomp.toInt(objectData["capMP"]);
		_capAtk = AScomp.toInt(objectData["capAtk"]);
		_capDef = AScomp.toInt(objectData["capDef"]);
		_capAgl = AScomp.toInt(objectData["capAgl"]);
		_capInt = AScomp.toInt(objectData["capInt"]);
		_capLuk = AScomp.toInt(objectData["capLuk"]);

        // The checksum is loaded together with the stats. _sumSub is cleared here and recomputed
        // by _updateTotalParam near the end of this method.
        _checkSum = AScomp.toInt(objectData["status"]);
		_sumSub = 0;

		_orgMoveSpeed = AScomp.toFloat(objectData["moveSpeed"]);

		_seikaku = (string)objectData["seikaku"];

		_formationPos = new AsPoint(
			AScomp.toFloat(objectData["x"]),
			AScomp.toFloat(objectData["y"])
			);

		_levelMax = AScomp.toInt(objectData["levelMax"]);

		_nowExp = AScomp.toInt(objectData["nowExp"]);
        // Accepts the previous-exp value under either the preExp or the prevExp key.
        _preExp = objectData.ContainsKey("preExp") ? AScomp.toInt(objectData["preExp"]) : AScomp.toInt(objectData["prevExp"]);
		_nextExp = AScomp.toInt(objectData["nextExp"]);

        _numSynthe = AScomp.toInt(objectData["numSynthe"]);
        // breedGeneration 1 gives 0 couplings, and 3 gives 2.
        _numCouple = AScomp.toInt(objectData["breedGeneration"]) - 1;

		_bornTime = AScomp.toInt(objectData["bornTime"]);

		_dropItem = null;
		// Only the first entry of aDrop becomes the drop item; a missing or empty list leaves it
		// null.
		if (objectData["aDrop"] != null && (objectData["aDrop"] as ArrayList).Count != 0)
		{
			_dropItem = new ProfileItem(-1, -1);
			_dropItem.setProfile((objectData["aDrop"] as ArrayList)[0] as Hashtable);
		}
		
		_rank = AScomp.toInt(objectData["rank"]);
		int rankDiff = AScomp.toInt(objectData["rankDiff"]);
		_rankDefault = _rank - rankDiff;
        // A missing rankUpLv becomes -1, meaning no rank-up level.
        _rankupLevel = objectData["rankUpLv"] != null ? AScomp.toInt(objectData["rankUpLv"]) : -1;

		_cost = AScomp.toInt(objectData["cost"]);

		_strategyOrg = _strategy = AScomp.toInt(objectData["strategy"]);
        // The sent list is cloned so later edits never write back into objectData. Without the key
        // an empty list is used, and the snapshot is a further clone.
        _aPermitSkill = (objectData.ContainsKey("aPermitSkill") && objectData["aPermitSkill"] != null) ? (objectData["aPermitSkill"] as ArrayList).Clone() as ArrayList : new ArrayList();
        _aPermitSkillOrg = _aPermitSkill.Clone() as ArrayList;

        _dispScale = AScomp.toFloat(objectData["dispScale"]);
        _sex = AScomp.toInt(objectData["sex"]);
        _praise = AScomp.toInt(objectData["praise"]);

        _capRank = AScomp.toInt(objectData["capRank"]);

        _equipUniqueIdOrg = _equipUniqueId = AScomp.toInt(objectData["equipUniqueId"]);
		// Must exist before any status property is read, because every m_status* property
		// dereferences _equipStatus.
		_equipStatus = new ProfileMonsterEquipStatus(0, 0, 0, 0, 0, 0, 0.0f, 0.0f, null, null); // パラメータが来ていなければダミーを作る
		_equipStatus.setParam(objectData["equipParameter"] as Hashtable); // 装備パラメータのセット

		// Replaces the skill list; its indexes are expected to line up with the aPermitSkill flags
		// loaded above.
		this.setSkillArray(objectData["aSkill"] as ArrayList);

		// 会話時は特性は送られない
		objectData["aTrait"] = (objectData["aTrait"] != null) ? objectData["aTrait"] : new ArrayList();
		// A missing aTrait is first stored back into objectData as an empty list, so _updateTrait
		// never iterates null.
		this._updateTrait(objectData["aTrait"] as ArrayList);

		// Both the passive skill helper and its select id come from the species data.
		_passiveSkill = new PassiveSkillHelper(_profSpecies.m_passiveSkillId);
		_passiveSkillSelectId = _profSpecies.m_passiveSkillSelectId;

        // ステータス用
		_aResistVal = _profSpecies.m_aResistVal;
		// A sent aResist array replaces the species default set just above.
		if( objectData["aResist"] != null )
		{
			_aResistVal = (int[])(objectData["aResist"] as ArrayList).ToArray(typeof(int));
		}
        
		// Entries are read by position: 0 is the base, 1 the seed bonus and 3 the couple bonus,
		// while index 2 is not read. A shorter list leaves the later ones null.
		ArrayList _aCheckBasicStatus = objectData["aParameterDetail"] as ArrayList;
		Hashtable _baseStatus  = 1 <= _aCheckBasicStatus.Count ? _aCheckBasicStatus[0] as Hashtable : null;
		Hashtable _baseBSStatus = 2 <= _aCheckBasicStatus.Count ? _aCheckBasicStatus[1] as Hashtable : null;
		Hashtable _baseCBStatus = 4 <= _aCheckBasicStatus.Count ? _aCheckBasicStatus[3] as Hashtable : null;
		_baseDetail = new ProfileMonsBasicStatus(_baseStatus, _levelMax, _rank, _rankDefault, _capRank);
		// Missing bonus entries become an all-zero status, so the bonus properties and the passive
		// offset calls never hit null.
		if (_baseBSStatus == null)
		{
			_seedBonusDetail = ProfileMonsBasicStatus.generate(0, 0, 0, 0, 0, 0, 0, 0, 0f, 0f, 0, 0, 0, 0, 0);
		}
		else
		{
			_seedBonusDetail = new ProfileMonsBasicStatus(_baseBSStatus, _levelMax, 0, _rankDefault, _capRank);
		}
		_seedBonusDetail.m_bDispPlusMinus = true;
		if (_baseCBStatus == null)
		{
            _coupleBonusDetail = ProfileMonsBasicStatus.generate(0, 0, 0, 0, 0, 0, 0, 0, 0f, 0f, 0, 0, 0, 0, 0);
		}
		else
		{
			_coupleBonusDetail = new ProfileMonsBasicStatus(_baseCBStatus, _levelMax, 0, _rankDefault, _capRank);
		}
        _coupleBonusDetail.m_bDispPlusMinus = true;
		_coupleBonusDetail.m_bDispCapRank = true;

		// 移動関係＆特性補正
		_moveSpeed = _orgMoveSpeed * 0.45f * 0.05f;
		// This call runs on the previous totals; _updateTotalParam below calls it again with the
		// fresh agility.
		_updateAttackDelay();
        this._bCarriageTarget = System.Convert.ToBoolean(objectData["bCarriageTarget"]);

		m_initTension = System.Convert.ToInt32(objectData["tention"]);
		_stateBit = System.Convert.ToInt32(objectData["stateBit"]);
		this.m_bParadeRuleSealTrait = false;

		// Order matters here. Trait offsets read _baseDetail and the traits, the total update
		// needs those offsets and the equipment status, and setNowHp/setNowMp clamp against the
		// new totals. Passing false avoids a second total update.
		updateTraitOffset(false);
		_updateTotalParam(true);

		// HP and MP are set only after the totals exist, since each setter clamps to them.
		setNowHp(AScomp.toInt(objectData["nowHp"]));
		setNowMp(AScomp.toInt(objectData["nowMp"]));

		// Death is taken from the raw nowHp value, so 0 or below marks the monster dead whatever
		// setNowHp stored.
		_bDead = AScomp.toInt(objectData["nowHp"]) <= 0;

		_hpOrg = _nowHP;
		_mpOrg = _nowMP;

		_callMonsterId = (objectData["callMonsExId"] != null) ? AScomp.toString(objectData["callMonsExId"]) : string.Empty;
		_splitMonsterId = (objectData["splitMonsExId"] != null) ? AScomp.toString(objectData["splitMonsExId"]) : string.Empty;
	}

	/// <summary>
	/// 装備品情報登録
	/// </summary>
	/// <param name="equipHash"></param>
	public void setEquipItem(Hashtable equipHash)
	{
		// Builds a fresh ProfileEquip on each call and marks it as owned by another; it does not
		// touch _equipUniqueId or the stat totals.
		_equipItem = new ProfileEquip();
		_equipItem.setProfile(equipHash);
		_equipItem.setOtherOwner();
	}

	public bool hasEquipItem()
	{
		return (_equipItem != null);
	}

	public ProfileEquip getEquipItem()
	{
		return _equipItem;
	}

	protected void _updateAttackDelay()
	{
		// Reads the decoded agility total, so the delay follows each _updateTotalParam.
		_attackDelay = Interpolate.Get(999, 1, 45, 145, 0, this.m_totalAgl);
		_attackDelay = AScomp.toInt(_attackDelay*1.0f);
	}

	public ArrayList selectBasicStatus()
	{
		// Builds a status from the raw fields, then layers on the passive offsets, the forced
		// display totals, the equipment offsets and this monster's limits. The returned list holds
		// base, seed bonus, couple bonus and current status in that order, and copy relies on the
		// first three positions.
		ProfileMonsBasicStatus baseStatus = ProfileMonsBasicStatus.generate(_level, _levelMax, _hp, _mp, _atk, _def, _agl, _int, _crt, _ddg, _luk, _cost, _rank, _rankDefault, _capRank);
		baseStatus.setPassiveOffset(_passiveSkillOffset.m_hp, _passiveSkillOffset.m_mp, _passiveSkillOffset.m_atk, _passiveSkillOffset.m_def, _passiveSkillOffset.m_agl, _passiveSkillOffset.m_int, _passiveSkillOffset.m_crt, _passiveSkillOffset.m_ddg);
        baseStatus.setForceDispStatus(this.m_totalHp, this.m_totalMp, this.m_totalAtk, this.m_totalDef, this.m_totalAgl, this.m_totalInt, this.m_totalCrt, this.m_totalDdg, this.m_totalLuk);
		baseStatus.setEquipOffset(_equipStatus.m_hp, _equipStatus.m_mp, _equipStatus.m_atk, _equipStatus.m_def, _equipStatus.m_agl, _equipStatus.m_int, _equipStatus.m_crt, _equipStatus.m_ddg);
		baseStatus.setStatusLimit(this);
		baseStatus.m_bDispFoodPassiveColor = true;
		return (new ArrayList() { _baseDetail, _seedBonusDetail, _coupleBonusDetail, baseStatus });
	}

	public int compareDetailStatus()
	{
        ProfileMonsBasicStatus baseStatus = ProfileMonsBasicStatus.generate(_level, _levelMax, _hp, _mp, _atk, _def, _agl, _int, _crt, _ddg, _luk, _cost, _rank, _rankDefault, _capRank);
		// Compares the stored base detail with a status built from the current raw fields;
		// ProfileMonsBasicStatus defines what the returned int means.
		return _baseDetail.compareStatus(baseStatus);
	}

	public int compareDetailCost()
	{
        ProfileMonsBasicStatus baseStatus = ProfileMonsBasicStatus.generate(_level, _levelMax, _hp, _mp, _atk, _def, _agl, _int, _crt, _ddg, _luk, _cost, _rank, _rankDefault, _capRank);
        return _baseDetail.compareCost(baseStatus);
	}

    public bool isTraitRelease()
    {
        // With m_latentTraitOpenNum at 3, the latent trait opens at the third coupling.
        return _numCouple >= _profSpecies.m_latentTraitOpenNum;
    }

    public int getTraitReleaseRest()
    {
        // Gives the couplings still needed before the latent trait opens, never below zero. An
        // open count of 3 gives 2 after one coupling and 0 after five.
        int rest_num = _profSpecies.m_latentTraitOpenNum - _numCouple;
        if (rest_num < 0)
        {
            rest_num = 0;
        }
        return rest_num;
    }

	/// <summary>
	/// ランクアップ可能かどうかの判定
	/// </summary>
	/// <param name="ignoreDead">死亡状態を無視するかどうか</param>
	/// <param name="ignoreLevel">レベル条件を無視するかどうか</param>
	/// <returns></returns>
	public bool isCanRankup(bool ignoreDead = false, bool ignoreLevel = false)
	{
		// The parade state bit must be set and the rank must not be at its limit. The level and
		// death conditions are each skipped when their ignore flag is true.
		bool result = m_bEnableParade && !m_bLimitRank;
		if (!ignoreLevel)
		{
			result = result && m_bIsReachedRankupLevel;
		}
		if (!ignoreDead)
		{
			result = result && !_bDead;
		}
		return result;
	}

	public void copy(ProfileMonster src)
	{
		_speciesId = src.m_speciesId;
		// The species profile is refetched from the manager rather than taken from src.
		_profSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(_speciesId);
		_familyId = src.m_familyId;
		_uniqId = src.m_uniqId;

		_nick = src.m_nick;
		_bDefaultNick = src.m_bDefaultNick;
		
		_level = src.m_level;
		
		_enemyExp = src.m_enemyExp;
		_enemyGold = src.m_enemyGold;

		_hp = src.m_orgHp;
		_mp = src.m_orgMp;
		_atk = src.m_orgAtk;
		_def = src.m_orgDef;
		_int = src.m_orgInt;
		_agl = src.m_orgAgl;
		_luk = src.m_orgLuk;
		_checkSum = src.m_check;
		_orgMoveSpeed = src._orgMoveSpeed;

		_capHP = src.m_maxHp;
		_capMP = src.m_maxMp;
		_capAtk = src.m_maxAtk;
		_capDef = src.m_maxDef;
		_capAgl = src.m_maxAgl;
		_capInt = src.m_maxInt;
		_capLuk = src.m_maxLuk;

		// The equipment status is cloned so later equipment changes on either instance stay
		// separate.
		_equipStatus = src.m_equipStatus.clone();

		_moveSpeed = src.m_moveSpeed;
		_attackDelay = src.m_attackDelay;

		_seikaku = src.m_seikaku;

		_formationPos = src.m_formationPos;

		_levelMax = src.m_levelMax;

		_nowExp = src.m_nowExp;
		_preExp = src.m_preExp;
		_nextExp = src.m_nextExp;

		_numSynthe = src.m_numSynthe;
		_numCouple = src.m_numCouple;

		_bornTime = src.m_bornTime;

		_dropItem = src.m_dropItem;
		
		_rank = src.m_rank;
		_rankDefault = src._rankDefault;
		_rankupLevel = src._rankupLevel;
		
		_cost = src.m_cost;
		
		_strategyOrg = _strategy = src.m_strategy;
		_aPermitSkill = src.m_aPermitSkill.Clone() as ArrayList;
		_aPermitSkillOrg = _aPermitSkill.Clone() as ArrayList;

        _dispScale = src.m_dispScale;
        _sex = src.m_sex;

        _ddg = src.m_orgDdg;
        _crt = src.m_orgCrt;

        _praise = src.m_praise;

        _equipUniqueIdOrg = _equipUniqueId = src.m_equipUniqueId;
        this.m_bStatusCap = src.m_bStatusCap;

		// The skill list and trait list get new containers so list edits here do not change src.
		// The skill and trait objects inside them are still shared.
		_aMonsSkill = src.m_aMonsSkill.Clone() as ArrayList;

		_aTrait = new List<ProfileMonsterTrait>(src.m_aTrait);

		_passiveSkill = new PassiveSkillHelper(src.m_passiveSkillId);
		_passiveSkillSelectId = src.m_passiveSkillSelectId;

		_capRank = src.m_capRank;
		// The detail statuses come from positions 0 to 2 of src.selectBasicStatus and are cloned.
		// A null entry leaves this instance's existing detail in place.
		ArrayList baseStatus = src.selectBasicStatus();
		if(baseStatus[0] != null)_baseDetail = (baseStatus[0] as ProfileMonsBasicStatus).clone();
		if(baseStatus[1] != null)_seedBonusDetail = (baseStatus[1] as ProfileMonsBasicStatus).clone();
		if(baseStatus[2] != null)_coupleBonusDetail = (baseStatus[2] as ProfileMonsBasicStatus).clone();

		// Follows the same order as setProfile: trait offsets, then totals, then HP and MP,
		// because setNowHp clamps against the fresh totals.
		updateTraitOffset(false);
		_updateTotalParam(true);

		setNowHp(src.m_nowHp);
		setNowMp(src.m_nowMp);

		_bDead = src.m_bDead;

		_hpOrg = _nowHP;
		_mpOrg = _nowMP;

		m_initTension = src.m_initTension;
		_stateBit = src._stateBit;

		_aResistVal = src._aResistVal;
	}

	/// <summary>
	/// 通信レスポンスのaNetSkill形式で受信して使用する
	/// </summary>
	/// <param name="aNetSkill">a net skill.</param>
	public void setSkillArray(ArrayList aNetSkill)
	{
		// Replaces the whole skill list but leaves _aPermitSkill as it is, so the caller is
		// responsible for keeping the two lists aligned.
		_aMonsSkill = new ArrayList();
		foreach(Hashtable hsNetSkill in aNetSkill)
		{
			ProfileMonsterSkill mkSkill = new ProfileMonsterSkill();
			mkSkill.setNetData(hsNetSkill);
			_aMonsSkill.Add(mkSkill);
		}
	}

	/// <summary>
	/// リセットして再利用する場合の初期化処理
	/// </summary>
	public override void reset()
	{
		// Clears only the species and family; every other field keeps its value until the next
		// setProfile.
		_speciesId = 0;
		_profSpecies = null;
		_familyId = -1;
	}

    /// <summary>
    /// 研究と配合を行った際のサブパラメータ設定.
    /// </summary>
    public void setSyntheParam(Hashtable syntheData)
    {
        // Sets only the research count and the level cap; the totals are not recomputed.
        this._numSynthe = AScomp.toInt(syntheData["numSynthe"]);
		this._levelMax = AScomp.toInt(syntheData["maxLevel"]);
    }

    public void setNowHp(int value) {
        // Skips the write when the value is already current. Otherwise it clamps to 0..m_totalHp,
        // so with a total of 120, setting 150 stores 120 and setting -5 stores 0.
        if (this.m_nowHp != value)
        {
            int hp = ZnUtils.limit(value, 0, this.m_totalHp);
            this._nowHP = hp ^ MonsterCommon.FAKE_CODE;
        }
    }
    public void setNowMp(int value) {
        if (this.m_nowMp != value)
        {
            int mp = ZnUtils.limit(value, 0, this.m_totalMp);
			this._nowMP = mp ^ MonsterCommon.FAKE_CODE;
        }
    }

	public void setLevelup(ProfileMonsterLevelup resLvup)
	{
        // Each level-up offset is added to the raw stats, and the checksum and totals are
        // re-synced at the end.
        _level += resLvup.ofsLevel;
		_hp += resLvup.ofsHp;
		_mp += resLvup.ofsMp;
		_atk += resLvup.ofsAtk;
		_def += resLvup.ofsDef;
		_agl += resLvup.ofsAgl;
		_int += resLvup.ofsInt;
		_crt += resLvup.ofsCrt;
		_ddg += resLvup.ofsDdg;

		// The last two entries of aExpNext become the previous and next exp bounds, so the list
		// needs at least two entries.
		_preExp = AScomp.toInt(resLvup.aExpNext[resLvup.aExpNext.Count - 2]);
		_nextExp = AScomp.toInt(resLvup.aExpNext[resLvup.aExpNext.Count - 1]);

		_rank += resLvup.ofsRank;

		_levelMax += resLvup.ofsMaxLevel;

		_numSynthe += resLvup.ofsSynthe;

		// Adds the amount the stat sum in memoryCheck gains, with crit and dodge scaled by 100 and
		// floored. For example, ofsHp 3 with ofsCrt 0.25 adds 3 + 25 = 28.
		_checkSum += AScomp.toInt(resLvup.ofsHp + resLvup.ofsMp + resLvup.ofsAtk + resLvup.ofsDef + resLvup.ofsAgl + resLvup.ofsInt +
			Mathf.Floor(resLvup.ofsCrt*100f) + Mathf.Floor(resLvup.ofsDdg*100f));

		// Recomputes the totals so the raised stats take effect.
		_updateTotalParam (true);
	}

	/// <summary>
	/// ワールド内パートナーのLvup結果反映
	/// </summary>
	/// <param name="lvup">レベルアップパラメータ情報</param>
	/// <param name="nextExp">次のレベルアップに必要なトータル経験値</param>
	public void setBjLevelup(ProfileJourneyLevelupParam lvup, int nextExp = 0)
	{
		// Level and previous exp are replaced only by positive values, and next exp only by a
		// nonzero one; 0 means keep the current value.
		if (lvup.level > 0)
		{
			_level = lvup.level;
		}

		_hp += lvup.ofsHp;
		_mp += lvup.ofsMp;
		_atk += lvup.ofsAtk;
		_def += lvup.ofsDef;
		_agl += lvup.ofsAgl;
		_int += lvup.ofsInt;

		// Only the six integer stats change here, so the checksum moves by exactly their sum.
		_checkSum += lvup.ofsHp + lvup.ofsMp + lvup.ofsAtk + lvup.ofsDef + lvup.ofsAgl + lvup.ofsInt;

		if (lvup.exp > 0)
		{
			_preExp = lvup.exp;
		}
		if (nextExp != 0)
		{
			_nextExp = nextExp;
		}
		
		_updateTotalParam (true);

		// The detail views are rebuilt after the totals, and only when the level-up carries them.
		if (lvup.m_baseDetail != null)
		{
			_baseDetail = new ProfileMonsBasicStatus(lvup.m_baseDetail, m_levelMax, m_rank, _rankDefault, m_capRank);
		}
		if (lvup.m_seedBonusDetail != null)
		{
			_seedBonusDetail = new ProfileMonsBasicStatus(lvup.m_seedBonusDetail, m_levelMax, 0, 0, 0);
			_seedBonusDetail.m_bDispPlusMinus = true;
		}
	}

    public void setStatusUpVal(int statusId, int upVal){
        // Raises one stat by upVal, up to its cap, and an unknown id changes nothing. The checksum
        // gains only the real change: HP 100 with cap 105 and upVal 10 becomes 105 and adds 5.
        int befSum = _hp + _mp + _atk + _def + _agl + _int;
        switch(statusId)
        {
            case 0: // HP
                _hp = System.Math.Min(_hp + upVal, _capHP);
                break;
            case 1: // MP
                _mp = System.Math.Min(_mp + upVal, _capMP);
                break;
            case 2: // ATK
                _atk = System.Math.Min(_atk + upVal, _capAtk);
                break;
            case 3: // DEF
                _def = System.Math.Min(_def + upVal, _capDef);
                break;
            case 4: // AGI
                _agl = System.Math.Min(_agl + upVal, _capAgl);
                break;
            case 5: // INT
                _int = System.Math.Min(_int + upVal, _capInt);
                break;
        }
        _checkSum += (_hp + _mp + _atk + _def + _agl + _int) - befSum;

		_updateTotalParam (true);
    }

	public void addNowHp(int addVal)
	{
		// The result is limited to the raw base HP here, and setNowHp then limits it again to the
		// total.
		setNowHp(ZnUtils.limit(this.m_nowHp + addVal, 0, _hp));
	}

	public void addNowMp(int addVal)
	{
		setNowMp(ZnUtils.limit(this.m_nowMp + addVal, 0, _mp));
	}

	/// <summary>
	/// 宿で回復させる時
	/// </summary>
	public void inn()
	{
		// A dead monster is left unchanged; revived handles that case.
		if (!_bDead)
		{
			setNowHp(m_totalHp);
			setNowMp(m_totalMp);
		}
	}

	public void revived()
	{
		// Acts only on a dead monster; HP is refilled while MP is left as it was.
		if (_bDead)
		{
			_bDead = false;
			setNowHp(m_totalHp);
		}
	}

	/// <summary>
	/// ステータスリクエストで帰ってきた情報から更新処理
	/// </summary>
	/// <param name="basicStatus">ステータスリクエストの返り値</param>
	public void setFutureBasicStatus(ProfileMonsBasicStatus basicStatus)
	{
		_level = basicStatus.m_level;
		_levelMax = basicStatus.m_levelMax;

		_hp = basicStatus.m_orgHp;
		_mp = basicStatus.m_orgMp;
		_atk = basicStatus.m_orgAtk;
		_def = basicStatus.m_orgDef;
		_agl = basicStatus.m_orgAgl;
		_int = basicStatus.m_orgInt;
		
		// A -1 in crit, dodge, luck or cost means keep the current value. Level, level cap and the
		// six main stats are always overwritten.
		if (basicStatus.m_orgCrt != -1f) { _crt = basicStatus.m_orgCrt; }
		if (basicStatus.m_orgDdg != -1f) { _ddg = basicStatus.m_orgDdg; }
		if (basicStatus.m_orgLuk != -1) { _luk = basicStatus.m_orgLuk; }
		if (basicStatus.m_cost != -1) { _cost = basicStatus.m_cost; }

		// This status carries no exp data, so the exp bounds become -1. HP and MP are then
		// refilled to the new totals.
		_nowExp = _preExp = _nextExp = -1;

		_updateTotalParam (true);

		setNowHp(m_totalHp);
		setNowMp(m_totalMp);
	}

    /// <summary>
    /// 指定されたシードのステータスがMAXか.
    /// </summary>
    /// <param name="profSeed">Prof seed.</param>
    public bool isSeedStatusMax(ProfileItemSeed profSeed)
    {
        // For an unknown status id, current and max both stay 0 and the method returns true. For
        // HP, a bonus of 99 or more counts as maxed.
        int current = 0;
        int max = 0;
        switch (profSeed.m_statusId)
        {
            case 0: // HP
                current = this.m_bonusHp;
                max = 99;
                break;
            case 1: // MP
                current = this.m_bonusMp;
                max = 99;
                break;
            case 2: // ATK
                current = this.m_bonusAtk;
                max = 99;
                break;
            case 3: // DEF
                current = this.m_bonusDef;
                max = 99;
                break;
            case 4: // AGI
                current = this.m_bonusAgi;
                max = 99;
                break;
            case 5: // INT
                current = this.m_bonusInt;
                max = 99;
                break;
        }
		
        return current >= max;
	}

	public virtual bool hasPassiveSkill()
	{
		// Delegates to the helper that setProfile or copy creates from the passive skill id.
		return _passiveSkill.isEnable();
	}

	public PassiveSkillHelper m_passiveSkill { get { return _passiveSkill; } }
	public int m_passiveSkillId { get { return _passiveSkill.m_id; } }
	public int m_passiveSkillSelectId { get { return _passiveSkillSelectId; } }
	
	/// <summary>
	/// ステータスパレードのPCのステータスグラフが参照するクロの座標を、
	/// 基準座標から+512+96の範囲内になるように線形変換する
	/// </summary>
	/// <param name="formationPos">変換前の座標</param>
	/// <param name="rect">The rect.</param>
	/// <returns>変換後の座標</returns>
	public static AsPoint mapFormationPos(AsPoint formationPos, Rectangle rect)
	{
		// Works on a clone, so the argument point is not changed.
		AsPoint pos = formationPos.clone();
		float basePosX = 93f; // 画面下部パーティの中心座標
		float entryPX = basePosX + 512f + 96f;
		// X is normalised over 93 to 701 (93 + 512 + 96) and clamped to 0..1, and Y is normalised
		// between the far and near battle background values. For example, x 397 gives (397 − 93) /
		// 608 = 0.5 and lands at rect.x + 0.5 × rect.width.
		pos.x = (pos.x - basePosX) / (entryPX - basePosX);
		pos.x = ZnUtils.limitNumber(pos.x, 0, 1);
		pos.y = (pos.y - BattleConfig.BATTLE_BACKGROUND_FAR) / (BattleConfig.BATTLE_BACKGROUND_NEAR - BattleConfig.BATTLE_BACKGROUND_FAR);
		pos.y = ZnUtils.limitNumber(pos.y, 0, 1);
		pos.x = rect.x + pos.x * rect.width;
		pos.y = rect.y + pos.y * rect.height;

		return pos;
	}

	/// <summary>
	/// ステータスパレードのPCのステータスグラフが参照するクロの座標を、変換前の座標に戻す
	/// </summary>
	/// <param name="pos">変換された座標</param>
	/// <param name="rect">The rect.</param>
	/// <returns>変換前の座標</returns>
	public static AsPoint unmapFormationPos(AsPoint pos, Rectangle rect)
	{
		// Reverses mapFormationPos: it normalises inside rect, clamps to 0..1, then scales back,
		// so a point outside rect comes back at the edge of the range.
		AsPoint result = pos.clone();
		result.x = (result.x - rect.x) / rect.width;
		result.x = ZnUtils.limitNumber(result.x, 0, 1);
		result.y = (result.y - rect.y) / rect.height;
		result.y = ZnUtils.limitNumber(result.y, 0, 1);
		float basePosX = 93f; // 画面下部パーティの中心座標
		float entryPX = basePosX + 512f + 96f;
		result.x = basePosX + result.x * (entryPX - basePosX);
		result.y = BattleConfig.BATTLE_BACKGROUND_FAR + result.y * (BattleConfig.BATTLE_BACKGROUND_NEAR - BattleConfig.BATTLE_BACKGROUND_FAR);
		return result;
	}



	//## スキル関連 ##.
	private int calcSkillIndex(ProfileMonsterSkill target)
	{
        ArrayList aMonsSkill = this.m_aMonsSkill;	// カプセル化するとインデックスがかみ合わなくなるバグ
		// Searches a copy using equals with the second argument false. The first match wins; if
		// nothing matches, the debug assert fires and -1 is returned.
		for(int i=0; i < aMonsSkill.Count; i++){
			ProfileMonsterSkill tmp = aMonsSkill[i] as ProfileMonsterSkill;
			if(tmp.equals(target, false)){
				return i;
			}
		}
        DebugUtil.assert(false, "invalid skill.");
		return -1;
	}
    
    /// <summary>
    /// モンスのスキルを役割から取得する(装備はここのみ除いて取る).
    /// </summary>
    /// <returns>The mons skill by slot.</returns>
    /// <param name="slot">Slot.</param>
    /// <param name="bIgnoreEquip">If set to <c>true</c> b ignore equip.</param>
    public ProfileMonsterSkill getMonsSkillBySlot(int slot, bool bIgnoreEquip = false)
    {
        // Returns the first skill in list order with that slot. With bIgnoreEquip, the equipment
        // skill (roots 3) is skipped, so another skill in the same slot is returned instead.
        if (bIgnoreEquip)
        {
            return _getMonsSkillBySlotIgnoreEquip(slot);
        }
        return _getMonsSkillBySlot(slot);
    }

    /// <summary>
    /// モンスのスキルを役割から取得する.
    /// </summary>
    /// <returns>The battle monster skill.</returns>
    /// <param name="slot">Slot.</param>
    private ProfileMonsterSkill _getMonsSkillBySlot(int slot)
    {
        foreach (ProfileMonsterSkill monSkill in this._aMonsSkill)
        {
            if (monSkill.m_slot == slot)
            {
                return monSkill;
            }
        }
        
        return null;
    }

    /// <summary>
    /// モンスのスキルを役割から取得する(装備はここのみ除いて取る).
    /// </summary>
    /// <returns>The battle monster skill.</returns>
    /// <param name="slot">Slot.</param>
    private ProfileMonsterSkill _getMonsSkillBySlotIgnoreEquip(int slot)
    {
        foreach (ProfileMonsterSkill monSkill in this._aMonsSkill)
        {
            if (monSkill.m_slot == slot && monSkill.m_roots != 3)
            {
                return monSkill;
            }
        }

        return null;
    }

    /// <summary>
    /// 要素列からスキルを抽出する
    /// </summary>
    /// <returns>抽出したスキル列</returns>
    /// <param name="aSkill">Skill要素を格納したArrayList</param>
    private IEnumerable<ProfileMonsterSkill> _getSkillsWithoutEquipRoots(ArrayList aSkill)
    {
        // Returns a lazy sequence: OfType drops items that are not ProfileMonsterSkill, and the
        // filter drops equipment skills.
        return aSkill.OfType<ProfileMonsterSkill>().
            Where(p => p.m_roots != 3);
    }

    /// <summary>
    /// モンスの装備スキルの取得
    /// </summary>
    /// <returns>The mons skill equip.</returns>
    public ProfileMonsterSkill getMonsSkillEquip()
    {
        // Returns the first skill with roots 3, the value updateEquip gives to the equipment
        // skill.
        foreach (ProfileMonsterSkill monSkill in this._aMonsSkill)
        {
            if (monSkill.m_roots == 3)
            {
                return monSkill;
            }
        }

        return null;
    }

	public List<ProfileMonsterSkill> getAllSkillOrderbySlot(bool isIgnoreEquip = false)
	{
		// OrderBy is stable, so skills sharing a slot keep their list order.
		ProfileMonsterSkill[] proMonsSkilArr = (ProfileMonsterSkill[])this._aMonsSkill.ToArray (typeof(ProfileMonsterSkill));

		if (isIgnoreEquip)
		{
			return proMonsSkilArr.Where (p => p.m_roots != 3).OrderBy (p => p.m_slot).ToList ();
		}
		else {
			return proMonsSkilArr.OrderBy (p => p.m_slot).ToList ();
		}
	}

	/// <summary>
	/// 指定したスキルをもっているかを判定する
	/// </summary>
	/// <param name="skill">Skill.</param>
	/// <param name="isIgnoreEquip">If set to <c>true</c> is ignore equip.</param>
	public bool hasSkill(ProfileMonsterSkill skill, bool isIgnoreEquip = false)
	{
		List<ProfileMonsterSkill> skillList = this.getAllSkillOrderbySlot (isIgnoreEquip);
		// Matches by skill id alone and ignores nothing-skills.
		return (skillList.Where (p => !p.m_bNothingSkill).FirstOrDefault (p => p.m_skillId == skill.m_skillId) != null);
	}

	/// <summary>
	/// スキルを持っているかを判定する
	/// </summary>
	/// <param name="isIgnoreEquip">If set to <c>true</c> is ignore equip.</param>
	public bool hasSkill(bool isIgnoreEquip = false)
	{
		List<ProfileMonsterSkill> skillList = this.getAllSkillOrderbySlot (isIgnoreEquip);
		// True when any listed skill is a real one.
		return skillList.Any (p => !p.m_bNothingSkill);
	}

	/// <summary>
	/// 合わせてスキルの比較が全て同じかを判定する
	/// </summary>
	/// <returns><c>true</c>, if equals all skill was ised, <c>false</c> otherwise.</returns>
	/// <param name="mons">Mons.</param>
	public bool isEqualsAllSkill(ProfileMonster mons)
	{
		if (mons == null)
		{
			return false;
		}

		List<ProfileMonsterSkill> skillList1 = this.getAllSkillOrderbySlot (true);
		List<ProfileMonsterSkill> skillList2 = mons.getAllSkillOrderbySlot (true);
		// Two monsters whose non-equipment skills are all nothing-skills are equal at once. If
		// only one side is empty, the slot comparison below decides.
		if (skillList1.All (p => p.m_bNothingSkill))
		{
			if (skillList2.All (p => p.m_bNothingSkill))
			{
				return true;
			}
		}

		// ToDictionary throws on a duplicate key, so each monster needs distinct slots among its
		// non-equipment skills.
		Dictionary<int, ProfileMonsterSkill> dicSlotSkill1 = skillList1.ToDictionary (p => p.m_slot);
		Dictionary<int, ProfileMonsterSkill> dicSlotSkill2 = skillList2.ToDictionary (p => p.m_slot);

		Dictionary<int, ProfileMonsterSkill> dicGreaterSlotSkill;
		Dictionary<int, ProfileMonsterSkill> dicLessSlotSkill;
		// Only the keys of the map with more entries are walked, and on a tie this monster's map
		// is walked. A walked slot missing on the other side must hold a nothing-skill, so {0: A,
		// 1: none} against {0: A} is equal, while {0: A, 1: B} against {0: A} is not.
		if (dicSlotSkill1.Count < dicSlotSkill2.Count)
		{
			dicGreaterSlotSkill = dicSlotSkill2;
			dicLessSlotSkill = dicSlotSkill1;
		}
		else
		{
			dicGreaterSlotSkill = dicSlotSkill1;
			dicLessSlotSkill = dicSlotSkill2;
		}

		return dicGreaterSlotSkill.All (p => {
			if (dicLessSlotSkill.ContainsKey(p.Key))
			{
				return p.Value.m_skillId == dicLessSlotSkill[p.Key].m_skillId;
			}
			else
			{
				return p.Value.m_bNothingSkill;
			}
		});
	}

    /// <summary>
    /// ターゲットスキルに徘徊クロがONになっているかの確認(Clone返却なのでセッターを使用すること).
    /// </summary>
    /// <returns><c>true</c>, if skill permit was ised, <c>false</c> otherwise.</returns>
    /// <param name="target">Target.</param>
    public bool isSkillPermit(ProfileMonsterSkill target)
    {
        ArrayList aPermitSkill = this.m_aPermitSkill; // インデックスの乱れを防ぐためにローカルに
        int skillIndex = this.calcSkillIndex(target);
        // A skill that is not found, or a permit list shorter than its index, reads as not
        // permitted.
        if (skillIndex < 0 || aPermitSkill.Count <= skillIndex)
        {
            return false;
        }
        bool result = (bool)aPermitSkill[skillIndex];
        return result;
    }

    /// <summary> ターゲットスキルの徘徊クロをON/OFFする
    /// 
    /// </summary> <param name="target">ターゲットスキルのProfileMonsterSkillインスタンス</param>
    /// <param name="permit">設定するフラグ</param>
    public void setSkillPermit(ProfileMonsterSkill target, bool permit)
    {
        int skillIndex = this.calcSkillIndex(target);
        // Grows the permit list with false entries first, so the indexed write stays in range.
        _skillPermitLength(skillIndex);
        this._aPermitSkill[skillIndex] = permit;
    }

    /// <summary>
    /// インデックスを参照して徘徊クロ設定を上書きする
    /// </summary>
    /// <param name="id">上書きするインデックス</param>
    /// <param name="permit">設定する値のBooL</param>
    public void setSkillPermitId(int id, bool permit)
    {
		// Grows the list the same way, so any non-negative id can be written.
		_skillPermitLength(id);
        this._aPermitSkill[id] = permit;
    }

	/// <summary>
	/// 徘徊クロ設定のコレクションの大きさが不足している際に加える
	/// </summary>
	/// <param name="idx">クロ番号</param>
	private void _skillPermitLength(int idx)
	{
		int permitLength = _aPermitSkill.Count;
		if (permitLength <= idx)
		{
			// Appends false until index idx exists: a count of 2 with idx 4 adds three entries,
			// making the count 5. A smaller idx adds nothing.
			for (int lostIdx = permitLength; lostIdx < (idx + 1); lostIdx++)
			{
				this._aPermitSkill.Add(false);
			}
		}
	}

	/// <summary>
	/// パレード通信時に送るダイスの座標情報を返す
	/// </summary>
	/// <returns>送信するオブジェクトのハッシュ</returns>
	public Hashtable getFormationObject()
	{
		Hashtable result = new Hashtable();
		result["id"] = this.m_uniqId; // 対象となるslotId(配下ダイスのid)
		result["formationX"] = this.m_formationPos.x; // ダイスのX座標
		result["formationY"] = this.m_formationPos.y; // ダイスのY座標
		return result;
	}

	/// <summary>
	/// 更新を通信に追加する情報を返す
	/// </summary>
	/// <returns>送信オブジェクトのハッシュ</returns>
	public Hashtable getUpdateStatusObject()
	{
		Hashtable result = new Hashtable();
		result["id"] = this.m_uniqId; // 対象となるslotId(配下ダイスのid)
		result["nowHp"] = this.m_nowHp; // 設定するHP
		result["nowMp"] = this.m_nowMp; // 設定するMP
		result["strategy"] = this.m_strategy; // 戦略クロ
		result["equipUniqueId"] = this.m_equipUniqueId; // 装備品のunique ID
		result["skillPermit"] = new Hashtable(){
			{"id", this.m_uniqId}, // 対象スキルの設定変更をしている配下ダイスのslotId
			{"aSkillIdx", new ArrayList()}, // 設定変更したスキルのインデックス一覧(設定なしダミー設定は除く、0スタート)
			{"aPermit", new ArrayList()}, // 設定後のフラグ一覧
		};
		// 徘徊クロの更新対象となる情報を取得
		ArrayList skillList = this.m_aMonsSkill.Clone() as ArrayList;
		ArrayList skillPermitList = this.m_aPermitSkill.Clone() as ArrayList;
		// Adds one entry per skill, nothing-skills included, with the list position as the sent
		// index. Flags past the end of the permit list are read through ASutil.GetArray and
		// converted by AScomp.toBoolean.
		for (int si = 0; si < skillList.Count; si++)
		{
			((result["skillPermit"] as Hashtable)["aSkillIdx"] as ArrayList).Add(si);
			((result["skillPermit"] as Hashtable)["aPermit"] as ArrayList).Add(AScomp.toBoolean(ASutil.GetArray(skillPermitList, si)));
        }
		return result;
	}

	public void captureMonsSkill()
	{
		// Stores a shallow clone of the skill list for diffCaptureMonsSkill; clearCaptureMonsSkill
		// drops it.
		this._aCapturedMonsSkill = this._aMonsSkill.Clone() as ArrayList;
	}

	public void clearCaptureMonsSkill()
	{
		this._aCapturedMonsSkill = null;
	}

    public ArrayList diffCaptureMonsSkill()
    {
        ArrayList result = new ArrayList();
        ArrayList aMonsSkill = this.m_aMonsSkill;
        // Without a snapshot, every current skill reports unchanged.
        if (this._aCapturedMonsSkill == null)
        {
            for (int i = 0; i < aMonsSkill.Count; ++i)
            {
                result.Add(false);
            }
        }
        else
        {
            // Compares position by position up to the longer list, and a position present in only
            // one list counts as changed. A snapshot of 3 skills against 4 current skills marks
            // index 3 true.
            int count = Mathf.Max(this._aCapturedMonsSkill.Count, aMonsSkill.Count);
            for (int i = 0; i < count; ++i)
            {
                if (this._aCapturedMonsSkill.Count <= i || aMonsSkill.Count <= i)
                {
                    result.Add(true);
                }
                else
                {
                    ProfileMonsterSkill prev = this._aCapturedMonsSkill[i] as ProfileMonsterSkill;
                    ProfileMonsterSkill cur = aMonsSkill[i] as ProfileMonsterSkill;
                    // Only skill id, roots and level decide a change; other fields are ignored.
                    if ((prev.m_skillId != cur.m_skillId) || (prev.m_roots != cur.m_roots) || (prev.m_level != cur.m_level))
                    {
                        result.Add(true);
                    }
                    else
                    {
                        result.Add(false);
                    }

                }

            }
        }
        return result;
    }

	/// <summary>
	/// Overrides the display scale read by m_dispScale and m_specificScale.
	/// </summary>
	public void setForceScale(float scale)
	{
		this._dispScale = scale;
	}

	//
	// - State ――
	//

	public bool m_bEnableParade
    { get { return this._isState(1); } }

	/// <summary>
	/// Each state property reads one bit of _stateBit. Only carriage party, lock, new and status
	/// cap can be written.
	/// </summary>
	public bool m_bEnableCoupling
    { get { return this._isState(4); } }

	public bool m_bEggMons
    { get { return this._isState(5); } }

	public bool m_bEnableSyntheCoach
    { get { return this._isState(2); } }

	public bool m_bEnableSynthePupil
    { get { return this._isState(3); } }

	public bool m_bEnableSyntheSkill
    { get { return this._isState(13); } }

	public bool m_bEnableSkillSyntheOnly
    { get { return this._isState(14); } }

	public bool m_bEnableInvalidSeed
    { get { return this._isState(15); } }

	public bool m_bEnableInvalidEquip
    { get { return this._isState(16); } }

	public bool m_bSlarin
    { get { return this._isState(0); } }

	public bool m_bCarriageParty
    {
		get { return this._isState(6); }
		set { if (value) { this._setState(6); } else { this._unsetState(6); } }
    }

	public bool m_bLock
	{
		get { return this._isState(7); }
		set{
			if(value){ this._setState(7); }
			else{ this._unsetState(7); }
		}
	}

    public bool m_bNew
	{
		get { return this._isState(8); }
		set{
			if(value){ this._setState(8); }
			else{ this._unsetState(8); }
		}
	}

	/// <summary>
	/// Inverted: true when bit 9 is clear.
	/// </summary>
	public bool m_bNotArrow
    { get { return !this._isState(9); } }

	public bool m_bTrans
    { get { return this._isState(10); } }

	public bool m_bBoss
    { get { return this._isState(11); } }

	/// <summary>
	/// When set, _updateTotalParam caps totals at the m_max* values instead of the global limit.
	/// The setter does not recompute the totals itself.
	/// </summary>
	public bool m_bStatusCap
	{
        get { return this._isState(12); }
		set{
			if(value){ this._setState(12); }
			else{ this._unsetState(12); }
		}
	}
		
	private bool _isState(int bitPos)
	{
		// Masks one bit. For bits 0 to 16, the ones used here, the mask is positive, so the check
		// against 1 equals a nonzero test.
		return (1 <= (_stateBit & (1 << bitPos)))? true : false;
	}

	private void _setState(int bitPos)
	{
		unchecked{
			this._stateBit |= (1 << bitPos);
		}
	}

	private void _unsetState(int bitPos)
	{
		unchecked{
            this._stateBit &= ~(1 << bitPos);
		}
	}



	//
	// - 特性 ――
	//
	public List<ProfileMonsterTrait> m_aTrait { get { return _aTrait; } }

	//
	// - チェックサム = ハッシュ ――
	//
	public int m_check { get { return _checkSum; } }

    /// <summary>
    /// Read from the "tention" key in setProfile and copied in copy; it can be set only inside the
    /// class.
    /// </summary>
    public int m_initTension { get; private set; }

    public int memoryCheck()
    {
		// Sums the six raw stats, dodge and crit each scaled by 100 and floored, and the raw move
		// speed, then truncates through AScomp.toInt. With HP 100, ddg 1.5 and everything else 0,
		// the hash is 250.
		int hash = AScomp.toInt(_hp + _mp + _atk + _def + _agl + _int + Mathf.Floor(_ddg * 100f) + Mathf.Floor(_crt * 100f) + _orgMoveSpeed);
		// Zero when _checkSum matches this sum. setLevelup, setBjLevelup and setStatusUpVal move
		// both sides together.
		return this._checkSum - hash;
	}
	/// <summary>
	/// Reads the difference cached by the last _updateTotalParam, not a fresh memoryCheck.
	/// </summary>
	public bool m_bEnCh { get { return (_sumSub != 0); } }
	public int m_sumSub { get { return _sumSub; } }

	/// <summary>
	/// When bZero is true, the stats other than HP may fall to 0; otherwise they stop at 1. Every
	/// caller in this class passes true.
	/// </summary>
	private void _updateTotalParam(bool bZero = true)
	{
		int hp = this.m_statusHp;
		int mp = this.m_statusMp;
		int atk = this.m_statusAtk;
		int def = this.m_statusDef;
		int agl = this.m_statusAgl;
		int _int = this.m_statusInt;
		float ddg = this.m_statusDdg;
		float crt = this.m_statusCrt;
		// memoryCheck is sampled again on each recompute.
		_sumSub = this.memoryCheck();

		hp += _passiveSkillOffset.m_hp;
		mp += _passiveSkillOffset.m_mp;
		atk += _passiveSkillOffset.m_atk;
		def += _passiveSkillOffset.m_def;
		agl += _passiveSkillOffset.m_agl;
		_int += _passiveSkillOffset.m_int;
		ddg += _passiveSkillOffset.m_ddg;
		crt += _passiveSkillOffset.m_crt;

		// The battle trait offset is added after the passive offset; each stays zero until its
		// update method fills it.
		hp += _traitOffsetBattle.m_hp;
		mp += _traitOffsetBattle.m_mp;
		atk += _traitOffsetBattle.m_atk;
		def += _traitOffsetBattle.m_def;
		agl += _traitOffsetBattle.m_agl;
		_int += _traitOffsetBattle.m_int;
		ddg += _traitOffsetBattle.m_ddg;
		crt += _traitOffsetBattle.m_crt;

		// A living monster keeps at least 1 HP, while a dead one may sit at 0.
		int minHp = this.m_bDead ? 0 : 1;
		int minParam = bZero ? 0 : 1;
		int maxParam = 999999999;		
		float maxPCrt = 30.0f;

		// 限界値チェック(表示用の適正がこっちの方があるため)
		hp = ZnUtils.limit(hp, minHp, this.m_bStatusCap ? this.m_maxHp : maxParam);
		// With the status cap on, each total is clamped to its per-stat cap, otherwise to
		// 999999999. Dodge and crit run from 0.1 to 30 in both cases, since m_maxDdg and m_maxCrt
		// are 30. For example, status HP 120 plus 10 passive minus 5 battle gives 125, cut to 100
		// when the cap is on and capHP is 100.
		mp = ZnUtils.limit(mp, minParam, this.m_bStatusCap ? this.m_maxMp : maxParam);
		atk = ZnUtils.limit(atk, minParam, this.m_bStatusCap ? this.m_maxAtk : maxParam);
		def = ZnUtils.limit(def, minParam, this.m_bStatusCap ? this.m_maxDef : maxParam);
		agl = ZnUtils.limit(agl, minParam, this.m_bStatusCap ? this.m_maxAgl : maxParam);
		_int = ZnUtils.limit(_int, minParam, this.m_bStatusCap ? this.m_maxInt : maxParam);
		ddg = ZnUtils.limitNumber(ddg, this.m_minDdg, this.m_bStatusCap ? this.m_maxDdg : maxPCrt);
		crt = ZnUtils.limitNumber(crt, this.m_minCrt, this.m_bStatusCap ? this.m_maxCrt : maxPCrt);

		// Current HP and MP are lowered to the new totals before those are stored. A drop in max
		// HP therefore drops current HP too, while a rise leaves it as is.
		if (this.m_nowHp > hp) {
			this.setNowHp (hp);
		}

		if (this.m_nowMp > mp)
		{
			this.setNowMp(mp);
		}

		// The new totals are stored XOR-ed, like the fields they replace.
		_totalHp = hp ^ MonsterCommon.FAKE_CODE;
		_totalMp = mp ^ MonsterCommon.FAKE_CODE;
		_totalAtk = atk ^ MonsterCommon.FAKE_CODE;
		_totalDef = def ^ MonsterCommon.FAKE_CODE;
		_totalAgl = agl ^ MonsterCommon.FAKE_CODE;
		_totalInt = _int ^ MonsterCommon.FAKE_CODE;
		_totalDdg = ddg;
		_totalCrt = crt;
		_totalLuk = m_statusLuk;

		// Attack delay depends on the new agility total, so it has to run after the stores above.
		_updateAttackDelay();
	}

	//処理たくさんあるので仕方なく計算式をばらして記述。パフォーマンス向上.
	private int _encodeNumber(float n)
	{
		//ステータス比較時に確実に変わるように. char数可変になると処理重すぎ.
		string str = Printf.printf("%.2f", n);
		ArrayList decCal = AScomp.split(str, ".");
		int result = AScomp.toInt(decCal[0]) * 1000;
		if (decCal.Count > 1)
		{
			result += (AScomp.toInt("1" + decCal[1])-100) * 10;
		}
		
		return result;
	}

	/// <summary>
	/// パッシブスキルによる能力変異をクリアする
	/// </summary>
	public void clearPassiveSkillOffset()
	{
		_passiveSkillOffset.clear();
		_baseDetail.clearPassiveOffset();
		_seedBonusDetail.clearPassiveOffset();
		_coupleBonusDetail.clearPassiveOffset();
		_updateTotalParam(true);
	}

	/// <summary>
	/// パーティメンバーを渡して、自分に対するパッシブスキル効果を更新する
	/// 味方PTにのみ影響するので、相手には効果がない
	/// </summary>
	public void updatePassiveSkillOffset(ArrayList aPartyProfMons)
	{
		// Each offset is the helper's result minus the status value it was given: if calcStatusHp
		// returns 220 for status 200, the offset is 20.
		_passiveSkillOffset.clear();
		_passiveSkillOffset.m_hp = _passiveSkill.calcStatusHp(this.m_statusHp, this, aPartyProfMons) - this.m_statusHp;
		_passiveSkillOffset.m_mp = _passiveSkill.calcStatusMp(this.m_statusMp, this, aPartyProfMons) - this.m_statusMp;
		_passiveSkillOffset.m_atk = _passiveSkill.calcStatusAtk(this.m_statusAtk, this, aPartyProfMons) - this.m_statusAtk;
		_passiveSkillOffset.m_def = _passiveSkill.calcStatusDef(this.m_statusDef, this, aPartyProfMons) - this.m_statusDef;
		_passiveSkillOffset.m_agl = _passiveSkill.calcStatusAgl(this.m_statusAgl, this, aPartyProfMons) - this.m_statusAgl;
		_passiveSkillOffset.m_int = _passiveSkill.calcStatusInt(this.m_statusInt, this, aPartyProfMons) - this.m_statusInt;
		_passiveSkillOffset.m_ddg = _passiveSkill.calcStatusDdg(this.m_statusDdg, this, aPartyProfMons) - this.m_statusDdg;
		_passiveSkillOffset.m_crt = _passiveSkill.calcStatusCrt(this.m_statusCrt, this, aPartyProfMons) - this.m_statusCrt;

		// Only the seed bonus detail receives the passive offset here, while
		// clearPassiveSkillOffset clears it on all three details.
		_seedBonusDetail.setPassiveOffset(_passiveSkillOffset.m_hp, _passiveSkillOffset.m_mp, _passiveSkillOffset.m_atk, _passiveSkillOffset.m_def, _passiveSkillOffset.m_agl, _passiveSkillOffset.m_int, _passiveSkillOffset.m_crt, _passiveSkillOffset.m_ddg);

		_updateTotalParam(true);
	}

    protected void _updateTrait(ArrayList aTraitId)
    {
		// Rebuilds the list from scratch: the species latent trait first as type 1 when its id is
		// positive, then each sent id as type 2. _profSpecies must already be set.
		_aTrait = new List<ProfileMonsterTrait>();

		// 潜在特性は先頭に格納しておく
		if (0 < this._profSpecies.m_latentTraitId) {
			ProfileMonsterTrait pmt1 = new ProfileMonsterTrait (this._profSpecies.m_latentTraitId, 1);
			_aTrait.Add (pmt1);
		}

		foreach (int traitId in aTraitId)
		{
			ProfileMonsterTrait pmt2 = new ProfileMonsterTrait(traitId, 2);
			_aTrait.Add(pmt2);
		}
    }

	public void clearTraitOffset()
	{
		// Clears only the battle offsets; the passive and status trait offsets stay.
		_traitOffsetBattle.clear();
		_updateTotalParam(true);
	}

	/// <summary>
	/// バトルアビリティによる特性の効果を計算する.
	/// </summary>
	/// <param name="abilityManager">Ability manager.</param>
	public void updateTraitOffsetBattle(BattleAbilityManager abilityManager, ArrayList aAliveProfMons)
	{
		_traitOffsetBattle.clear();
		int hp = this.m_statusHp;
		int mp = this.m_statusMp;
		int atk = this.m_statusAtk;
		int def = this.m_statusDef;
		int agl = this.m_statusAgl;
		int inte = this.m_statusInt;
        float ddg = this.m_statusDdg;
        float crt = this.m_statusCrt;

		// 上限値で抑える
		int maxParam = 999999999;
		float maxPCrt = 30.0f;
		// Inputs are first limited to this monster's caps and the global limits, so abilities
		// scale the capped value, and each offset is the ability result minus that capped input.
		hp = Mathf.Min(maxParam, Mathf.Min(hp, this.m_maxHp));
		mp = Mathf.Min(maxParam, Mathf.Min(mp, this.m_maxMp));
		atk = Mathf.Min(maxParam, Mathf.Min(atk, this.m_maxAtk));
		def = Mathf.Min(maxParam, Mathf.Min(def, this.m_maxDef));
		agl = Mathf.Min(maxParam, Mathf.Min(agl, this.m_maxAgl));
		inte = Mathf.Min(maxParam, Mathf.Min(inte, this.m_maxInt));
		crt = Mathf.Min(maxPCrt, Mathf.Min(crt, this.m_maxCrt));
		ddg = Mathf.Min(maxPCrt, Mathf.Min(ddg, this.m_maxDdg));

		//分離したもの
		_traitOffsetBattle.m_hp = abilityManager.calcStatusHp(hp, aAliveProfMons) - hp;
		_traitOffsetBattle.m_mp = abilityManager.calcStatusMp(mp, aAliveProfMons) - mp;
		_traitOffsetBattle.m_atk = abilityManager.calcStatusAtk(atk, aAliveProfMons) - atk;
		_traitOffsetBattle.m_def = abilityManager.calcStatusDef(def, aAliveProfMons) - def;
		_traitOffsetBattle.m_agl = abilityManager.calcStatusAgl(agl, aAliveProfMons) - agl;
		_traitOffsetBattle.m_int = abilityManager.calcStatusInt(inte, aAliveProfMons) - inte;
		_traitOffsetBattle.m_ddg = abilityManager.calcStatusDdg(ddg, aAliveProfMons) - ddg;
		_traitOffsetBattle.m_crt = abilityManager.calcStatusCrt(crt, aAliveProfMons) - crt;
		_updateTotalParam(true);
	}

	/// <summary>
	/// When true, updateTraitOffset leaves the status trait offsets at zero; setProfile resets it
	/// to false.
	/// </summary>
	public bool m_bParadeRuleSealTrait { get; set; }

	/// <summary>
	/// 素条件特性による特性と特性打ち消しスキルによる封印より減るステータスを計算する
	/// </summary>
	/// <param name="bTotal">totalStatusを更新させるか</param>
	public void updateTraitOffset(bool bTotal)
	{
		// 全部封印された時はすぐ計算しないようにする
		_traitOffsetStatus.clear ();
		if (!this.m_bParadeRuleSealTrait)
		{
			// 素条件特性ステータスを計算する
			ArrayList aTraitId = this.m_aTraitId;
			// Bonuses are computed from the base detail values, without seeds or equipment, using
			// the active ids from m_aTraitId. A latent trait therefore counts only once released.
			_traitOffsetStatus.m_hp = SkillManager.getInstance().calcTraitBonusHp(_baseDetail.m_orgHp, aTraitId);
			_traitOffsetStatus.m_mp = SkillManager.getInstance().calcTraitBonusMp(_baseDetail.m_orgMp, aTraitId);
			_traitOffsetStatus.m_atk = SkillManager.getInstance().calcTraitBonusAtk(_baseDetail.m_orgAtk, aTraitId);
			_traitOffsetStatus.m_def = SkillManager.getInstance().calcTraitBonusDef(_baseDetail.m_orgDef, aTraitId);
			_traitOffsetStatus.m_agl = SkillManager.getInstance().calcTraitBonusAgl(_baseDetail.m_orgAgl, aTraitId);
			_traitOffsetStatus.m_int = SkillManager.getInstance().calcTraitBonusInt(_baseDetail.m_orgInt, aTraitId);
			_traitOffsetStatus.m_ddg = SkillManager.getInstance().calcTraitBonusDdg(_baseDetail.m_orgDdg, aTraitId);
			_traitOffsetStatus.m_crt = SkillManager.getInstance().calcTraitBonusCri(_baseDetail.m_orgCrt, aTraitId);
		}

		// setProfile and copy pass false here and call _updateTotalParam themselves right after.
		if(bTotal)_updateTotalParam(true);
	}

    /// <summary>
    /// 装備品の変更
    /// </summary>
    /// <param name="equipUniqueId"></param>
	public void updateEquip(int equipUniqueId)
	{
		// Walks backward so RemoveAt never shifts entries not yet visited. The permit entry at the
		// same index goes too, keeping both lists aligned, so the permit list must be at least as
		// long as the skill list.
		for(int i=_aMonsSkill.Count-1; 0 <= i; i--){
			ProfileMonsterSkill skill = _aMonsSkill[i] as ProfileMonsterSkill;
			if(skill.m_roots == 3){
				_aMonsSkill.RemoveAt(i);
				_aPermitSkill.RemoveAt(i);
			}
		}
		
		int befHp = 0;
		int befMp = 0;
		
		if (equipUniqueId > 0)
		{
			// A positive id loads that equipment from the user profile and takes its totals as the
			// new equipment status. An id of 0 or below resets the equipment status to zeros.
			ProfileEquip equip = ProfileSystem.m_profileUser.getProfileEquip(equipUniqueId);

			_equipStatus = new ProfileMonsterEquipStatus(equip.m_totalHp, equip.m_totalMp, equip.m_totalAtk,
				equip.m_totalDef, equip.m_totalAgl, equip.m_totalInt, equip.m_totalCrt, equip.m_totalDdg,null,null);
			
			int skillId = equip.m_equip.m_skillId;
			if(0 < skillId)
			{
				ProfileMonsterSkill skill = new ProfileMonsterSkill();
				// The new equipment skill gets roots 3, which the ignore-equip lookups filter on.
				// It is appended to the end of both lists and is permitted by default.
				skill.setData(skillId, 3, 5);
				_aMonsSkill.Add(skill);
				_aPermitSkill.Add(true);
			}

			befHp += _equipStatus.m_hp;
			befMp += _equipStatus.m_mp;
		}
		else
		{
			befHp -= _equipStatus.m_hp;
			befMp -= _equipStatus.m_mp;
			_equipStatus = new ProfileMonsterEquipStatus(0, 0, 0, 0, 0, 0, 0, 0, null, null);
		}
		
		_equipUniqueId = equipUniqueId;

		// Current HP and MP are read before the totals change and compared afterwards with m_maxHp
		// and m_maxMp. A dead monster's HP is left alone.
		int _nowHp = this.m_nowHp;
		int _nowMp = this.m_nowMp;
		
		_updateTotalParam(true);
		if (this.m_bDead == false && _nowHp > this.m_maxHp) {
			this.setNowHp (this.m_maxHp);
		}
		if (_nowMp > this.m_maxMp) {
			this.setNowMp (this.m_maxMp);
		}
	}


    public int m_capRank { get { return this._capRank; } }

    public string m_dispCapRank
    { 
		get {
			// Nothing is shown for 0 or below. Otherwise "+n" is converted to full-width after a
			// color tag, so cap rank 3 shows as a full-width "+3".
			if(this.m_capRank <= 0){ return string.Empty; }
			string str = TextControl.createColorTag(0x66FFCC);
			return (str+ZnUtils.str2zenkaku(Printf.printf("+%d", this.m_capRank)));
		}
	}

	//
	//## ステータス関連
	//
    // ステータスパレードで表示する各パラメータの限界値(ステータスの詳細、クロ合成ビューなど).

    public int m_maxLevel { get { return this._levelMax; } }
	/// <summary>
	/// Caps loaded from the cap keys in setProfile. setStatusUpVal, battle trait updates and the
	/// status-capped total update all clamp against them.
	/// </summary>
	public int m_maxHp { get { return _capHP; } }
	public int m_maxMp { get { return _capMP; } }
	public int m_maxAtk { get { return _capAtk; } }
	public int m_maxDef { get { return _capDef; } }
	public int m_maxAgl { get { return _capAgl; } }
	public int m_maxInt { get { return _capInt; } }
	/// <summary>
	/// The crit and dodge limits are fixed at 30 and 0.1 and are not loaded from the server.
	/// </summary>
	public float m_maxCrt { get { return 30f; } }
	public float m_maxDdg { get { return 30f; } }
	public int m_maxLuk { get { return _capLuk; } }
	public int m_minHp { get { return 1; } }
	public int m_minMp { get { return 1; } }
	public int m_minAtk { get { return 1; } }
	public int m_minDef { get { return 1; } }
	public int m_minAgl { get { return 1; } }
	public int m_minInt { get { return 1; } }
	public float m_minCrt { get { return 0.1f; } }
	public float m_minDdg { get { return 0.1f; } }
	public int m_minLuk { get { return 1; } }
}
