/*
 * Monster data records: equipment stat bonuses with damage-cut and guard-probability rules,
 * level-up stat offsets, the skills a monster knows, and per-species master data read from XML.
 * ProfileMonsterEquipStatus stores flat stats plus two per-kind lists, and the battle math reads
 * them. calcEquipDamageCut applies the single largest cut whose kind matches the incoming hit.
 * calcEquipGuardProb returns the best guard chance over a list of resist ids.
 * ProfileMonsterLevelup collects additive offsets either from a server hashtable or from quest
 * level-up steps. ProfileMonsterSpecies parses one XML node once, then serves scaled or derived
 * values through properties and builds resist display rows for a MovieClip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region DeviceProfileMonster device_profilemonster
public class ProfileMonsterEquipStatus
{
	private int				_hp;
	private int				_mp;
	private int				_atk;
	private int				_def;
	private int				_agl;
	private int				_int;
	private float			_crt;
	private float			_ddg;
	/// <summary>
	/// Per-kind damage-cut percentages, indexed by EquipStatus.DMGCUT_KIND; entries are read with
	/// AScomp.toInt and treated as whole percents by _calcDamageCut.
	/// </summary>
	private ArrayList		_aDamageCut;
	/// <summary>
	/// Per-kind guard values, indexed by EquipStatus.GUARD_KIND; _getGuardProb adds one kind entry
	/// to one shared group entry.
	/// </summary>
	private ArrayList		_aGuardProb;
	/// <summary>
	/// A null list argument is replaced by a zero-filled list of the full kind count, so the
	/// indexers in calcEquipDamageCut and _getGuardProb never see a missing list.
	/// </summary>
	public ProfileMonsterEquipStatus( int hp=0, int mp=0, int atk=0, int def=0, int agl=0, int intel=0, float crt=0, float ddg=0, ArrayList aDamageCut=null, ArrayList aGuardProb=null )
	{
		_hp			= hp;
		_mp			= mp;
		_atk		= atk;
		_def		= def;
		_agl		= agl;
		_int		= intel;
		_crt		= crt;
		_ddg		= ddg;
		_setDamageCut( aDamageCut );
		_setGuardProb( aGuardProb );
	}
	public	int		m_hp							{ get { return _hp;} }
	public	int		m_mp							{ get { return _mp;} }
	public	int		m_atk							{ get { return _atk;} }
	public	int		m_def							{ get { return _def;} }
	public	int		m_agl							{ get { return _agl;} }
	public	int		m_int							{ get { return _int;} }
	public	float	m_crt							{ get { return _crt;} }
	public	float	m_ddg							{ get { return _ddg;} }
	public	ArrayList m_aDamageCut					{ get { return _aDamageCut;} }
	public	ArrayList m_aGuardProb					{ get { return _aGuardProb;} }
	public	void	setParam( Hashtable param )
	{
		if ( param == null )
			return;
		// Every stat key is read unconditionally, so a key missing from the table comes through
		// whatever AScomp.toInt returns for it.
		_hp				= AScomp.toInt( param["HP"] );
		_mp				= AScomp.toInt( param["MP"] );
		_atk			= AScomp.toInt( param["Atk"] );
		_def			= AScomp.toInt( param["Def"] );
		_agl			= AScomp.toInt( param["Agl"] );
		_int			= AScomp.toInt( param["Int"] );
		_crt			= AScomp.toFloat( param["Crt"] );
		_ddg			= AScomp.toFloat( param["Ddg"] );
		// A present list is copied shallowly with ArrayList.Clone, so later edits to the source
		// table's list do not reach this object; an absent or null entry resets the field to a
		// fresh all-zero list.
		if ( param.ContainsKey("aDamageCut") && param["aDamageCut"] != null )
			_aDamageCut = (param["aDamageCut"] as ArrayList).Clone() as ArrayList;
		else
			_setDamageCut( null );
		if ( param.ContainsKey("aGuardProb") && param["aGuardProb"] != null )
			_aGuardProb = (param["aGuardProb"] as ArrayList).Clone() as ArrayList;
		else
			_setGuardProb( null );
	}
	/// <summary>
	/// The two lists are handed to the constructor, which stores non-null lists as they are, so the
	/// clone and the source share the same two ArrayList instances while all scalar stats are
	/// copied.
	/// </summary>
	public	ProfileMonsterEquipStatus	clone()						{ return new ProfileMonsterEquipStatus( _hp, _mp, _atk, _def, _agl, _int, _crt, _ddg, _aDamageCut, _aGuardProb ); }
	private	void	_setDamageCut( ArrayList aDamageCut )
	{
		if ( aDamageCut == null )
		{
			_aDamageCut = new ArrayList();
			// EquipStatus.DMGCUT_KIND.NUM sets the list length, which calcEquipDamageCut relies on
			// when it indexes every kind.
			for ( int i=0; i < (int)EquipStatus.DMGCUT_KIND.NUM; ++i )
				_aDamageCut.Add( 0 );
		}
		else
			_aDamageCut = aDamageCut;
	}
	private	void	_setGuardProb( ArrayList aGuardProb )
	{
		if ( aGuardProb == null )
		{
			_aGuardProb = new ArrayList();
			for ( int i=0; i < (int)EquipStatus.GUARD_KIND.NUM; ++i )
				_aGuardProb.Add( 0 );
		}
		else
			_aGuardProb = aGuardProb;
	}
	/// <summary>
	/// Only the largest applicable cut is subtracted; cuts of different kinds do not add up.
	/// Example: damage 150 with ARROW 10 and PHYSICAL 25 both valid gives 15 and ceil(37.5)=38, so
	/// 38 is taken and the value becomes 112. The result is clamped at 0. If no kind applies or
	/// every cut rounds to 0, maxIdx stays -1 and the value is left unchanged.
	/// </summary>
	public	DamageInfo	calcEquipDamageCut( DamageInfo dmg, AbilityParam skill )
	{
		float fValue		= AScomp.toFloat( dmg.m_value );
		int maxIdx			= -1;
		int maxValue		= 0;
		for ( int i=0; i < (int)EquipStatus.DMGCUT_KIND.NUM; ++i )
		{
			int equipValue	= AScomp.toInt( m_aDamageCut[i] );
			int tmp			= 0;
			// Kinds with a zero or negative percentage are skipped before the validity check is
			// run.
			if ( equipValue > 0 && _checkValidDamageCut( i, dmg, skill ) )
				tmp			= _calcDamageCut( fValue, equipValue );
			// The comparison is strict, so on equal cuts the lower kind index is kept; the amount
			// subtracted is the same either way.
			if ( tmp > maxValue )
			{
				maxIdx		= i;
				maxValue	= tmp;
			}
		}
		if ( maxIdx != -1 )
			dmg.m_value		= Mathf.Max( dmg.m_value - maxValue, 0 );
		return dmg;
	}
	/// <summary>
	/// Rounds up, so any positive percentage on positive damage removes at least 1. Example: damage
	/// 7 at 10 percent gives 0.7, which rounds up to 1.
	/// </summary>
	protected	int		_calcDamageCut( float damage, int percent )
	{
		var fcut		= Mathf.Ceil( damage * ( AScomp.toFloat(percent) / 100f ) );
		return AScomp.toInt( fcut );
	}
	/// <summary>
	/// Decides whether a cut kind applies to this hit. Weapon kinds require a skill whose resist
	/// list contains the matching SkillResistInfo.TYPE. Elemental kinds require the skill's
	/// m_hierarchy to equal one SkillAbility.BYTE1 value. FEAR applies only when there is no skill
	/// and the damage's condition id is 1 or 2. Any other kind index returns false.
	/// </summary>
	protected	bool	_checkValidDamageCut( int type, DamageInfo dmg, AbilityParam skill )
	{
		switch ( type )
		{
		// 物理ダメージ
		case (int)EquipStatus.DMGCUT_KIND.PHYSICAL:
			// With a null skill, every weapon and elemental kind is rejected here before
			// _checkResist would dereference it.
			return skill != null && _checkResist(skill, (int)SkillResistInfo.TYPE.SWORD);
		case (int)EquipStatus.DMGCUT_KIND.ARROW:
			return skill != null && _checkResist(skill, (int)SkillResistInfo.TYPE.ARCH);
		case (int)EquipStatus.DMGCUT_KIND.SPEAR:
			return skill != null && _checkResist(skill, (int)SkillResistInfo.TYPE.SPEAR);
		case (int)EquipStatus.DMGCUT_KIND.BOW:
			return skill != null && _checkResist(skill, (int)SkillResistInfo.TYPE.GUN);
		case (int)EquipStatus.DMGCUT_KIND.HAMMER:
			return skill != null && _checkResist(skill, (int)SkillResistInfo.TYPE.HAMMER);
		case (int)EquipStatus.DMGCUT_KIND.AX:
			return skill != null && _checkResist(skill, (int)SkillResistInfo.TYPE.AX);
		case (int)EquipStatus.DMGCUT_KIND.KNUCKLE:
			return skill != null && _checkResist(skill, (int)SkillResistInfo.TYPE.KNUCKLE);
		// 属性ダメージ
		case (int)EquipStatus.DMGCUT_KIND.FIRE:
			return skill != null && skill.m_hierarchy == (int)SkillAbility.BYTE1.DIRECT_ABILITY;
		case (int)EquipStatus.DMGCUT_KIND.ICE:
			return skill != null && skill.m_hierarchy == (int)SkillAbility.BYTE1.WEAPON_ABILITY;
		case (int)EquipStatus.DMGCUT_KIND.WIND:
			return skill != null && skill.m_hierarchy == (int)SkillAbility.BYTE1.PROJECTILE_ABILITY;
		case (int)EquipStatus.DMGCUT_KIND.EARTH:
			return skill != null && skill.m_hierarchy == (int)SkillAbility.BYTE1.SUB_ABILITY;
		case (int)EquipStatus.DMGCUT_KIND.LITHT:
			return skill != null && skill.m_hierarchy == (int)SkillAbility.BYTE1.ACROBATIC;
		// 恐怖
		case (int)EquipStatus.DMGCUT_KIND.FEAR:
			return skill == null && ( dmg.m_conditionId == 1 || dmg.m_conditionId == 2 );
		}
		return false;
	}
	/// <summary>
	/// A linear search over skill.m_aResist; each element is unboxed as int by the foreach.
	/// </summary>
	protected	bool	_checkResist( AbilityParam skill, int resist )
	{
		foreach ( int i in skill.m_aResist )
		{
			if ( i == resist )
				return true;
		}
		return false;
	}
	/// <summary>
	/// Returns the highest guard value among the given resist ids. Entries of -1 are skipped, and
	/// an empty list or a list holding only -1 gives 0. Example: SLASH 10 with PSY_PHYSIC 5 scores
	/// 15; if WATER 8 with MAGIC 4 is also present it scores 12, so 15 is returned.
	/// </summary>
	public	float	calcEquipGuardProb( ArrayList aResistId )
	{
		float maxProb		= 0f;
		foreach ( int resistId in aResistId )
		{
			if ( resistId == -1 )
				continue;
			float tmp		= _getGuardProb( resistId );
			if ( tmp > maxProb )
				maxProb		= tmp;
		}
		return maxProb;
	}
	/// <summary>
	/// Each physical id adds its own entry to PSY_PHYSIC. The colour ids and both burning ids add
	/// PSY_MAGIC. The elemental ids add MAGIC. MAGIC_PROB reads MAGIC_ALL alone. An unmatched id
	/// returns 0.
	/// </summary>
	protected	float	_getGuardProb(int type)
	{
		switch ( type )
		{
		//斬撃耐性
		case SkillResistInfo.SLASH_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.SLASH] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PSY_PHYSIC] );
		//突撃耐性
		case SkillResistInfo.STAB_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.STAB] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PSY_PHYSIC] );
		//打撃耐性
		case SkillResistInfo.BLUNT_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.BLUNT] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PSY_PHYSIC] );
		//射撃耐性
		case SkillResistInfo.PIERCE_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PIERCE] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PSY_PHYSIC] );
		//斧耐性
		case SkillResistInfo.AXE_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.AXE] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PSY_PHYSIC] );
		//イエロー耐性
		case SkillResistInfo.YELLOW_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.YELLOW] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PSY_MAGIC] );
		//ブラック耐性
		case SkillResistInfo.BLACK_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.BLACK] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PSY_MAGIC] );
		//ホワイト耐性
		case SkillResistInfo.WHITE_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.WHITE] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PSY_MAGIC] );
		//パープル耐性
		case SkillResistInfo.PURPLE_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PURPLE] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PSY_MAGIC] );
		//バーニングガード
		case SkillResistInfo.BURNING_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.BURNING] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PSY_MAGIC] );
		//魔法ガード
		case SkillResistInfo.MAGIC_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.MAGIC_ALL] );
		//魔法ガード(地属性耐性)
		case SkillResistInfo.EARTH_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.EARTH] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.MAGIC] );
		//魔法ガード(火属性耐性)
		case SkillResistInfo.FIRE_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.FIRE] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.MAGIC] );
		//魔法ガード(水属性耐性)
		case SkillResistInfo.WATER_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.WATER] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.MAGIC] );
		//魔法ガード(風属性耐性)
		case SkillResistInfo.WIND_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.WIND] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.MAGIC] );
		//魔法ガード(光属性耐性)
		case SkillResistInfo.LIGHT_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.LIGHT] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.MAGIC] );
		//魔法ガード(闇属性耐性)
		case SkillResistInfo.DARK_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.DARK] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.MAGIC] );
		//バーニング耐性
		case SkillResistInfo.BURNING2_PROB:
			return AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.BURNING2] ) + AScomp.toFloat( m_aGuardProb[(int)EquipStatus.GUARD_KIND.PSY_MAGIC] );
		}
		return 0f;
	}
}

/*
 * レベルアッププロファイル
 */
