/*
 * Holds the result of one hit, heal or status effect from an attacking monster to a defending
 * monster, along with the skill, trait, condition and ratio details used to display it. The
 * constructor calls reset, which sets every per-hit field to its default. clone copies fields into
 * a new instance that was built the same way. Two hashtable forms exist. getDamageInfoHashData and
 * setDamageInfoHashData carry a small fixed key set. getMultiParam and setMultiParam pack the
 * booleans into one bit flag and leave out any int or float equal to its default; setMultiParam
 * then keeps the receiver's own value for each missing key.
 */
using UnityEngine;

public class DamageInfo
{
	// クリティカルの種類 (スキルが決める). The values of MonsterCommon.CRITICAL_TYPE_SUCCESS and
	// CRITICAL_TYPE_FAILED, as the damage calculation reads them.
	public enum AttackType
	{
		CRITICAL = 1,
		NOT_CRITICAL = 2,
	}

	// ////////////////////////////////
	// 定数
	// ////////////////////////////////
	public const int TYPE_HP_DAMAGE = 0;
	public const int TYPE_HP_HEAL = 1;
	public const int TYPE_MP_DAMAGE = 2;
	public const int TYPE_MP_HEAL = 3;
	public const int TYPE_MP_ABSORB = 4;
	public const int TYPE_RESIST_ABSORB = 5; // 耐性吸収
	public const int TYPE_RESIST_INVALID = 6; // 耐性無効
	public const int TYPE_SUICIDE = 7; // ダメージ表記無し
	public const int TYPE_DIE_INSTANTLY = 8; // 即死

	/// <summary>
	/// Each boolean sent by getMultiParam gets one single-bit mask. The masks must stay distinct
	/// powers of two so that setMultiParam can read each bit back on its own. A new flag would take
	/// 1u &lt;&lt; 8 and a line in both methods.
	/// </summary>
	private const uint _MULTI_SHIFT_AREA_OFEFFECT = 1u << 0;
	private const uint _MULTI_SHIFT_CRITICAL = 1u << 1;
	private const uint _MULTI_SHIFT_TRAIT = 1u << 2;
	private const uint _MULTI_SHIFT_GAMBLE = 1u << 3;
	private const uint _MULTI_SHIFT_REFLECT = 1u << 4;
	private const uint _MULTI_SHIFT_SLIP_DAMAGE = 1u << 5;
	private const uint _MULTI_SHIFT_EXTEND_ZAKI = 1u << 6;
	private const uint _MULTI_SHIFT_EXTEND_MAHOTORA = 1u << 7;

	// ////////////////////////////////
	// メンバー変数
	// ////////////////////////////////
	private bool _bSimulation; // シミュレーションフラグ

	/// <summary>
	/// The two monster ids are written only by the constructor, setDamageInfoHashData and
	/// setMultiParam. reset leaves them unchanged.
	/// </summary>
	private int _attackMonsterId; // 攻撃キャラID
	private int _attackDispId; // 攻撃キャラ表示ID
	private int _defenceMonsterId; // 食らったキャラID
	private int _defenceDispId; // 食らったキャラ表示ID

	private int _type; // 種別
	private int _value; // 数値
	private int _numCombo; // 追撃回数

	private bool _bAreaOfEffect; // 範囲攻撃が効果発動したか
	private bool _bCritical; // クリティカルしたかどうか

	private System.Collections.ArrayList _aConditionId; // ダメージを食らうと発動する状態ID
	private int _killType; // 即死タイプ
	private int _resist; // 耐性取得
	private int _resistId; // 耐性ID
	private int _root; // 要素
	private int _conditionId; // 状態異常のダメージかのチェックID
	private bool _bTrait; // 特技ダメージかどうか
	private int _useSkillId; // 使用したスキルID

	private int _useTraitId; // 使用した特技ID
	private bool _bGamble; // ギャンブル効果か
	private bool _bReflect; // 反射攻撃か
	private int _reflectId; // 反射攻撃ID
	private bool _bSlipDamage;  // 継続ダメージ

	private int _tension; // テンション量

	private int _baseDamage; // 基礎ダメージ値

