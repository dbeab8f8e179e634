/*
 * Holds the mutable state of one battle and the skip-battle flow that reports a journey without
 * fighting it. BattleParam takes its display layers from a PriorityBattle, its scrolling from
 * BGInfo and its quest data from setupJourney or setupCaravanEncount. It also collects
 * per-encounter kills and experience, and keeps running damage, heal, action and drag totals.
 * Kills gather in a pending list until winOneEncount moves them into the result parameter.
 * BattleSkipJourney picks the skip item or gems when the battle starts, then ends the journey by
 * reporting every encounter monster as killed. BjMonsKillInfo records one kill with its killer ids
 * and turns it into the hashtable sent to the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// Per-battle state container; the constructor must run before any layer getter, and release ends
/// its usable life.
/// </summary>
public class BattleParam
{
	/// <summary>
	/// キャラバンバトルのタイプを定義する定数：ゴースト
	/// </summary>
	public const int CARAVAN_BATTLE_TYPE_GHOST = 0;

	/// <summary>
	/// キャラバンバトルのタイプを定義する定数：一言バトル
	/// </summary>
	public const int CARAVAN_BATTLE_TYPE_HITOKOTO = 1;

	/// <summary>
	/// キャラバンバトルのタイプを定義する定数：スタジアム
	/// </summary>
	public const int CARAVAN_BATTLE_TYPE_STADIUM = 2;

	protected ProfileFieldInfo		_fieldInfo;
	public ProfileFieldInfo m_fieldInfo{ get{ return _fieldInfo;} }
	protected ProfileJourney		_profJourney;
	public ProfileJourney m_profJourney{ get{ return _profJourney;} }

	protected ProfileCaravanBattle	_profCaravanEncount;
	public ProfileCaravanBattle m_profCaravanEncount{ get{ return _profCaravanEncount; } }

	/// <summary>
	/// Stays -1 until setupCaravanEncount stores one of the CARAVAN_BATTLE_TYPE values.
	/// </summary>
	protected int _pvpType;
	/// <summary>
	/// pvpのバトルのタイプ（CARAVAN_BATTLE_TYPE_XXXXXなど)
	/// </summary>
	/// <value>pvp種別.</value>
	public int m_pvpType{ get{ return _pvpType; } }

	protected DepthField		_depthField;
	public DepthField m_depthField{ get{ return _depthField; } }

	/// <summary>
	/// While true, control pushes the current scroll position into the depth field's left limit;
	/// _reset turns it back on.
	/// </summary>
	protected bool				_bUpdateLimit;
	public bool m_bUpdateLimit{
		get{ return _bUpdateLimit; }
		set{ _bUpdateLimit = value; }
	}
	
	// _resultFlag の値(サーバへ送る questResult)
	public enum RESULT_FLAG : int {
		WIN = 0,
		LOSE = 1,
		RETIRE = 2,
	}

	/// <summary>
	/// Stores a RESULT_FLAG value as a plain int, for example 0 (WIN) when BattleSkipJourney skips
	/// a battle.
	/// </summary>
	protected int				_resultFlag;
	public int m_resultFlag{
		get { return _resultFlag; }
		set { _resultFlag = value; }
	}	
	
	protected BattleResultParam	_resultParam;
	public BattleResultParam m_resultParam{ get{ return _resultParam;} }

	/// <summary>
	/// Phase in the range 0 to 180 that control advances on every call and wraps back.
	/// </summary>
	protected double				_sOutLineCycle;
	public double m_sOutLineCycle { get{ return _sOutLineCycle;} }

	/// <summary>
	/// Number of control calls per half cycle: each call adds 180 / 18 = 10.
	/// </summary>
	protected double				_sOutLineCycleSpeed = 18.0;

	/// <summary>
	/// Scale and matrices are stored in _bgInfo, so these accessors need the BGInfo created in the
	/// constructor.
	/// </summary>
	public float m_screenScale{
		get{ return _bgInfo.m_screenScale;}
		set{ _bgInfo.m_screenScale = value; }
	}

	public Matrix m_localMatrix{
		get{ return _bgInfo.m_localMatrix; }
		set{ _bgInfo.m_localMatrix = value; }
	}

	public Matrix m_screenMatrix{
		get{ return _bgInfo.m_screenMatrix; }
	}

	protected BGInfo		_bgInfo;
	public BGInfo m_bgInfo{ get{ return _bgInfo;}}

	protected BGManager		_bgManager;
	public BGManager m_bgManager{
		get{ return _bgManager;}
	}

	protected PriorityBattle	_priority;

	protected bool				_bEventBattleMode;
	protected bool				_bDirectPause;
	protected bool				_bMenuPause;

    public ParadeRuleAdapter m_paradeRule { get; set; }

    public SlayerMonsterAdapter m_SlayerMonster { get; set; }

    /// <summary>
    /// Each layer getter looks up a fixed priority number in _priority, so it can only be used
    /// between construction and release, which sets _priority to null.
    /// </summary>
    public Sprite m_sprField{
		get { return _priority.getPriorityMc(6);}
	}

	public Sprite m_sprGround{
		get { return _priority.getPriorityMc(5);}
	}

	public Sprite m_sprEffectBack{
		get { return _priority.getPriorityMc(3);}
	}

	public Sprite m_sprEffect{
		get { return _priority.getPriorityMc(7);}
	}

	public Sprite m_sprEffectFront{
		get { return _priority.getPriorityMc(8);}
	}

	public Sprite m_sprGame{
		get { return _priority.getPriorityMc(101);}
	}

	public Sprite m_sprTest{
		get { return _priority.getPriorityMc(13);}
	}

	public Sprite getPrioritySpr(int prio){
		return _priority.getPriorityMc(prio);
	}

	public bool m_bEventBattleMode{
		get { return _bEventBattleMode; }
		set { _bEventBattleMode = value; }
	}

	public bool m_bDirectPause{
		get { return _bDirectPause; }
		set { _bDirectPause = value; }
	}

	public bool m_bMenuPause{
		get { return _bMenuPause; }
		set { _bMenuPause = value; }
	}

	protected EffectManager _effectManager;
	public EffectManager m_effectManager{
		get { return _effectManager; }
		set { _effectManager = value; }
	}

	protected int _hp_carriage;
	public int m_hp_carriage{
		get { return _hp_carriage; }
		set { _hp_carriage = value; }
	}
	
	protected int				_nowEncountExp;
	public int m_nowEncountExp{ get{ return _nowEncountExp; } }

	protected int				_exp;
	public int m_exp{ get{ return _exp; } }

	/// <summary>
	/// The getter returns a shallow copy: callers cannot add to or remove from the pending list,
	/// but they share its BjMonsKillInfo entries.
	/// </summary>
	protected ArrayList			_aNowEncountMonsKillInfo;
	public ArrayList m_aNowEncountMonsKillInfo{
		get { return _aNowEncountMonsKillInfo.Clone() as ArrayList; }
	}
	public int m_numNowEncountKillMons{
		get { return _aNowEncountMonsKillInfo.Count; }
	}

	/// <summary>
	/// The setter only writes when the value changes, so its result is the same as a plain
	/// assignment.
	/// </summary>
	protected bool				_bEnableTakeBox;
	public bool m_bEnableTakeBox{
		get { return _bEnableTakeBox; }
		set {
			if(_bEnableTakeBox != value){
				_bEnableTakeBox = value;
			}
		}
	}
	protected bool				_bRevivalCheck;
	public bool m_bRevivalCheck{
		get { return _bRevivalCheck; }
		set { _bRevivalCheck = value; }
	}

	protected bool				_bCheckHometeEvent;
	public bool m_bCheckHometeEvent{
		get { return _bCheckHometeEvent; }
		set { _bCheckHometeEvent = value; }
	}

	protected bool				_bMulti;
	public bool m_bMulti{
		get{ return _bMulti; }
	}

	protected bool 				_bPvp;
	public bool m_bPvp{
		get{ return _bPvp; }
		set{ _bPvp = value; }
	}

	protected bool 				_bNotCoffin;
	public bool m_bNotCoffin{
		get{ return _bNotCoffin; }
		set{ _bNotCoffin = value; }
	}
	
	protected bool 				_bTeamSkill;
	public bool m_bTeamSkill{
		get{ return _bTeamSkill; }
		set{ _bTeamSkill = value; }
	}
	/// <summary>
	/// Filled from the optional "bSpTeamSkill" key in setupJourney; it keeps its old value when
	/// that key is missing.
	/// </summary>
	public bool m_bSpTeamSkill{get;protected set;}
	
	protected int				_fromCampId;
	public int m_fromCampId{ get{ return _fromCampId; } }
	protected int				_toCampId;
	public int m_toCampId{ get{ return _toCampId; } }
	
	protected int				_giveDamage;
	public int m_giveDamage{ get{ return _giveDamage; } }
	protected int				_sufferDamage;
	public int m_sufferDamage{ get{ return _sufferDamage; } }

	/// <summary>
	/// Adds to the damage given when bGive is true, otherwise to the damage suffered; the value is
	/// not checked for sign or overflow.
	/// </summary>
	public void addDamage( bool bGive, int value ){
		if( bGive ) _giveDamage += value;
		else _sufferDamage += value;
	}

	/// <summary>
	/// Per-defender damage records, used only by the PvP branch of addDamageInfo.
	/// </summary>
	protected ArrayList _aDamagePlayer;
	public ArrayList m_aDamagePlayer{ get{ return _aDamagePlayer; } }
	protected ArrayList _aDamageEnemy;
	public ArrayList m_aDamageEnemy{ get{ return _aDamageEnemy; } }
	
	/// <summary>
	/// Largest single hit against division 1 outside PvP, kept as a clone so later changes to the
	/// caller's DamageInfo do not alter it.
	/// </summary>
	protected DamageInfo		_maxDamageInfo;
	public DamageInfo m_maxDamageInfo{
		get { return _maxDamageInfo; }
		set { _maxDamageInfo = value; }
	}
	
	protected int				_damageSum;
	public int m_damageSum{ get{ return _damageSum; } }
	
	protected int				_healSum;
	public int m_healSum{ get{ return _healSum; } }
	
	protected int				_actionSum;
	public int m_actionSum{ get{ return _actionSum; } }
	
	protected int				_dragSum;
	public int m_dragSum{ get{ return _dragSum; } }

	protected int				_fps;
	public int m_fps{
		get{ return _fps; }
		set{ _fps = value; }
	}
	protected int				_timerFrame;
	public int m_timerFrame{
		get{ return _timerFrame; }
		set{ _timerFrame = value; }
	}

	protected bool				_bPreCalc;
	public bool m_bPreCalc{
		get{ return _bPreCalc; }
		set{ _bPreCalc = value; }
	}

	/// <summary>
	/// Fills in the attacker and defender display ids, then tallies the hit. Outside PvP only hits
	/// on division 1 count, and the method returns 0. In PvP the hit is merged into the
	/// per-defender record and the computed damage is returned.
	/// </summary>
	public int addDamageInfo( BattleMonster targetMons, DamageInfo param ){
		BattleMonster attackMons = targetMons.m_manager.getMonster(param.m_attackMonsterId);
		if( attackMons != null ) {
			param.m_attackDispId = attackMons.m_dispProfId;
		}

		param.m_defenceDispId = targetMons.m_dispProfId;
		
		if( !m_bPvp ){
			if( targetMons.m_division == 1 ){
				// Because of <=, an equal later hit replaces the stored one: 500 followed by 500
				// keeps the second.
				if( _maxDamageInfo == null || _maxDamageInfo.m_value <= param.m_value ){
					if(param.m_root != 2){
						_maxDamageInfo = param.clone();	// 吸収の時はダメージデータとしては使用しない
					}
				}
				// The sum includes root 2 hits even though they never become the maximum.
				_damageSum += param.m_value;
			}
			return 0;
		} else {
			// Division 0 defenders go to the player list and every other division goes to the
			// enemy list.
			ArrayList array = (targetMons.m_division == 0 ? m_aDamagePlayer : m_aDamageEnemy);
			BattleDamageInfo dmgInfo = null;
			// Linear search by defender id; only the first matching record is updated.
			foreach( BattleDamageInfo tmpDmgInfo in array ){
				if( tmpDmgInfo.m_monsId == param.m_defenceMonsterId ){
					dmgInfo = tmpDmgInfo;
					dmgInfo.addDamage( param );
					break;
				}
			}
			if( dmgInfo == null ){
				dmgInfo = new BattleDamageInfo( param );
				array.Add( dmgInfo );
			}
			// The record's computed damage point, not the raw param value, is what is added to
			// _damageSum and returned.
			int damage = dmgInfo.getDamagePoint( param );
			_damageSum += damage;
			return damage;
		}
	}
	
	public void addHealValue( int value ){
		_healSum += value;
	}
	
	public void addAction(){ _actionSum ++; }
	
	public void addDragMonster(){ _dragSum ++; }
	
	/// <summary>
	/// Each total is XORed with MonsterCommon.FAKE_CODE; because (x ^ k) ^ k == x, setSumHashData
	/// recovers the stored totals exactly.
	/// </summary>
	public Hashtable getSumHashData(){
		Hashtable data = new Hashtable();
		data["damageSum"] = _damageSum ^ MonsterCommon.FAKE_CODE;
		data["healSum"] = _healSum ^ MonsterCommon.FAKE_CODE;
		data["actionSum"] = _actionSum ^ MonsterCommon.FAKE_CODE;
		data["dragSum"] = _dragSum ^ MonsterCommon.FAKE_CODE;
		return data;
	}

	public void setSumHashData( Hashtable data ){
		if( data != null ){
			// A null table is ignored. Every key must hold a boxed int, or the cast throws
			// InvalidCastException.
			_damageSum = (int)data["damageSum"] ^ MonsterCommon.FAKE_CODE;
			_healSum = (int)data["healSum"] ^ MonsterCommon.FAKE_CODE;
			_actionSum = (int)data["actionSum"] ^ MonsterCommon.FAKE_CODE;
			_dragSum = (int)data["dragSum"] ^ MonsterCommon.FAKE_CODE;
		}
	}
	
	protected bool				_bEnablePassiveSkill;
	public bool m_bEnablePassiveSkill{
		get { return _bEnablePassiveSkill; }
		set { _bEnablePassiveSkill = value; }
	}
	
	/// <summary>
	/// シミュレート計算中を現わすフラグ
	/// </summary>
	public bool m_bCalcSimulate{
		get;
		set;
	}
	
	/// <summary>
	/// _priority must be set before _depthField is built, because m_sprField reads it. _bgInfo must
	/// exist before _reset calls its reset. _reset reads the carriage HP from ProfileSystem, so the
	/// user profile has to be loaded first.
	/// </summary>
	public BattleParam( PriorityBattle priority ){
		_profJourney = _createProfileJourney();
		_bgInfo = new BGInfo();
		_bgManager = null;
		_priority = priority;
		_depthField = new DepthField(m_sprField, _priority.getPriorityMc(4));
		
		_effectManager = null;
		
		_bEnableTakeBox = false;
		
		_bCheckHometeEvent = false;
		
		_bNotCoffin = false;
		_bMulti = false;
		
		_giveDamage = 0;
		_sufferDamage = 0;
		_aDamagePlayer = new ArrayList();
		_aDamageEnemy = new ArrayList();
		
		_damageSum = 0;
		_healSum = 0;
		_actionSum = 0;
		
		_bPvp = false;
		_pvpType = -1;

		_reset();
		
		m_bEnablePassiveSkill = true;

        // Adapters with a null core return neutral defaults, so rule and slayer calls work before
        // setupJourney replaces them.
        m_paradeRule = new ParadeRuleAdapter(null);
        m_SlayerMonster = new SlayerMonsterAdapter(null);

		_bPreCalc = false;
	}

	/// <summary>
	/// Virtual hook called from the base constructor, so an override runs before the subclass
	/// constructor body and cannot rely on that subclass's fields being set.
	/// </summary>
	protected virtual ProfileJourney _createProfileJourney(){
		return new ProfileJourney();
	}

	/// <summary>
	/// Releases the owned result and depth objects and drops the shared references; a second call
	/// is harmless because each step checks for null first.
	/// </summary>
	public virtual void release(){
		if( _resultParam != null ){
			_resultParam.release();
			_resultParam = null;
		}
		if( _depthField != null ){
			_depthField.release();
			_depthField = null;
		}
		_priority = null;
		_effectManager = null;
		_bgManager = null;
	}
	
	public void setBgManager(BGManager bgManager){
		_bgManager = bgManager;
	}

	public void StartScroll()
	{
		_bgInfo.enableScroll( true );
	}
	
	public void StopScroll()
	{
		_bgInfo.enableScroll( false );
	}

	/// <summary>
	/// True once the scroll position passes the last area's encounter position by more than 1024,
	/// or when BGInfo reports it is past its own limit. For example, with encountPos 3000 and posX
	/// 4100, 4024 &lt; 4100 gives true. The area list must not be empty, or the index -1 throws.
	/// </summary>
	public bool isOverScroll()
	{
		int posX = AScomp.toInt(_bgInfo.m_scrollPos);
		ProfileJourneyArea journeyData = _profJourney.m_aArea[_profJourney.m_aArea.Count - 1] as ProfileJourneyArea;
		return ( journeyData.m_encountPos + 1024 < posX ) || _bgInfo.isOverScroll();
	}

	public void pause( bool bPause ){
		_bgInfo.pause( bPause );
	}
	
	/// <summary>
	/// Reads the "quest", "info_level" and "partyStatus" tables and builds the field info from
	/// them. It derives the start and destination camp ids and copies the carriage move speed into
	/// the global user profile. It then resets scrolling and rebuilds both adapters from the same
	/// quest object.
	/// </summary>
	public virtual void setupJourney( Hashtable netTaskQuestObject ){
		Hashtable questData =	netTaskQuestObject["quest"] as Hashtable;
		
		_profJourney.setQuestProfile( netTaskQuestObject );
		
		Hashtable infoLevel = questData["info_level"] as Hashtable;
		Hashtable partyStatus = netTaskQuestObject["partyStatus"] as Hashtable;
		
		_fieldInfo = new ProfileFieldInfo();
		_fieldInfo.setMapPathAndBasicInfo( (string)questData["info_path"], infoLevel );
		
		PlaceSpec fromChr = new PlaceSpec(AScomp.toInt(infoLevel["world"]), AScomp.toInt(infoLevel["area"]), AScomp.toInt(infoLevel["base"]));
		_fromCampId = fromChr.m_placeId;
		// The same PlaceSpec is reused, so the start id must be read before baseId is changed to
		// the destination base.
		fromChr.baseId = AScomp.toInt(infoLevel["toBase"]);
		_toCampId = fromChr.m_placeId;
		
		// The team skill flags are optional keys; when one is missing, the earlier value is kept.
		if(netTaskQuestObject["bTeamSkill"] != null){
			_bTeamSkill = AScomp.toBoolean(netTaskQuestObject["bTeamSkill"]);
			
		}
		if(netTaskQuestObject["bSpTeamSkill"] != null){
			m_bSpTeamSkill = AScomp.toBoolean(netTaskQuestObject["bSpTeamSkill"]);
		}
		
		ProfilePartyStatus profileParty = new ProfilePartyStatus(partyStatus);
		ProfileSystem.m_profileUser.m_carriage.m_moveSpeed	= profileParty.m_carriageMoveSpeed;
		
		m_bgInfo.reset();

		this.m_paradeRule = new ParadeRuleAdapter( ParadeRuleParam.generateFromNetData(netTaskQuestObject) );
		this.m_SlayerMonster = new SlayerMonsterAdapter( SlayerMonsterParam.createSlayerMonster(netTaskQuestObject) );
	}

	/// <summary>
	/// Ghost battles take their field from the server data, and hitokoto battles use a fixed map
	/// file. Stadium battles return before creating or filling _profCaravanEncount, so a caravan
	/// profile from an earlier call stays in place.
	/// </summary>
	public void setupCaravanEncount( int type, Hashtable resultData ){
		_fieldInfo = new ProfileFieldInfo();
		_pvpType = type;
		
		switch( type ){
		case CARAVAN_BATTLE_TYPE_GHOST:
			_profCaravanEncount = new ProfileCaravanBattle();
			_fieldInfo.setNetFieldInfo(resultData["fieldInfo"] as Hashtable);
			break;
		case CARAVAN_BATTLE_TYPE_HITOKOTO:
			_profCaravanEncount = new ProfileCaravanBattle();
			_fieldInfo.setMapPath("hitokoto_bg_info.xml");
			break;
		case CARAVAN_BATTLE_TYPE_STADIUM:
			// ゴーストプロフィールを取得しない
			return;
		}
		_profCaravanEncount.setNetEncount( resultData );
	}

	public double GetDefaultJourneySpeed(){
		return Config.DEFAULT_SPEED;
	}
	
	/// <summary>
	/// Clears the per-battle counters and creates a fresh result parameter and pending kill list,
	/// and takes the carriage HP from the user profile.
	/// </summary>
	protected void _reset(){
		_bgInfo.reset();
		
		_bEventBattleMode = false;

		_hp_carriage = ProfileSystem.m_profileUser.m_carriage.getHP();

		_nowEncountExp = 0;
		_exp = 0;

		_sOutLineCycle = 0;
		
		_resultParam = new BattleResultParam();
		
		_aNowEncountMonsKillInfo = new ArrayList();

		_bRevivalCheck = false;

		_bUpdateLimit = true;
	}
	
	/// <summary>
	/// BGInfo is advanced first so that the depth limit uses this call's scroll position.
	/// </summary>
	public void control(){
		_bgInfo.control();
		
		if( _bUpdateLimit ){
			_depthField.setLimitScreenLeft( _bgInfo.m_scrollPos, _bgInfo.m_screenScale );
		}
		
		// Worked wrap: 170 goes to 180 and stays, because 180 is not > 180; the next call gives
		// 190, which becomes 10.
		_sOutLineCycle += 180.0 / _sOutLineCycleSpeed;
		if( _sOutLineCycle > 180.0 ){
			_sOutLineCycle -= 180.0;
		}
	}
	
	/// <summary>
	/// Empties the pending kill list in place rather than replacing it, so any reference to this
	/// same ArrayList object sees it cleared.
	/// </summary>
	protected void _clearNowEncountData(){
		_aNowEncountMonsKillInfo.Clear();
		_nowEncountExp = 0;
	}
	
	// 一戦終了時
	public void addKillMonster( ProfileMonster profMons, int killType, int overKill ){
		BjMonsKillInfo killInfo = new BjMonsKillInfo( profMons, killType, overKill );
		_aNowEncountMonsKillInfo.Add( killInfo );
		if( MonsterCommon.isKillTypeGetExp( killType ) ){
			_nowEncountExp += profMons.m_enemyExp;
		}
	}
	
	// 再開時
	public void addResumeKillMonster( ProfileMonster profMons, int killType, int overKill, ArrayList aKiller ){
		// This relies on addKillMonster appending, so the last entry is the kill that was just
		// added.
		addKillMonster( profMons, killType, overKill );
		BjMonsKillInfo killInfo = _aNowEncountMonsKillInfo[_aNowEncountMonsKillInfo.Count - 1] as BjMonsKillInfo;
		killInfo.setKillerId( aKiller );
	}
	
	// 一戦終了時
	public void setKillerNowEncountData( ArrayList aMons ){
		foreach( BjMonsKillInfo killInfo in _aNowEncountMonsKillInfo ){
			killInfo.setKiller( aMons );
		}
	}
	
	// 再開時
	public void setKillerNowEncountDataId( ArrayList aMonsId ){
		foreach( BjMonsKillInfo killInfo in _aNowEncountMonsKillInfo ){
			killInfo.setKillerId( aMonsId );
		}
	}
	
	/// <summary>
	/// Order matters: the pending kills are handed over and their experience is added to the total
	/// before the pending list and experience are cleared.
	/// </summary>
	public void winOneEncount(){
		_resultParam.addMonsKillInfo( _aNowEncountMonsKillInfo );
		_exp += _nowEncountExp;
		_clearNowEncountData();
	}
	
	/// <summary>
	/// Records the species and unique id of a monster that escaped, in the result parameter's
	/// escape list.
	/// </summary>
	public void addEscapeMonster(ProfileMonster profile)
	{
		BattleMonsterInfo info = new BattleMonsterInfo ();
		info.m_speciesId = profile.m_speciesId;
		info.m_uniqueId = profile.m_uniqId;
		_resultParam.m_aEscapeMonster.Add(info);
	}

    /// <summary>
    /// Wraps an optional IParadeRule. With no core, damage and heal pass through unchanged, skills,
    /// herbs, criticals and traits are allowed, and checkSuccess is false.
    /// </summary>
    public class ParadeRuleAdapter : IParadeRule
    {
        private IParadeRule _core;

        public ParadeRuleAdapter(IParadeRule core)
        {
            this._core = core;
        }

        public int calcPhysicalDamage(int damage)
        {
            return (this._core == null) ? damage : this._core.calcPhysicalDamage(damage);
        }

        public bool canUseSkill(AbilityParam ap)
        {
            return (this._core == null) ? true : this._core.canUseSkill(ap);
        }

        public int calcSkillDamage(AbilityParam ap, int damage)
        {
            return (this._core == null) ? damage : this._core.calcSkillDamage(ap, damage);
        }

        public bool checkSuccess(AbilityParam ap)
        {
            return (this._core == null) ? false : this._core.checkSuccess(ap);
        }

        public bool canUseHerb(ItemSpec item)
        {
            return (this._core == null) ? true : this._core.canUseHerb(item);
        }

        public float calcHerbHeal(ItemSpec item, float herb)
        {
            return (this._core == null) ? herb : this._core.calcHerbHeal(item, herb);
        }

        public List<IParadeRule> m_effects
        {
            get
            {
                return (this._core == null) ? new List<IParadeRule>() : this._core.m_effects;
            }
        }

        public bool m_bCanCritical
        {
            get
            {
                return (this._core == null) ? true : this._core.m_bCanCritical;
            }
        }

        public bool m_bCanTrait
        {
            get
            {
                return (this._core == null) ? true : this._core.m_bCanTrait;
            }
        }

        /// <summary>
        /// The display members never forward to the core, so they stay empty or false even when a
        /// rule is set.
        /// </summary>
        public string m_dispTitle
        {
            get
            {
                return String.Empty;
            }
        }

        public string m_dispText
        {
            get
            {
                return String.Empty;
            }
        }

        public string m_iconFilePath
        {
            get
            {
                return String.Empty;
            }
        }

        public string m_dispTextLabel
        {
            get
            {
                return String.Empty;
            }
        }

        public bool m_bDispEffect
        {
            get
            {
                return false;
            }
        }

        public Action m_eventHandler
        {
            get
            {
                return null;
            }
            // Assignments are discarded, and the getter always returns null.
            set
            {
            }
        }
    }

    /// <summary>
    /// Wraps an optional ISlayerMonster; with no core, the damage info comes back unchanged and the
    /// display table is a new empty dictionary.
    /// </summary>
    public class SlayerMonsterAdapter : ISlayerMonster
    {
        private ISlayerMonster _core;

        public SlayerMonsterAdapter(ISlayerMonster core)
        {
            this._core = core;
        }

        public DamageInfo calcSlayerDamage(DamageInfo damageInfo, BattleMonster attack, BattleMonster defense)
        {
            return (this._core != null) ? this._core.calcSlayerDamage(damageInfo, attack, defense) : damageInfo;
        }

        public Dictionary<int, string> m_dispMonsIdPerDic
        {
            get
            {
                return (this._core != null) ? _core.m_dispMonsIdPerDic : new Dictionary<int, string>();
            }
        }
    }
}

/// <summary>
/// Journey that skips combat: the step handler marks a win at once, and the end request reports
/// every encounter monster as killed.
/// </summary>
public class BattleSkipJourney : BattleJourney
{
    public const int SKIP_GEM_COST = 30;

	// スキップアイテムを食わせる設定
	private bool	bSkipParade;
    
    public BattleSkipJourney()
	{
	}
	
	/// <summary>
	/// The caption wait ends only when the counter reaches exactly 0, but the start phase is set to
	/// 5 on every call.
	/// </summary>
	protected override void _controlStartStageIn()
	{
		_captionWait--;
		if( _captionWait == 0 )
		{
			_stageInCaptionEndWait();
		}
		_setStartPhase( 5 );
	}
	
	// ステップ実行
    protected override void _stepExec()
	{
		// skip勝利
		_battleParam.m_resultFlag = 0;
		_setStep( 30 );

	}
    
    /// <summary>
    /// Uses the skip item when the user owns at least one, and otherwise asks for gems; exactly one
    /// of the two flags is sent as true.
    /// </summary>
    protected override bool _requestNetTaskBattleStart()
	{
		bool useSkipItemFlg = false;
		bool useSkipGemFlg = false;
		if ( BattleSkipJourney.canUseParadeSkipItem(ProfileSystem.m_profileUser) ) {

			useSkipItemFlg = true;
		} else {
			useSkipGemFlg = true;
		}
        NetMediator.getInstance().request( new NetTaskJourneyStart( new ZnCallback.NetResultCallback(this._cbNetworkReceive), useSkipItemFlg, useSkipGemFlg ) );
		return false;
	}
    
    /// <summary>
    /// Stores the server's bSkipParade answer for the end request, and updates the local gem and
    /// skip-item counts before the base handler runs.
    /// </summary>
    protected override void _cbNetworkReceive( NetResult ret )
	{
		bSkipParade = AScomp.toBoolean(ret.data["bSkipParade"]);
		
		// geminfo確認
		int gemInfo = AScomp.toInt(ret.data["gem"]);
		if( gemInfo != -1 ) // -1はjsonのnull
		{
			ProfileSystem.m_profileUser.verifyGem(gemInfo);
		}
		
		// アイテム個数確認
		int skipItemNum = AScomp.toInt(ret.data["skipItemNum"]);
		
		if (skipItemNum != -1) // -1はjsonのnull
		{
			ProfileItemInventory inv = ProfileSystem.m_profileUser.getProfileItemInventoryBySpec(BattleSkipJourney.getParadeSkipItemSpec(), false);
			ProfileSystem.m_profileUser.setItemNum(inv.m_category, inv.m_id, skipItemNum);
		}


		
		base._cbNetworkReceive( ret );
	}
	
    protected override void _requesttNetTaskBattleEnd()
	{
		// bSkipParade comes from the start response, so this request is correct only after
		// _cbNetworkReceive has run.
		NetMediator.getInstance().request( new NetTaskJourneyEnd( new ZnCallback.NetResultCallback(_cbRecieveBattleEnd), _createBattleEndRequestParamater(), bSkipParade ) );
	}
	
	/// <summary>
	/// Reports a full win with every statistic set to zero. Each encounter monster is listed as
	/// kill type 0 with overkill 0, and gold is the sum of their enemy gold.
	/// </summary>
	private Hashtable _createBattleEndRequestParamater(){
		
		Hashtable sendData = new Hashtable();
		
		// 戦闘結果モンスターデータ作成
		ArrayList monsKillInfoData = new ArrayList();
		
		int gold = 0;
		ArrayList monsData = _battleParam.m_profJourney.getEncountAllProfMonsAry();
		List<ProfileMonster> profList = new List<ProfileMonster>(monsData.ToArray(typeof(ProfileMonster)) as ProfileMonster[]);
		foreach (ProfileMonster prof in profList)
		{
			BjMonsKillInfo killInfo = new BjMonsKillInfo(prof, 0, 0);
			monsKillInfoData.Add(killInfo.getNetMonsKillInfo());
			// Example: three monsters worth 10, 20 and 5 gold send 35.
			gold += prof.m_enemyGold;
			DebugUtil.printf(new object[]{ "Kill Monster Name:" + prof.m_profSpecies.m_name });
		}
		
		sendData["questResult"] = 0;
		sendData["numTreature"] = 0;
		sendData["damage"] = 0;
		sendData["sumDamage"] = 0;
		sendData["sumHeal"] = 0;
		sendData["sumAction"] = 0;
		sendData["sumDrag"] = 0;
		sendData["average"] = null;
		
		sendData["aItemEffect"] = null;
		sendData["aUseItem"] = new ArrayList();
		
		sendData["gold"] = gold;
		sendData["aMonsBattleResult"] = _createMonsBattleResultAry();
		sendData["aMonsKillInfo"] = monsKillInfoData;
		// encountIdx is the number of journey areas, which marks every area as passed.
		ArrayList enc = this._battleParam.m_profJourney.m_aArea;
		// 何戦(マップを)スキップしたかどうか
		sendData["encountIdx"] = enc.Count;
		
		
		DebugUtil.printf(new object[]{ "----- NetTaskJourneyEnd Request Hashtable (For BattleSkip)" });
		ASutil.HashLog(sendData);
		DebugUtil.printf(new object[]{ "----- NetTaskJourneyEnd aMonsBattleResult ArrayList" });
		DebugUtil.printf(new object[]{ ASutil.printHash (sendData["aMonsBattleResult"] as ArrayList, 0) });
		DebugUtil.printf(new object[]{ "----- NetTaskJourneyEnd aMonsKillInfo ArrayList" });
		DebugUtil.printf(new object[]{ ASutil.printHash (sendData["aMonsKillInfo"] as ArrayList, 0) });
		
		return sendData;
	}

	public static bool canUseParadeSkipItem(ProfileUser profileUser)
	{
		// Returns true only when the user holds more than zero skip items.
		int figure = profileUser.getItemNumBySpec(BattleSkipJourney.getParadeSkipItemSpec());
		if(figure > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Exactly 30 gems is enough, because the check is &gt;=.
	/// </summary>
	public static bool canUseParadeSkipGem(ProfileUser profileUser)
	{
		// 三十以上ならGemあるよね
		return profileUser.m_gem >= BattleSkipJourney.SKIP_GEM_COST;
	}



	private static ItemSpec getParadeSkipItemSpec(){
		return ItemSpec.getSpecFromId(1004);
	}
}

/// <summary>
/// One defeated monster with its kill type, overkill amount and the unique ids of its killers, as
/// sent to the server.
/// </summary>
public class BjMonsKillInfo {
	protected ProfileMonster	_profMons;
	protected int				_killType;
	protected int				_overKill;
	protected ArrayList			_aKillerUniqId;

	public BjMonsKillInfo(ProfileMonster profMons, int killType, int overKill)
	{
		_profMons = profMons;
		_killType = killType;
		_overKill = overKill;
		_aKillerUniqId = new ArrayList();
	}
	
	/// <summary>
	/// After release, getNetMonsKillInfo can no longer read the monster profile.
	/// </summary>
	public void release()
	{
		_profMons = null;
	}
	
	public ProfileMonster m_profMons{ get{ return _profMons; }}
	public int m_killType{ get{ return _killType; }}
	public int m_overKill{ get{ return _overKill; }}
	
	/// <summary>
	/// The copy starts with an empty killer list; the recorded killer ids are not carried over.
	/// </summary>
	public BjMonsKillInfo clone(){
		return new BjMonsKillInfo(_profMons, _killType, _overKill);
	}


	public object getNetMonsKillInfo()
	{
		Hashtable hashData = new Hashtable();
		hashData["uniqId"] = _profMons.m_uniqId;
		hashData["killType"] = _killType;
		// The monster's total HP is added to the stored overkill: overkill 15 on a monster with
		// 200 total HP sends 215.
		hashData["overKill"] = _overKill + _profMons.m_totalHp;
		hashData["sub"] = _profMons.memoryCheck();
		// A shallow copy, so later setKiller calls do not change a table that was already built.
		hashData["aKiller"] = _aKillerUniqId.Clone();

		return hashData;
	}

	/// <summary>
	/// Each element must be a BattleMonster; ids are appended after any already recorded.
	/// </summary>
	public void setKiller( ArrayList aMons ){
		foreach( BattleMonster mons in aMons ){
			_aKillerUniqId.Add( mons.m_uniqId );
		}
	}

	/// <summary>
	/// Each element must be a boxed int, or the foreach cast throws InvalidCastException.
	/// </summary>
	public void setKillerId( ArrayList aMons ){
		foreach( int mons in aMons ){
			_aKillerUniqId.Add( mons );
		}
	}
	
}