public class ProfileMonsterLevelup
{
	private	int					_monsUniqId;
	private	int					_addedExp;
	/// <summary>
	/// Experience thresholds; setNetData stores the caller's list itself, while
	/// setQuestLevelupParam builds a new one.
	/// </summary>
	private	ArrayList			_aExpNext;
	private	int					_ofsLevel;
	private	int					_ofsHp;
	private	int					_ofsMp;
	private	int					_ofsAtk;
	private	int					_ofsDef;
	private	int					_ofsInt;
	private	int					_ofsAgl;
	private	int					_ofsRank;
	private	int					_ofsMaxLevel;
	private	int					_ofsSynthe;
	private	float				_ofsCrt;
	private	float				_ofsDdg;
	//
	public	ProfileMonsterLevelup()
	{
		// Starts as an empty list so aExpNext is non-null before either setter has run.
		_aExpNext			= new ArrayList();
	}
	//
	public static	ProfileMonsterLevelup	genMaxLevelUp( ProfileMonster pm, int upValue )
	{
		Hashtable	data	= new Hashtable();
		data["id"]			= pm.m_uniqId;
		data["exp"]			= 0;
		data["aExpNext"]	= new ArrayList();
		data["level"]		= 0;
		data["HP"]			= 0;
		data["MP"]			= 0;
		data["Atk"]			= 0;
		data["Def"]			= 0;
		data["Int"]			= 0;
		data["Agl"]			= 0;
		data["rank"]		= 0;
		data["maxLevel"]	= upValue;
		data["synthe"]		= 0;
		ProfileMonsterLevelup ret = new ProfileMonsterLevelup();
		ret.setNetData( data );
		return ret;
	}
	public	int				monsUniqId				{ get{ return _monsUniqId; } set{ _monsUniqId = value; } }
	public	int				addedExp				{ get{ return _addedExp; } }
	public	ArrayList		aExpNext				{ get{ return _aExpNext; } }
	public	int				ofsRank					{ get{ return _ofsRank; } set{ _ofsRank = value; } }
	public	int				ofsMaxLevel				{ get{ return _ofsMaxLevel; } set{ _ofsMaxLevel = value; } }
	public	int				ofsSynthe				{ get{ return _ofsSynthe; } set{ _ofsSynthe = value; } }
	public	int				ofsLevel				{ get{ return _ofsLevel; } set{ _ofsLevel = value; } }
	public	int				ofsHp					{ get{ return _ofsHp; } set{ _ofsHp = value; } }
	public	int				ofsMp					{ get{ return _ofsMp; } set{ _ofsMp = value; } }
	public	int				ofsAtk					{ get{ return _ofsAtk; } set{ _ofsAtk = value; } }
	public	int				ofsDef					{ get{ return _ofsDef; } set{ _ofsDef = value; } }
	public	int				ofsInt					{ get{ return _ofsInt; } set{ _ofsInt = value; } }
	public	int				ofsAgl					{ get{ return _ofsAgl; } set{ _ofsAgl = value; } }
	public	float			ofsCrt					{ get{ return _ofsCrt; } set{ _ofsCrt = value; } }
	public	float			ofsDdg					{ get{ return _ofsDdg; } set{ _ofsDdg = value; } }
	//
	public	void	setNetData( Hashtable data )
	{
		_monsUniqId		= AScomp.toInt( data["id"] );
		_addedExp		= AScomp.toInt( data["exp"] );
		// A direct cast, so the object stores the same list instance that the table holds.
		_aExpNext		= (ArrayList)data["aExpNext"];
		_ofsLevel		= AScomp.toInt( data["level"] );
		_ofsHp			= AScomp.toInt( data["HP"] );
		_ofsMp			= AScomp.toInt( data["MP"] );
		_ofsAtk			= AScomp.toInt( data["Atk"] );
		_ofsDef			= AScomp.toInt( data["Def"] );
		_ofsInt			= AScomp.toInt( data["Int"] );
		_ofsAgl			= AScomp.toInt( data["Agl"] );
		_ofsRank		= AScomp.toInt( data["rank"] );
		_ofsMaxLevel	= AScomp.toInt( data["maxLevel"] );
		_ofsSynthe		= AScomp.toInt( data["synthe"] );
		_ofsCrt			= 0;
		_ofsDdg			= 0;
		if ( data.ContainsKey( "Crt" ) )
		{
			_ofsCrt		= AScomp.toFloat( data["Crt"] );
		}
		if ( data.ContainsKey( "Ddg" ) )
		{
			_ofsDdg		= AScomp.toFloat( data["Ddg"] );
		}
	}
	//
	public	void	setQuestLevelupParam( int monsUniqId, int addedExp, ArrayList aLvupParam, int preExp, int nextExp )
	{
		_monsUniqId		= monsUniqId;
		_addedExp		= addedExp;
		_aExpNext		= new ArrayList(){ preExp };
		_ofsLevel		= 0;
		_ofsHp			= 0;
		_ofsMp			= 0;
		_ofsAtk			= 0;
		_ofsDef			= 0;
		_ofsInt			= 0;
		_ofsAgl			= 0;
		_ofsRank		= 0;
		_ofsMaxLevel	= 0;
		_ofsSynthe		= 0;
		_ofsCrt			= 0;
		_ofsDdg			= 0;
		// i caches the count once and j walks the entries; each entry is cast with as to
		// ProfileJourneyLevelupParam.
		for ( int i = aLvupParam.Count, j = 0;  j < i;  ++j )
		{
			var profLvup			= aLvupParam[j] as ProfileJourneyLevelupParam;
			++_ofsLevel;
			_ofsHp					+= profLvup.ofsHp;
			_ofsMp					+= profLvup.ofsMp;
			_ofsAtk					+= profLvup.ofsAtk;
			_ofsDef					+= profLvup.ofsDef;
			_ofsAgl					+= profLvup.ofsAgl;
			_ofsInt					+= profLvup.ofsInt;
			_aExpNext.Add( profLvup.exp );
		}
		_aExpNext.Add( nextExp );
	}
}
#endregion // DeviceProfileMonster device_profilemonster