	/// <summary>
	/// Backing field for m_bExtendMahotoraAbsorbMp. Despite its prefix it holds an int amount that
	/// addMahotoraAttack adds to.
	/// </summary>
	private int _bExtendMahotoraAbsorbMp;

	private int _criticalType;
	private float _damageMag;

	private int _dispBaseDamageValue;
	/// <summary>
	/// Both ratios start at 1.0, and reset does not restore them. reset also leaves _numCombo,
	/// _bAreaOfEffect, _bSlipDamage, _dispBaseDamageValue and the two extend flags unchanged, so a
	/// reused instance keeps these.
	/// </summary>
	private float _resistDamageRatio = 1.0f;
	private float _slayerDamageRatio = 1.0f;

	// ////////////////////////////////
	// メンバー関数
	// ////////////////////////////////

	// コンストラクタ
	public DamageInfo( int attackId, int defenceId, int type = TYPE_HP_DAMAGE, int value = 0, int root = 0 )
	{
		_attackMonsterId = attackId;
		_defenceMonsterId = defenceId;
		m_totalNumCombo = 1;
		// reset fills every remaining per-hit field, so the constructor and a later reset give the
		// same starting values for those fields.
		reset( type, value, root );
	}

	// 初期化
	public void reset( int type, int value, int root )
	{
		_type = type;
		_value = value;
		_bCritical = false;
		// reset creates a new list each time, so a list already handed to a clone is not cleared.
		_aConditionId = new System.Collections.ArrayList();
		_killType = 0;
		// These defaults (resist 1, ids -1, baseDamage -1, damageMag 1.0) are the values
		// getMultiParam treats as not worth sending. Changing one here needs the matching default
		// changed there too.
		_resist = 1;
		_resistId = -1;
		_root = root;
		// _bTrait starts true, so getMultiParam sets the trait bit unless a caller clears it.
		_bTrait = true;
		_bReflect = false;
		_reflectId = -1;
		_conditionId = -1;
		_useSkillId = -1;
		_useTraitId = -1;
		_bGamble = false;
		_tension = 0;
		_baseDamage = -1;
		_attackDispId = -1;
		_defenceDispId = -1;
		_criticalType = 0;
		_damageMag = 1.0f;
		m_totalNumCombo = 1;
		m_bSlayerDamage = false;

		// 魔虎羅由来アブソーブデータ
		_bExtendMahotoraAbsorbMp = 0;
	}

	// 複製
	public DamageInfo clone()
	{
		// The condition list is copied so that the clone and the original can add conditions
		// without affecting each other.
		System.Collections.ArrayList aCloneConditionId = _aConditionId.Clone() as System.Collections.ArrayList;
		// The constructor runs reset first, then the initializer overwrites the listed fields.
		// Fields not listed end up as follows in the clone: numCombo 0, both ratios 1.0, the
		// slayer flag false, the display value 0 and _bSimulation false.
		DamageInfo clone = new DamageInfo( _attackMonsterId, _defenceMonsterId )
		{
			_attackDispId = _attackDispId,
			_defenceDispId = _defenceDispId,
			_type = _type,
			_value = _value,
			_bCritical = _bCritical,
			_aConditionId = aCloneConditionId,
			_killType = _killType,
			_resist = _resist,
			_resistId = _resistId,
			_root = _root,
			_bTrait = _bTrait,
			_conditionId = _conditionId,
			_useSkillId = _useSkillId,
			_useTraitId = _useTraitId,
			_bGamble = _bGamble,
			_tension = _tension,
			_baseDamage = _baseDamage,
			_bAreaOfEffect = _bAreaOfEffect,
			_bReflect = _bReflect,
			_reflectId = _reflectId,
			_bSlipDamage = _bSlipDamage,
			m_bExtendZaki = m_bExtendZaki,
			m_bExtendMahotora = m_bExtendMahotora,
			m_bExtendMahotoraAbsorbMp = m_bExtendMahotoraAbsorbMp,
			m_totalNumCombo = m_totalNumCombo,
			_criticalType = _criticalType,
			_damageMag = _damageMag,
			m_bMetalDamage = m_bMetalDamage,
		};
		return clone;
	}

	// HashTabeデータで取得
	public System.Collections.Hashtable getDamageInfoHashData()
	{
		// The skill, condition and trait keys start at -1, and only the one matching _root is
		// filled. For example, root 2 fills conditionId and leaves skillId and traitId at -1. A
		// root outside 1 to 3 leaves all three at -1.
		System.Collections.Hashtable hashTable = new System.Collections.Hashtable();

		hashTable["fromMonsId"] = _attackMonsterId;
		hashTable["reflectId"] = _reflectId;
		hashTable["fromMonsDispId"] = _attackDispId;

		hashTable["monsId"] = _defenceMonsterId;
		hashTable["monsDispId"] = _defenceDispId;
		hashTable["damage"] = _value;
		hashTable["skillId"] = -1;
		hashTable["conditionId"] = -1;
		hashTable["traitId"] = -1;
		hashTable["bCritical"] = _bCritical;
		hashTable["tension"] = _tension;
		hashTable["baseDamage"] = _baseDamage;

		hashTable["root"] = _root;

		switch( _root ) {
			case 1:
				hashTable["skillId"] = _useSkillId;
				break;
			case 2:
				hashTable["conditionId"] = _conditionId;
				break;
			case 3:
				hashTable["traitId"] = _useTraitId;
				break;
		}

		return hashTable;
	}

	public void setDamageInfoHashData( System.Collections.Hashtable dataObj )
	{
		// Reads each key from the getDamageInfoHashData set without checking for it. Fields
		// outside that set, such as _type and the ratios, keep their current values.
		_attackMonsterId = AScomp.toInt( dataObj["fromMonsId"] );
		_attackDispId = AScomp.toInt( dataObj["fromMonsDispId"] );
		_defenceMonsterId = AScomp.toInt( dataObj["monsId"] );
		_defenceDispId = AScomp.toInt( dataObj["monsDispId"] );
		_value = AScomp.toInt( dataObj["damage"] );
		_root = AScomp.toInt( dataObj["root"] );
		_useSkillId = AScomp.toInt( dataObj["skillId"] );
		_conditionId = AScomp.toInt( dataObj["conditionId"] );
		_useTraitId = AScomp.toInt( dataObj["traitId"] );
		_bCritical = AScomp.toBoolean( dataObj["bCritical"] );
		_tension = AScomp.toInt( dataObj["tension"] );
		_reflectId = AScomp.toInt( dataObj["reflectId"] );
		_baseDamage = AScomp.toInt( dataObj["baseDamage"] );
	}


	// 基本ダメージ結果に使用する
	// マルチ送信用