#region imonsterskill imonsterskill
/**
 * モンスターが覚えてるスキル情報
 */
public class ProfileMonsterSkill
{
	private int _skillId;
	private int _level;
	private int _roots;
	private SkillParam _skillParam;
	/// <summary>
	/// -1 until setData or setNetData assigns a slot.
	/// </summary>
	private int _slot = -1;

	//
	public	int			m_skillId					{ get{ return _skillId;} }
	public	int			m_level						{ get{ return _level;} }
	public	int			m_roots						{ get{ return _roots;} }
	public	int			m_slot						{ get{ return _slot;} }
	/// <summary>
	/// A skill id of -1 marks an empty entry; both setters skip the SkillParam lookup for it.
	/// </summary>
	public	bool		m_bNothingSkill				{ get{ return _skillId == -1;} }
	public	SkillParam	m_skillParam				{ get{ return _skillParam;} }
	/**
	 * 渡されたスキル情報と同じかどうか
	 * @param	target			比較対象のスキル情報
	 * @param	isIgnoreRoots	ルーツを無視する場合true
	 * @return					同一のスキルを持ってればtrueを返す
	*/
	public	bool	equals( ProfileMonsterSkill target, bool isIgnoreRoots=false )
	{
		// The slot is never compared, so the same skill in two slots counts as equal.
		bool sameFlg	= m_skillId == target.m_skillId && m_level == target.m_level;
		if ( isIgnoreRoots )
			return sameFlg;
		return sameFlg && m_roots == target.m_roots;
	}