	// フラグを設定する
	void _setMultiFlag( bool b, uint shift, ref uint flag )
	{
		// ORs the mask in only when b is true and never clears a bit, so the caller's flag must
		// start at 0.
		flag = flag | ( b ? shift : (uint)0 );
	}
	// フラグから取得する
	bool _getMultFlag( uint shift, uint flag )
	{
		return 0 != ( flag & shift );
	}
	// 送信する必要があるかを設定
	void _setIntParamSend( System.Collections.Hashtable param, string key, int val, int def )
	{
		// Leaves the key out when val equals def. On receipt, _setIntParam then keeps the
		// receiver's own value, so both sides need the same defaults.
		if ( val != def ) param[ key ] = val;
	}
	void _setFloatParamSend( System.Collections.Hashtable param, string key, float val, float def )
	{
		// Uses an exact float compare, so 1.0f is omitted but a computed 0.9999f is sent.
		if ( val != def ) param[ key ] = val;
	}
	public System.Collections.Hashtable getMultiParam()
	{
		System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
		uint flag = 0;

		// Each boolean becomes one bit. For example, a critical trait hit with no other flags
		// gives 2 | 4 = 6.
		_setMultiFlag( _bAreaOfEffect, _MULTI_SHIFT_AREA_OFEFFECT, ref flag );
		_setMultiFlag( _bCritical, _MULTI_SHIFT_CRITICAL, ref flag );
		_setMultiFlag( _bTrait, _MULTI_SHIFT_TRAIT, ref flag );
		_setMultiFlag( _bGamble, _MULTI_SHIFT_GAMBLE, ref flag );
		_setMultiFlag( _bReflect, _MULTI_SHIFT_REFLECT, ref flag );
		_setMultiFlag( _bSlipDamage, _MULTI_SHIFT_SLIP_DAMAGE, ref flag );
		_setMultiFlag( m_bExtendZaki, _MULTI_SHIFT_EXTEND_ZAKI, ref flag );
		_setMultiFlag( m_bExtendMahotora, _MULTI_SHIFT_EXTEND_MAHOTORA, ref flag );
		// The flag, both monster ids, type, value, the condition list, root, tension and
		// dispBaseDamageValue are sent every time, even when they are 0. The slayer ratio is not
		// sent at all.
		hashTable[ "flag" ] = flag;
		hashTable[ "attackMonsterId" ] = _attackMonsterId;
		_setIntParamSend( hashTable, "attackDispId", _attackDispId, -1 );
		hashTable[ "defenceMonsterId" ] = _defenceMonsterId;
		_setIntParamSend( hashTable, "defenceDispId", _defenceDispId, -1 );
		hashTable[ "type" ] = _type;
		hashTable[ "value" ] = _value;
		_setIntParamSend( hashTable, "numCombo", _numCombo, 0 );
		hashTable[ "aConditionId" ] = _aConditionId;
		_setIntParamSend( hashTable, "killType", _killType, 0 );
		_setIntParamSend( hashTable, "resist", _resist, 1 );
		_setIntParamSend( hashTable, "resistId", _resistId, -1 );
		hashTable[ "root" ] = _root;
		_setIntParamSend( hashTable, "conditionId", _conditionId, -1 );
		_setIntParamSend( hashTable, "useSkillId", _useSkillId, -1 );
		_setIntParamSend( hashTable, "useTraitId", _useTraitId, -1 );
		_setIntParamSend( hashTable, "reflectId", _reflectId, -1 );
		hashTable[ "tension" ] = _tension;
		_setIntParamSend( hashTable, "baseDamage", _baseDamage, -1 );

		// Reads the MP amount through its property, which returns the same backing field that
		// setMultiParam writes under this key.
		_setIntParamSend( hashTable, "bExtendMahotoraAbsorbMp", m_bExtendMahotoraAbsorbMp, 0 );
		_setIntParamSend( hashTable, "criticalType", _criticalType, 0 );
		_setFloatParamSend( hashTable, "damageMag", _damageMag, 1.0f );
		_setFloatParamSend( hashTable, "resistDamageRatio", _resistDamageRatio, 1.0f );

		hashTable[ "dispBaseDamageValue" ] = _dispBaseDamageValue;

		return hashTable;
	}


	// 送信パラメータ設定
	void _setIntParam( System.Collections.Hashtable param, string key, ref int val )
	{
		if ( param.ContainsKey( key ) ) { val = AScomp.toInt( param[ key ] ); }
	}
	void _setFloatParam( System.Collections.Hashtable param, string key, ref float val )
	{
		if ( param.ContainsKey( key ) ) { val = AScomp.toFloat( param[ key ] ); }
	}
	public void setMultiParam( System.Collections.Hashtable param )
	{
		// The keys that getMultiParam always writes are read directly. All other keys go through
		// _setIntParam or _setFloatParam and keep the current value when they are absent. Call
		// this on an instance whose fields still hold the defaults that getMultiParam compares
		// against, for example a newly constructed one.
		uint flag = AScomp.toUint( param[ "flag" ] );
		_bAreaOfEffect = _getMultFlag( _MULTI_SHIFT_AREA_OFEFFECT, flag );
		_bCritical = _getMultFlag( _MULTI_SHIFT_CRITICAL, flag );
		_bTrait = _getMultFlag( _MULTI_SHIFT_TRAIT, flag );
		_bGamble = _getMultFlag( _MULTI_SHIFT_GAMBLE, flag );
		_bReflect = _getMultFlag( _MULTI_SHIFT_REFLECT, flag );
		_bSlipDamage = _getMultFlag( _MULTI_SHIFT_SLIP_DAMAGE, flag );
		m_bExtendZaki = _getMultFlag( _MULTI_SHIFT_EXTEND_ZAKI, flag );
		m_bExtendMahotora = _getMultFlag( _MULTI_SHIFT_EXTEND_MAHOTORA, flag );
		_attackMonsterId = AScomp.toInt( param[ "attackMonsterId" ] );
		_setIntParam( param, "attackDispId", ref _attackDispId );
		_defenceMonsterId = AScomp.toInt( param[ "defenceMonsterId" ] );
		_setIntParam( param, "defenceDispId", ref _defenceDispId );
		_type = AScomp.toInt( param[ "type" ] );
		_value = AScomp.toInt( param[ "value" ] );
		_setIntParam( param, "numCombo", ref _numCombo );
		// Rebuilds the list from the received one, unboxing each entry as an int.
		_aConditionId = new System.Collections.ArrayList();
		System.Collections.ArrayList aCondId = param[ "aConditionId" ] as System.Collections.ArrayList;
		foreach( int val in aCondId ) {
			_aConditionId.Add( val );
		}
		_setIntParam( param, "killType", ref _killType );
		_setIntParam( param, "resist", ref _resist );
		_setIntParam( param, "resistId", ref _resistId );
		_root = AScomp.toInt( param[ "root" ] );
		_setIntParam( param, "conditionId", ref _conditionId );
		_setIntParam( param, "useSkillId", ref _useSkillId );
		_setIntParam( param, "useTraitId", ref _useTraitId );
		_setIntParam( param, "reflectId", ref _reflectId );
		_setIntParam( param, "tension", ref _tension );
		_setIntParam( param, "baseDamage", ref _baseDamage );
		_setIntParam( param, "bExtendMahotoraAbsorbMp", ref _bExtendMahotoraAbsorbMp );
		_setIntParam( param, "criticalType", ref _criticalType );
		_setFloatParam( param, "damageMag", ref _damageMag );
		_setFloatParam( param, "resistDamageRatio", ref _resistDamageRatio );

		// The display value is taken as sent, not recomputed with updateDispBaseDamageValue.
		_dispBaseDamageValue = AScomp.toInt( param[ "dispBaseDamageValue" ] );
	}

	// プロパティ
	public bool m_bSimulation {	get { return _bSimulation; } set { _bSimulation = value; } }
	
	public int m_attackMonsterId { get { return _attackMonsterId; } }
	public int m_attackDispId { get { return _attackDispId; } set { _attackDispId = value; } }
	public int m_defenceMonsterId { get { return _defenceMonsterId; } }
	public int m_defenceDispId { get { return _defenceDispId; } set { _defenceDispId = value; } }
	
	public int m_type {	get { return _type; } set { _type = value; } }
	
	public int m_value { get { return _value; } set { _value = value; } }
	public int m_numCombo { get { return _numCombo; } set { _numCombo = value; } }
	public bool m_bAreaOfEffect { get { return _bAreaOfEffect; } set { _bAreaOfEffect = value; } }
	public bool m_bCritical {	get { return _bCritical; } set { _bCritical = value; } }
	
	/// <summary>
	/// Returns a copy, so changes to the returned list do not reach this object. Use addCondition
	/// or addConditionArray to add entries.
	/// </summary>
	public System.Collections.ArrayList m_aConditionId { get { return _aConditionId.Clone() as System.Collections.ArrayList; } }
	public void addCondition( int id ) { _aConditionId.Add( id ); }
	public void addConditionArray( System.Collections.ArrayList aId ) { _aConditionId.AddRange( aId ); }

	public int m_killType { get { return _killType; } set { _killType = value; } }
	
	public int m_resist { get { return _resist; } set { _resist = value; } }
	
	public int m_resistId { get { return _resistId; } set { _resistId = value; } }
	
	public int m_root { get { return _root; } set { _root = value; } }
	
	public int m_conditionId { get { return _conditionId; } set { _conditionId = value; } }
	
	public bool m_bTrait { get { return _bTrait; } set { _bTrait = value; } }
	
	public int m_useSkillId { get { return _useSkillId; } set { _useSkillId = value; } }
	
	public int m_useTraitId { get { return _useTraitId; } set { _useTraitId = value; } }
	
	public bool m_bGamble { get { return _bGamble; } set {_bGamble = value; } }
	
	/// <summary>
	/// Depends only on the reflect id. The _bReflect field, which getMultiParam, setMultiParam and
	/// clone carry, is not read here. reset sets the id to -1, so a fresh instance is not a
	/// reflect.
	/// </summary>
	public bool m_bReflect { get { return ( m_reflectId != -1 ); } }
	