	/**
	 * スキルのデータのセット
	*/
	public	void	setData( int skillId, int roots, int slot )
	{
		_skillId = skillId;
		_roots = roots;
		// setData always resets the level to 0, unlike setNetData, which takes the level from the
		// table.
		_level = 0;
		_slot = slot;
		if ( !m_bNothingSkill )
		{
			_skillParam = SkillManager.getInstance().getSkillParam( _skillId );
			DebugUtil.assert( _skillParam != null, "ProfileMonsterSkill.as:33" );
		}
	}
	
	/**
	 * netdataをセット
	 * @param netData 解析したデータ
	*/
	public	void	setNetData( Hashtable netData )
	{
		_skillId				= AScomp.toInt( netData["id"] );
		_level					= AScomp.toInt( netData["level"] );
		_roots					= AScomp.toInt( netData["roots"] );
		_slot					= AScomp.toInt( netData["slot"] );
		if ( !m_bNothingSkill )
		{
			_skillParam = SkillManager.getInstance().getSkillParam( _skillId );
			DebugUtil.assert( _skillParam != null, "ProfileMonsterSkill.as:33" );
		}
	}

	/**
	 * スキル情報を返す
	 * @return スキル情報
	 */
	public	Hashtable	getNetData()
	{
		// Writes the same four keys that setNetData reads, so the output can be fed back into
		// setNetData.
		Hashtable data = new Hashtable();
		data["id"] = _skillId;
		data["level"] = _level;
		data["roots"] = _roots;
		data["slot"] = m_slot;
		return data;
	}
}
#endregion // imonsterskill