	public int m_reflectId { get { return _reflectId; } set {_reflectId = value; } }
	
	public bool m_bSlipDamage { get { return _bSlipDamage; } set { _bSlipDamage = value; } }

	public int m_tension { get { return _tension; } set { _tension = value; } }

	public int m_baseDamage { get { return _baseDamage; } set { _baseDamage = value; } }

	/// <summary>
	/// The getter is private because only updateDispBaseDamageValue reads this value, as a divisor.
	/// The constructor and reset both set it to 1.
	/// </summary>
	public int m_totalNumCombo { private get; set; }  // ダメージ値はそのままに、追撃回数だけを表示したい場合に利用

	// 通常攻撃判定
	public bool m_bNormalAttack
	{
		get
		{
			// For example, a hit with both skill ids at -1 but reflectId 5 is not a normal attack.
			// A TYPE_MP_DAMAGE hit is not one either.
			return _type == TYPE_HP_DAMAGE
				&& _useSkillId == -1
				&& _useTraitId == -1
				&& !m_bReflect
				&& !_bSlipDamage;
		}
	}

	// ザキ拡張値
	public void addZakiAttack( bool bZakiAttack )
	{
		// Only ORs values in, so once true the flag stays true through further calls and through
		// reset, until it is set directly.
		m_bExtendZaki |= bZakiAttack;
	}
	public bool m_bExtendZaki { get; set; } // ザキで即死させたか

	// 魔虎羅拡張値
	public void addMahotoraAttack( bool bMahotoraAttack, int absorbMp )
	{
		m_bExtendMahotora |= bMahotoraAttack;
		// Adds up MP over calls. For example, absorbing 10 and then 15 gives 25.
		m_bExtendMahotoraAbsorbMp += absorbMp;
	}
	public bool m_bExtendMahotora { get; set; } // 魔虎羅で即死したかどうか
	public int m_bExtendMahotoraAbsorbMp
	{
		get { return _bExtendMahotoraAbsorbMp; }
		set { _bExtendMahotoraAbsorbMp = value; }
	}

	public int m_criticalType
	{
		get { return _criticalType; }
		set { _criticalType = value; }
	}
	public float m_damageMag
	{
		get { return _damageMag; }
		set { _damageMag = value; }
	}
	public float m_resistDamageRatio
	{
		get { return _resistDamageRatio; }
		set { _resistDamageRatio = value; }
	}
	public bool m_bSlayerDamage { get; private set; }
	public float m_slayerDamageRatio
	{
		get { return _slayerDamageRatio; }
		set {
			// Any write, even of 1.0, marks the damage as slayer damage. reset clears the mark but
			// keeps the ratio.
			m_bSlayerDamage = true;
			_slayerDamageRatio = value;
		}
	}

	// ダメージ表示用の割合
	// モンスターの耐性、スレイヤーの色肩代わり計算で0%になってしまうときは
	// 1%になるようにしてある
	public int calcDispDamageRatio()
	{
		// Floors the product as a percentage, then swaps 0 for 1 so the division below never divides by zero. For
		// example, 0.005 * 1.0 gives 0.5 percent, which floors to 0 and becomes 1.
		int ratio = (int)Mathf.FloorToInt( _resistDamageRatio * _slayerDamageRatio * 100.0f );
		return ratio == 0 ? 1 : ratio;
	}

	// ダメージ表示用の基礎ダメージを更新する
	public void updateDispBaseDamageValue()
	{
		// For example, a value of 300 with a ratio of 100 percent and m_totalNumCombo of 3 gives 100. This
		// must be called again after value or a ratio changes.
		_dispBaseDamageValue = (int)Mathf.FloorToInt( (float)_value * 100.0f / calcDispDamageRatio() / m_totalNumCombo );
	}

	/// <summary>
	/// Set only by updateDispBaseDamageValue and setMultiParam. It stays 0 until one of them runs.
	/// </summary>
	public int m_dispBaseDamageValue { get { return _dispBaseDamageValue; } private set { _dispBaseDamageValue = value; } }

	public bool m_bMetalDamage { get; set; } // メタル傷が効いているかどうか
}