#region ProfileMonsterSpecies profilemonsterspecies
/**
 * モンスターの種類データ
 */
public class ProfileMonsterSpecies : ProfileBase
{
	/// <summary>
	/// Raw XML sizes are multiplied by 1/0.6 (about 1.667) for scales and by 0.6 for the Y offset;
	/// see m_initialScale, m_iconScale and m_centerY.
	/// </summary>
	public const	float	SCALE_ADJUST		= 0.6f;
	public const	float	SCALE_INV_ADJUST	= 1f / SCALE_ADJUST;

	// XMLからのデータ
	private	int			_speciesId;
	private	int			_tribe;
	private	int			_rank;
	private	int			_rankupTableId;
	private	string		_swfName;
	private	string		_swfExName;
	private	int			_defaultCost;
	private	int			_entryMax;
	private	float		_searchDistance;
	private	int			_attackDelay;
	private	float		_attackDrive;
	private	float		_initialScale;
	private	int			_tacticalForm;
	private	string		_aiType;
	/// <summary>
	/// One value per resist id, length SkillResistInfo.RESIST_NUM; each value indexes
	/// _A_RESIST_LABELS in getDispResists.
	/// </summary>
	private	int[]		_aResistVal;
	private	string		_orgName;
	private	string		_name;
	// 演出用
	private	float		_coffinScale;
	private	float		_knockBackScale;
	private	float		_iconScale;
	private	int			_centerY;		// 敵キャラのY位置補正値
	private	int			_attackDist;	// 敵が攻撃開始する距離
	private	float		_scoutPer;
	private	int			_seRemote;					// 遠距離武器のSE
	private int			_remoteBullet;				// 遠距離攻撃排出物
	private float		_remoteSpeedMul;			// 遠距離攻撃排出物の速度補正
	private bool		_bRemoteHitFollow;			// 遠距離攻撃命中時排出物追従
	private bool		_bCloseRemote;				// 敵遠距離接近時の挙動
	private float		_remoteRatio;				// 事前距離算出の変化率
	private	int			_callMons;					// 召喚モンスター
	private	int			_callMonsLv;				// 召喚モンスターレベル
	private	int			_exp;
	private	int			_gold;
	private	int			_defaultSkillId;
	private	ArrayList	_aDefaultSkillId;
	private	ArrayList	_aDefaultSkillLv;
	private	ArrayList	_aTraitId;
	private ArrayList	_aCanRemoveTrait;
	private	int			_latentTraitId;
	private	int			_latentTraitOpenNum;
	private int			_referenceBookNum;
	private string		_trivia;
	private string		_kana;
	/// <summary>
	/// Stays -1 until setXml overwrites it.
	/// </summary>
	private	int			_passiveSkillId			= -1;
	private	int			_passiveSkillSelectId	= -1;

	public	int		m_speciesId						{ get{ return _speciesId; } }
	public	int		m_tribe							{ get{ return _tribe; } }
	public	int		m_rank							{ get{ return _rank; } }
	public	int		m_rankupTableId					{ get{ return _rankupTableId; } }
	public	string	m_swfName						{ get{ return _swfName; } set{ _swfName = value; } }
	public	string	m_swfExName						{ get{ return _swfExName; } set{ _swfExName = value; } }
	public	int		m_defaultCost					{ get{ return _defaultCost; } }
	/// <summary>
	/// The stored distance is multiplied by 1.5 on every read. Example: 200 in XML reads as 300.
	/// </summary>
	public	float	m_searchDistance				{ get{ return _searchDistance * 1.5f; } }
	/// <summary>
	/// Scaled by the battle profile's m_attackDelayScale on each read, so a change to that scale
	/// affects every species at once.
	/// </summary>
	public	int		m_attackDelay					{ get{ return AScomp.toInt( _attackDelay * ProfileSystem.m_profileBattle.m_attackDelayScale ); } }
	public	float	m_attackDrive					{ get{ return _attackDrive; } }
	/// <summary>
	/// Example: a raw scale of 0.6 reads as 1.0.
	/// </summary>
	public	float	m_initialScale					{ get{ return _initialScale * SCALE_INV_ADJUST; } }
	public	int		m_tacticalForm					{ get{ return _tacticalForm; } set{ _tacticalForm = value; } }
	public	string	m_aiType						{ get{ return _aiType; } }
	public	string	m_name							{ get{ return _name; } }
	public	bool	m_bSky							{ get{ return m_tacticalForm == (int)MonsterCommon.TACTICAL_FORM.SKY; } }
	public	bool	m_bRemote						{ get{ return m_tacticalForm == (int)MonsterCommon.TACTICAL_FORM.REMOTE; } }
	public	bool	m_bHuge							{ get{ return m_tacticalForm == (int)MonsterCommon.TACTICAL_FORM.HUGE; } }
	public	int		m_exp							{ get{ return _exp; } }
	public	int		m_gold							{ get{ return _gold; } }
	public	ArrayList m_aDefaultSkillIds			{ get{ return _aDefaultSkillId; } }
	public	ArrayList m_aDefaultSkillLvs			{ get{ return _aDefaultSkillLv; } }
	public	ArrayList m_aTraitId					{ get{ return _aTraitId; } }
	public	int		m_referenceBookNum				{ get{ return _referenceBookNum; } }
	public	string	m_trivia						{ get{ return _trivia; } }
	public	string	m_kana							{ get{ return _kana; } }
	public	int		m_passiveSkillId				{ get{ return _passiveSkillId; } }
	public	int		m_passiveSkillSelectId			{ get{ return _passiveSkillSelectId; } }
	/// <summary>
	/// Both icon names replace ".swf" in m_swfName. Example: a.swf becomes a_iconl.png or
	/// a_icons.png.
	/// </summary>
	public	string	m_largeIconName					{ get{ return m_swfName.Replace( ".swf", "_iconl.png" ); } }
	public	string	m_smallIconName					{ get{ return m_swfName.Replace( ".swf", "_icons.png" ); } }
	/// <summary>
	/// Example: species id 12 gives m12.png.
	/// </summary>
	public	string	m_imageName						{ get{ return "m" + _speciesId + ".png"; } }
	public	int		m_latentTraitId					{ get{ return _latentTraitId; } }
	public	int		m_latentTraitOpenNum			{ get{ return _latentTraitOpenNum; } }
	//
	private	readonly static string[] _A_RESIST_LABELS
				= new string[] {
					"weakness",
					"normal",
					"invalidity",
				};
	/// <summary>
	/// Fields stay at their defaults until setXml runs; the ProfileBase overrides below do nothing.
	/// </summary>
	public	ProfileMonsterSpecies()
	{
	}

	public override void setProfile(Hashtable objectData)
	{
	}

	public	void	setXml(XMLNode xml)
	{
		_speciesId				= AScomp.toInt( xml["@id"] );
		_orgName				= AScomp.toString( xml["@name"] );
		// m_name is the XML name with every space removed; the original is kept in _orgName.
		_name					= AScomp.replace( _orgName, " ", string.Empty );
		_tribe					= AScomp.toInt( xml["@tribe"] );
		_rank					= AScomp.toInt( xml["@rank"] );
		_rankupTableId			= AScomp.toInt( xml["@rankUpTable"] );
		_swfName				= AScomp.toString( xml["@swf"] );
		_swfExName				= AScomp.toString( xml["@exSwf"] );
		_defaultCost			= AScomp.toInt( xml["@cost"] );
		_searchDistance			= AScomp.toFloat( xml["@searchDistance"] );
		_attackDelay			= AScomp.toInt( AScomp.toInt( xml["@delay"] ) * 1f );
		_attackDrive			= AScomp.toFloat( xml["@drive"] );
		_initialScale			= AScomp.toFloat( xml["@scale"] );
		_tacticalForm			= AScomp.toInt( xml["@form"] );
		_aiType					= AScomp.toString( xml["@aiType"] );
		_coffinScale			= AScomp.toFloat( xml["@coffinScale"] );
		_knockBackScale			= AScomp.toFloat( xml["@knockBackScale"] );
		_iconScale				= AScomp.toFloat( xml["@iconScale"] );
		_centerY				= AScomp.toInt( xml["@centerY"] );
		_attackDist				= AScomp.toInt( xml["@attackDist"] );
		_seRemote				= AScomp.toInt( xml["@seRemote"] );
		_remoteBullet			= AScomp.toInt( xml["@remoteBullet"] );
		_remoteSpeedMul			= AScomp.toFloat( xml["@remoteSpeedMul"] );
		// A zero multiplier becomes 1, so an unset value leaves bullet speed unchanged instead of
		// zeroing it.
		if ( _remoteSpeedMul == 0 )
			_remoteSpeedMul		= 1;
		//
		_bRemoteHitFollow		= System.Convert.ToBoolean( xml["@bRemoteHitFollow"] );
		_bCloseRemote			= System.Convert.ToBoolean( xml["@bCloseRemote"] );
		_remoteRatio			= AScomp.toFloat( xml["@remoteRatio"] );
		// An empty attribute maps to -1; any other text is parsed as a monster id.
		_callMons				= (string)xml["@callMons"] != string.Empty ? AScomp.toInt( xml["@callMons"] ): -1;
		_callMonsLv				= AScomp.toInt( xml["@callMonsLv"] );
		//
		_aResistVal				= new int[(int)SkillResistInfo.RESIST_NUM];
		string[] titleList		= AScomp.toString( xml["@resists"] ).Split( new char[]{','} );
		for ( int i = 0 ; i < titleList.Length ; i++ )
		{
			_aResistVal[i]		= AScomp.toInt( titleList[i] );
		}
		DebugUtil.assert( _aResistVal.Length == (int)SkillResistInfo.RESIST_NUM, "耐性数が異なっている." + _speciesId.ToString() );
		//
		_exp					= AScomp.toInt( xml["@exp"] );
		_gold					= AScomp.toInt( xml["@gold"] );
		_aDefaultSkillId		= new ArrayList();
		var defSkillArr			= AScomp.toString( xml["@defSkillIds"] ).Split( new char[]{','} );
		foreach ( var defSkillIdStr in defSkillArr )
		{
			// Ids and levels of zero or below, including blank fields, become -1, the same value
			// ProfileMonsterSkill treats as no skill. The two lists keep their positions, so the
			// nth id pairs with the nth level.
			if ( AScomp.toInt( defSkillIdStr ) > 0 )
				_aDefaultSkillId.Add( AScomp.toInt( defSkillIdStr ) );
			else
				_aDefaultSkillId.Add( -1 );
		}
		_aDefaultSkillLv		= new ArrayList();
		var defSkillLvArr		= AScomp.toString( xml["@defSkillLvs"] ).Split( new char[]{','} );
		foreach ( var defSkillLvStr in defSkillLvArr )
		{
			if ( AScomp.toInt( defSkillLvStr ) > 0 )
				_aDefaultSkillLv.Add( AScomp.toInt( defSkillLvStr ) );
			else
				_aDefaultSkillLv.Add( -1 );
		}
		_aTraitId				= new ArrayList();
		var traitArr			= AScomp.toString( xml["@traits"] ).Split( new char[]{','} );
		foreach ( var traitIdStr in traitArr )
		{
			_aTraitId.Add( AScomp.toInt( traitIdStr ) );
		}
		_latentTraitId			= AScomp.toInt( xml["@latentTrait"] );
		_latentTraitOpenNum		= AScomp.toInt( xml["@latentTraitOpenNum"] );
		_aCanRemoveTrait		= new ArrayList();
		var traitDelArr			= AScomp.toString( xml["@traitDels"] ).Split( new char[]{','} );
		foreach ( var canRemoveTrait in traitDelArr )
		{
			// Only the exact text "1" marks a trait as removable. This list is parallel by index
			// to _aTraitId.
			_aCanRemoveTrait.Add( canRemoveTrait == "1" ? true : false );
		}
		_referenceBookNum		= AScomp.toInt( xml["@bookNum"] );
		_trivia					= AScomp.toString( xml["@trivia"] );
		_kana					= AScomp.toString( xml["@kana"] );
		_passiveSkillId			= AScomp.toInt( xml["@passiveId"] );
		_passiveSkillSelectId	= AScomp.toInt( xml["@passiveGroupId"] );
	}

	/**
	 * 図鑑に表示するかどうか
	 */
	public	bool	isShowReferenceBook()
	{
		// A book number of 0 hides the species; any other value shows it.
		return m_referenceBookNum == 0 ? false : true;
	}
	

	/**
	 * リセットした時に実行する関数
	 */
	public override void reset()
	{
	}

	/** 空中タイプかどうか */
	public	bool		m_bFormSky				{ get { return m_tacticalForm == (int)MonsterCommon.TACTICAL_FORM.SKY; } }
	/** 棺の大きさ */
	public	float		m_coffinScale			{ get { return _coffinScale; } }
	/** ノックバックの大きさ */
	public	float		m_knockBackScale		{ get { return _knockBackScale; } }
	/** アイコンの拡縮調整 */
	public	float		m_iconScale				{ get { return _iconScale * SCALE_INV_ADJUST; } }
	/** Center位置のY調整 */
	public	int			m_centerY				{ get { return AScomp.toInt( _centerY * SCALE_ADJUST ); } }
	/** 攻撃が開始される距離 */
	public	int			m_attackDist			{ get { return _attackDist; } }
	/** 遠距離武器SE */
	public	int			m_seRemote				{ get { return _seRemote; } }
	/** 遠距離攻撃出力のBulletId */
	public	int			m_remoteBullet			{ get { return _remoteBullet; } }
	/** 遠距離攻撃出力のBullet速度 */
	public	float		m_remoteSpeedMul		{ get { return _remoteSpeedMul; } }
	/** 遠距離攻撃命中時のBullet追従 */
	public	bool		m_bRemoteHitFollow		{ get { return _bRemoteHitFollow; } }
	/** 遠距離接近時挙動 */
	public	bool		m_bCloseRemote			{ get { return _bCloseRemote; } }
	/** 距離算出事前変化率 */
	public	float		m_remoteRatio			{ get { return _remoteRatio; } }
	/** 召喚モンスター */
	public	int			m_callMons				{ get { return _callMons; } }
	/** 召喚モンスターレベル */
	public	int			m_callMonsLv			{ get { return _callMonsLv; } }
	//
	public	bool		canRemoveTrait( int traitId )
	{
		int traitIdx	= AScomp.indexOf( _aTraitId, traitId );
		if ( traitIdx == -1 )
			return true;
		return System.Convert.ToBoolean( _aCanRemoveTrait[traitIdx] );
	}
	public	int			m_carriageDamage		{ get{ return 1; } }

	/// <summary>
	/// A copy is returned through List, so callers cannot change the stored resist values.
	/// </summary>
	public	int[]		m_aResistVal			{ get{ return new List<int>(_aResistVal).ToArray(); } }

	/// <summary>
	/// Both helpers index the array passed in rather than the stored one, so they work on the copy
	/// from m_aResistVal or on any adjusted array. resistId must be within that array's bounds.
	/// </summary>
	public	int			getResistVal( int[] aResistVal, int resistId )
	{
		return aResistVal[resistId];
	}

	public	bool	isResistType( int[] aResistVal, int resistId, int resistType )
	{
		int val			= aResistVal[resistId];
		return val == resistType;
	}

	/**
	 * 属性耐性や付帯効果の表示情報を生成する.
	 **/
	 public DispResistsInfo getDispResists( int[] aResistVal )
	 {
	 	var dispInfo = new DispResistsInfo();
	 	for( int ii = 0 ; ii < MonsterCommon.A_RESIST_ID.Count ; ii++ )
		{
			var resistId	= (int)MonsterCommon.A_RESIST_ID[ii];
			var resistVal	= aResistVal[resistId];
			var titleLabel	= MonsterCommon.getDispResistName( resistId );
			var valLabel	= _A_RESIST_LABELS[resistVal];
			var info		= new DispResistsInfo.DispInfo();
			info.title		= string.Format("{0,-4}", titleLabel );
			info.label		= valLabel;
			dispInfo.resistList.Add( info );
		}
		return dispInfo;
	 }
	/// <summary>
	/// Display rows produced by getDispResists, plus helpers that write them into a resist
	/// MovieClip.
	/// </summary>
	public class DispResistsInfo
	{
		public struct DispInfo
		{
			public string	title;
			public string	label;
		};
		public List<DispInfo>	resistList = new List<DispInfo>();
		public void setTitleLabel( pumpkin.display.MovieClip resistSetMc )
		{
			// Sets the two heading texts by fixed text ids and puts a literal slash between them.
			TextControl.setIdText( resistSetMc.getChildByTree("title1Mc.textDt"), 364 );
			TextControl.setIdText( resistSetMc.getChildByTree("title2Mc.textDt"), 362 );
			TextControl.setText( resistSetMc.getChildByTree("slashMc.textDt"), "/" );
		}
		/// <summary>
		/// Child clips resist1Mc through resistNMc, where N is RESIST_NUM, take rows 0 to N-1 in
		/// order. Missing child clips are skipped, and clips with no matching row are hidden. Each
		/// row's label goes to ZnUtils.StopLabel and its title into the clip's textDt.
		/// </summary>
		public void updateResistMc( pumpkin.display.MovieClip resistSetMc )
		{
			for (int j=0; j< (int)SkillResistInfo.RESIST_NUM; j++)
			{
				var resistMc		= resistSetMc.getChildByNameNullable( string.Format("resist{0}Mc", j+1) );
				if ( resistMc == null )
					continue;
				if ( resistList.Count > j )
				{
					var dispInfo	= resistList[j];
					ZnUtils.StopLabel( resistMc, dispInfo.label );
					TextControl.setText( resistMc.getChildByName("textDt"), dispInfo.title );
				}
				else
					resistMc.visible = false;
			}
		}
	}
}
#endregion // ProfileMonsterSpecies
