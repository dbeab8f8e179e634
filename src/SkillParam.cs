/*
 * Holds one skill's battle data read from an XML node and answers questions about it. setXmlData
 * must run first: it fills the private fields after the base AbilityParam has read its own part,
 * and every getter here only returns or interprets those fields. The target code in _bound drives
 * the targeting predicates and indexes _aBoundMessageId for m_boundText. _hierarchy, _category,
 * _id, the resist ids and the condition list decide the two icon paths built by
 * _registIconFileName. The m_bWeakOf properties group resist ids into ailment, debuff and seal
 * families.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillParam : AbilityParam {

	/// <summary>
	/// Builds a fresh list on every read, so callers may change it freely; only skill ids 84 and 85
	/// get the extra entry 249, and every other id yields an empty list.
	/// </summary>
	public ArrayList m_aAdditionalSe{
		get{
			ArrayList list = new ArrayList();
			
			switch(m_id)
			{
				case 84: //間違った必殺技
				case 85: //真・間違った必殺技
					list.Add(249);
				break;
			}
			return list;
		}
	}
	
	/// <summary>
	/// Backing fields, written only by setXmlData and exposed read-only below; until setXmlData
	/// runs they hold zero, false or 0f.
	/// </summary>
	private int		_hitEffectType;
	private int		_effAction;
	private int		_reflect;
	private int		_reflectType;
	private int		_bound;
	private int		_distance;
	private int		_category;
	private int		_orbit;
	private bool	_bReversible;
	private int		_damageType;
	private int		_expendMp;
	private int		_needMp;
	private int		_mpType;
	private int		_numAtkMin;
	private int		_numAtkMax;
	private int		_enchantTurn;
	private float	_enchantSec;
	private int		_seStart;
	private int		_seMy;
	private int		_seBullet;
	private int		_seAction;
	private int		_seHit;
	private float	_learnPer;
	private float	_learnMaxPer;
	private float	_critical;
	
	
	public int		m_hitEffectType	{ get { return this._hitEffectType; } }
	public int		m_effAction		{ get { return this._effAction;		} }
	public int		m_reflect		{ get { return this._reflect;		} }
	public override int		m_reflectType	{ get { return this._reflectType;	} }
	public int		m_bound			{ get { return this._bound;			} }
	public int		m_distance		{ get { return this._distance;		} }
	public int		m_category		{ get { return this._category;		} }
	public int		m_orbit			{ get { return this._orbit;			} }
	public bool		m_bReversible	{ get { return this._bReversible;	} }
	public int		m_damageType	{ get { return this._damageType;	} }
	public int		m_expendMp		{ get { return this._expendMp;		} }
	public int		m_needMp		{ get { return this._needMp;		} }
	public int		m_mpType		{ get { return this._mpType;		} }
	public int		m_numAtkMin		{ get { return this._numAtkMin;		} }
	public int		m_numAtkMax		{ get { return this._numAtkMax;		} }
	public int		m_enchantTurn	{ get { return this._enchantTurn;	} }
	public float	m_enchantSec	{ get { return this._enchantSec;	} }
	public int		m_seStart		{ get { return this._seStart;		} }
	public int		m_seMy			{ get { return this._seMy;			} }
	public int		m_seBullet		{ get { return this._seBullet;		} }
	public int		m_seAction		{ get { return this._seAction;		} }
	public int		m_seHit			{ get { return this._seHit;			} }
	public float	m_learnPer		{ get { return this._learnPer;		} }
	public float	m_learnMaxPer	{ get { return this._learnMaxPer;	} }
	public float	m_critical		{ get { return this._critical;		} }
	
	/// <summary>
	/// Always true for every skill; nothing here depends on the loaded data.
	/// </summary>
	public bool		m_bPassiveValid	{	//効果が発生するスキルか
		get{
			return true;
		}
	}

	/// <summary>
	/// True only for bounds 0, 2, 8 and 9. Bounds 15 and 16 pass m_bNeedTarget but not this, so for
	/// them a target is needed while this returns false.
	/// </summary>
	public virtual bool	m_bNeedSingleTarget {
		get {
			switch(this._bound)
			{
				case 0: //敵味方単体
				case 2: //敵単体
				case 8: //味方単体
				case 9: //味方瀕死単体
					return true;
				default:
				break;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Adds 5, 15 and 16 to the single-target codes; whole-side codes such as 3 or 11, and code 12,
	/// return false.
	/// </summary>
	public virtual bool	m_bNeedTarget {
		get {
			switch(this._bound)
			{
				case 0: //敵味方単体
				case 2: //敵単体
				case 5: //敵３～４体
				case 8: //味方単体
				case 9: //味方瀕死単体
				case 15://ランダム2回攻撃
				case 16://ランダム3回攻撃
					return true;
				default:
				break;
			}
			return false;
		}
	}
	
	/// <summary>
	/// True for the codes that can land on the user's own side: 0, 1, 7, 8, 9, 10, 11 and 14. Codes
	/// 0 and 11 are also true in isBoundRival, so callers cannot treat the two predicates as
	/// opposites.
	/// </summary>
	public virtual bool	isBoundFriend() {
		switch(this._bound)
		{
			case 0: //敵味方単体
			case 1: //自分全体
			case 7: //味方生存全体
			case 8: //味方単体
			case 9: //味方瀕死単体
			case 10: //味方瀕死全体
			case 11: //敵味方全体
			case 14: //死体味方全体
				return true;
			default:
			break;
		}
		return false;
	}

	/// <summary>
	/// Bound 0 is listed here as well as in isBoundFriend, so it reads as both sides.
	/// </summary>
	public virtual bool	isBoundRival() {
		// Every code not listed, including 1, 7 to 10, 12 and 14, returns false.
		switch(this._bound)
		{
			case 2:  //敵単体
			case 3:  //敵全体
			case 4:  //敵２体
			case 5:  //敵３～４体
			case 6:  //敵２～４体
			case 0:  //敵味方単体
			case 11: //敵味方全体
			case 13: //死体敵味方全体
			case 15: //ランダム2回攻撃
			case 16: //ランダム3回攻撃
				return true;
			default:
			break;
		}
		return false;
	}
	
	/// <summary>
	/// Lists every code from 0 to 16 except 9 and 12, so only those two and codes outside that
	/// range give false.
	/// </summary>
	public virtual bool	isBoundAlive() {
		switch(this._bound)
		{
			case 0:  //敵味方単体
			case 1:  //自分全体
			case 2:  //敵単体
			case 3:  //敵全体
			case 4:  //敵２体
			case 5:  //敵３～４体
			case 6:  //敵２～４体
			case 7:  //味方生存全体
			case 8:  //味方生存単体
			case 10: //味方瀕死全体
			case 11: //敵味方全体
			case 13: //死体敵味方全体
			case 14: //死体味方全体
			case 15: //ランダム2回攻撃
			case 16: //ランダム3回攻撃
				return true;
			default:
			break;
		}
		return false;
	}
	
	/// <summary>
	/// True only for 9 and 10; 10 also passes isBoundAlive while 9 does not.
	/// </summary>
	public virtual bool	isBoundRivivable() {
		switch(this._bound)
		{
			case 9:  //味方瀕死単体
			case 10: //味方瀕死全体
				return true;
			default:
			break;
		}
		return false;
	}
	
	/// <summary>
	/// The single-target codes 0, 2, 8 and 9 return false, as do 13 and 14.
	/// </summary>
	public virtual bool	isBoundTargetPlural() {
		switch(this._bound)
		{
			case 1:  //自分全体
			case 3:  //敵全体
			case 4:  //敵２体
			case 5:  //敵３～４体
			case 6:  //敵２～４体
			case 10: //味方瀕死全体
			case 11: //敵味方全体
			case 15: //ランダム2回攻撃
			case 16: //ランダム3回攻撃
				return true;
			default:
			break;
		}
		return false;
	}

	/// <summary>
	/// Both icon properties use one builder; the flag picks resist1 with condition slot 0, or
	/// resist2 with slot 1.
	/// </summary>
	public string m_regist1IconFileName {
		get {
			return _registIconFileName(true);
		}
	}
	public string m_regist2IconFileName {
		get {
			return _registIconFileName(false);
		}
	}

	/// <summary>
	/// Indexed by a resist id from _resist1 or _resist2, so valid ids run 0 to 27; entry 7 is empty
	/// and yields no icon. The m_bWeakOf groups use the same ids.
	/// </summary>
	private static readonly string[] _aRegistIconFileName = {
		"mera.png", //GameCommon.ELEMENT_HONOO
		"io.png", //GameCommon.ELEMENT_KOORI
		"bagi.png", //GameCommon.ELEMENT_DENKI
		"hyado.png", //GameCommon.ELEMENT_KAZE
		"dein.png", //GameCommon.ELEMENT_IWA
		"doruma.png", //GameCommon.ELEMENT_INTON
		"gira.png", //GameCommon.ELEMENT_HOSHI
		string.Empty, //GameCommon.ELEMENT_NONE
		"breathFire.png", //GameCommon.ELEMENT_BREATH_FLAME
		"breathIce.png", //GameCommon.ELEMENT_BREATH_BLIZARD
		"sealTaigi.png", //GameCommon.ELEMENT_SEAL_TAIGI
		"sealZangeki.png", //GameCommon.ELEMENT_SEAL_ZANGEKI
		"sealBreath.png", //GameCommon.ELEMENT_SEAL_BREATH
		"sealDance.png", //GameCommon.ELEMENT_SEAL_MAI,
		"rukani.png", //GameCommon.ELEMENT_RUKANI
		"bomie.png", //GameCommon.ELEMENT_BOMIE
		"fool.png", //GameCommon.ELEMENT_FOOL
		"magicHack.png", //GameCommon.ELEMENT_MAGIC_HACK,
		"zaki.png", //GameCommon.ELEMENT_ZAKI
		"manusa.png", //GameCommon.ELEMENT_MANUSA
		"poison.png", //GameCommon.ELEMENT_POISON
		"mahotora.png", //GameCommon.ELEMENT_MAHOTORA,
		"mahoton.png", //GameCommon.ELEMENT_MAHOTON
		"confusion.png", //GameCommon.ELEMENT_CONFUSION
		"terrify.png", //GameCommon.ELEMENT_TERRIFY
		"paralysis.png", //GameCommon.ELEMENT_PARALYSIS
		"sleep.png", //GameCommon.ELEMENT_SLEEP
		"down.png", //GameCommon.ELEMENT_WEAKEN
	};
	
	/// <summary>
	/// Returns "skillIcon/" plus a file name, or an empty string. For hierarchy 1 to 5 a special
	/// case is tried first; any case that leaves s empty falls through to the resist icon below.
	/// </summary>
	private string _registIconFileName(bool bResist1) {
		string s = string.Empty;
		int iIconId = bResist1 ? this._resist1 : this._resist2;
		int iFilterId = bResist1 ? 0 : 1;
		switch(this._hierarchy)
		{
			case 1: //シングル
			case 2: //ペア
			case 3: //ベータ
			case 4: //アルファ
			case 5: //キング
				// Checked in this order, so id 198 wins over its category, and categories 2, 4 and
				// 3 win over any condition. Ids 188 and 189 get nothing from this step. The fixed
				// icons go to the first slot only.
				if(this._id == 188 || this._id == 189){
				}else if(this._id == 198){//全員のかばうを解除:黒い霧にする
					s = bResist1 ? "kuroikiri.png" : string.Empty;
				}else if(this._category == 2){ //HP回復イコンひとつ
					s = bResist1 ? "typeHeal.png" : string.Empty;
				}else if(this._category == 4){
					s = bResist1 ? "typeRefresh.png" : string.Empty;
				}else if(this._category == 3){ //蘇生イコンひとつ
					s = bResist1 ? "typeRevival.png" : string.Empty;
				}else if(iFilterId < m_aConditionId.Count && m_aConditionId[iFilterId] != null){
					int iConditionId = AScomp.toInt(m_aConditionId[iFilterId]);
					if(   iConditionId >= 0
					   && iConditionId < _aaConditionIconFileName.Count
					  ){
						string[] aIconFileName = _aaConditionIconFileName[iConditionId];
						// Power 1 picks column 0 and power 2 picks column 1; for example condition
						// 13 at power 2 gives rukani_lv2.png. Power 0 or above 2, or an empty
						// cell, leaves s empty.
						int iIndex = m_conditionPower - 1;
						if(iIndex >= 0 && iIndex < aIconFileName.Length){
							s = aIconFileName[iIndex];
							break;
						}
					}
				}
			break;
		}
		// Fallback for every case that left s empty, including the second slot of the fixed-icon
		// cases. A negative resist id means no icon, and ids must stay below 28 to index the
		// table.
		if(string.IsNullOrEmpty(s) && iIconId >= 0){
			s = _aRegistIconFileName[iIconId];
		}
		// The folder prefix is added only when a name was found, so callers can test the result
		// for empty.
		return string.IsNullOrEmpty(s) ? string.Empty : "skillIcon/" + s;
	}

	/// <summary>
	/// True when either resist id is 17, 19, 20 or 23 to 27; for example a resist1 of 26, sleep.png
	/// in _aRegistIconFileName, makes it true.
	/// </summary>
	public bool	m_bWeakOfAlimet {
		get {
			return (	_isWeakOf(17)
					 || _isWeakOf(19)
					 || _isWeakOf(20)
					 || _isWeakOf(23)
					 || _isWeakOf(24)
					 || _isWeakOf(25)
					 || _isWeakOf(26)
					 || _isWeakOf(27)
					);
		}
	}
	
	/// <summary>
	/// Resist ids 14 to 16, the rukani, bomie and fool entries of _aRegistIconFileName.
	/// </summary>
	public bool m_bWeakOfDebuff {
		get {
			return (	_isWeakOf(14)
					 || _isWeakOf(15)
					 || _isWeakOf(16)
					);
		}
	}

	/// <summary>
	/// Resist ids 10 to 13, the four seal icons, plus 22, the mahoton entry.
	/// </summary>
	public bool m_bWeakOfSeal{
		get {
			return (	_isWeakOf(10)
					 || _isWeakOf(11)
					 || _isWeakOf(12)
					 || _isWeakOf(13)
					 || _isWeakOf(22)
					 );
		}
	}

	/// <summary>
	/// Both slots count equally: a match in either one is enough.
	/// </summary>
	private bool _isWeakOf(int resist)
	{
		return resist == this.m_resist1 || resist == this.m_resist2;
	}
	

	/// <summary>
	/// Rows are indexed by condition id 0 to 33 and columns by m_conditionPower minus one. Empty
	/// cells, such as all of rows 0, 29 and 30, make _registIconFileName fall back to the resist
	/// icon.
	/// </summary>
	private static readonly List<string[]> _aaConditionIconFileName = new List<string[]>{
		new string[]{ string.Empty,			string.Empty },			//GameCommon.CONDITION_NONE = 0;
		new string[]{ "poison.png",			string.Empty },			//GameCommon.CONDITION_POISON_WEAK = 1;
		new string[]{ "poison.png",			string.Empty },			//GameCommon.CONDITION_POISON = 2;
		new string[]{ "paralysis.png",		string.Empty },			//GameCommon.CONDITION_PARALYSIS = 3;
		new string[]{ "confusion.png",		string.Empty },			//GameCommon.CONDITION_CONFUSION = 4;
		new string[]{ "sleep.png",			string.Empty },			//GameCommon.CONDITION_SLEEP = 5;
		new string[]{ "sealTaigi.png",		string.Empty },			//GameCommon.CONDITION_SEAL_TAIGI = 6;
		new string[]{ "sealZangeki.png",	string.Empty },			//GameCommon.CONDITION_SEAL_ZANGEKI = 7;
		new string[]{ "sealBreath.png",		string.Empty },			//GameCommon.CONDITION_SEAL_BREATH = 8;
		new string[]{ "sealDance.png",		string.Empty },			//GameCommon.CONDITION_SEAL_MAI = 9;
		new string[]{ "terrify.png",		string.Empty },			//GameCommon.CONDITION_TERRIFY = 10;
		new string[]{ "terrify.png",		string.Empty },			//11
		new string[]{ "down.png",			"down_lv2.png" },		//GameCommon.CONDITION_WEAK_SOME = 12;
		new string[]{ "rukani.png",			"rukani_lv2.png" },		//GameCommon.CONDITION_RUKANI = 13;
		new string[]{ "bomie.png",			"bomie_lv2.png" },		//GameCommon.CONDITION_BOMIE = 14;
		new string[]{ "fool.png",			"fool_lv2.png" },		//GameCommon.CONDITION_FOOL = 15;
		new string[]{ "manusa.png",			string.Empty },			//GameCommon.CONDITION_MANUSA = 16;
		new string[]{ "mahoton.png",		string.Empty },			//GameCommon.CONDITION_MAHOTON = 17;
		new string[]{ "magicHack.png",		string.Empty },			//GameCommon.CONDITION_MAGIC_HACK = 18;
		new string[]{ "typeHeal.png",		string.Empty },			//GameCommon.CONDITION_HEAL = 19;
		new string[]{ "typeRevival.png",	string.Empty },			//GameCommon.CONDITION_REVIVAL = 20;
		new string[]{ "baikiruto.png",		"baikiruto_lv2.png" },	//GameCommon.CONDITION_BAIKIRUTO = 21;
		new string[]{ "sukara.png",			"sukara_lv2.png" },		//GameCommon.CONDITION_SUKARA = 22;
		new string[]{ "piorimu.png",		"piorimu_lv2.png" },	//GameCommon.CONDITION_PIORIMU = 23;
		new string[]{ "inte.png",			"inte_lv2.png" },		//GameCommon.CONDITION_INTE = 24;
		new string[]{ "mahocanta.png",		string.Empty },			//GameCommon.CONDITION_MAHOCANTA = 25;
		new string[]{ "attcanta.png",		string.Empty },			//GameCommon.CONDITION_ATTCANTA = 26;
		new string[]{ "foobaha.png",		"foobaha.png" },		//GameCommon.CONDITION_FOOBAHA = 27;
		new string[]{ "magicbarrier.png",	"magicbarrier.png" },	//GameCommon.CONDITION_MAGICBARRIER = 28;
		new string[]{ string.Empty,			string.Empty },			//GameCommon.CONDITION_AURES = 29;
		new string[]{ string.Empty,			string.Empty },			//GameCommon.CONDITION_ABSORB = 30;
		new string[]{ "guard.png",			string.Empty },			//GameCommon.CONDITION_GUARD = 31;
		new string[]{ "mamorinokiri.png",	string.Empty },			//GameCommon.CONDITION_MAMORINOKIRI = 32;
		new string[]{ "kuroikiri.png",		string.Empty },			//GameCommon.CONDITION_KUROIKIRI = 33;
	};
	
	/// <summary>
	/// Indexed directly by _bound, so bound must lie in 0 to 16; the -1 at 12 marks a code with no
	/// text.
	/// </summary>
	private static readonly int[] _aBoundMessageId = {
		2604, //敵味方単体 = 0;
		2605, //自分全体 = 1;
		2606, //敵単体 = 2;
		2607, //敵全体 = 3;
		2608, //敵２体 = 4;
		2609, //敵３～４体 = 5;
		2610, //敵２～４体 = 6;
		2611, //味方生存全体 = 7;
		2612, //味方単体 = 8;
		2613, //味方瀕死単体 = 9;
		2614, //味方瀕死全体 = 10;
		2615, //敵味方全体 = 11;
		-1,   //12
		2616, //死体敵味方全体 = 13;
		2617, //死体味方全体 = 14;
		2618, //ランダム2回攻撃 = 15;
		2619, //ランダム3回攻撃 = 16;
	};
	
	public string m_boundText {
		get {
			// A negative id returns empty without calling MessageManager; for example bound 3
			// looks up message 2607.
			int iMessageId = _aBoundMessageId[this._bound];
			return iMessageId < 0 ? string.Empty : MessageManager.getInstance().getMessage(iMessageId);
		}
	}

	/**
	*  @brief SkillParamのデータをセットする
	*/
	public override void setXmlData(XMLNode skillXml) {
		// The base part goes first, because the icon and weakness logic reads inherited fields
		// such as _id, _hierarchy and the resist ids.
		base.setXmlData(skillXml);
		this._hitEffectType			= ZnUtils.getXmlAttrInt(skillXml["@hitEffect"]);
		this._effAction				= ZnUtils.getXmlAttrInt(skillXml["@effAction"]);
		this._reflect				= ZnUtils.getXmlAttrInt(skillXml["@reflection"]);
		this._reflectType			= ZnUtils.getXmlAttrInt(skillXml["@refType"]);
		this._bound					= ZnUtils.getXmlAttrInt(skillXml["@bound"]);
		this._distance				= AScomp.toInt(skillXml["@distance"]);
		this._category				= ZnUtils.getXmlAttrInt(skillXml["@category"]);
		this._orbit					= ZnUtils.getXmlAttrInt(skillXml["@orbit"]);
		// Any nonzero reversible value counts as true.
		this._bReversible			= AScomp.toInt(skillXml["@reversible"]) == 0 ? false : true;
		this._damageType			= ZnUtils.getXmlAttrInt(skillXml["@damageType"]);
		// A special text value in expendMp is stored as 0 instead of being passed to AScomp.toInt,
		// so through m_expendMp it reads the same as a zero cost.
		if(AScomp.toString(skillXml["@expendMp"]) == "残り半分"){
			this._expendMp = 0;
		}else{
			this._expendMp = AScomp.toInt(skillXml["@expendMp"]);
		}
		this._needMp				= AScomp.toInt(skillXml["@needMp"]);
		this._mpType				= ZnUtils.getXmlAttrInt(skillXml["@mpType"]);
		this._numAtkMin				= ZnUtils.getXmlAttrInt(skillXml["@numAtkMin"]);
		this._numAtkMax				= ZnUtils.getXmlAttrInt(skillXml["@numAtkMax"]);
		this._enchantTurn			= ZnUtils.getXmlAttrInt(skillXml["@enchantScale"]);
		this._enchantSec			= AScomp.toFloat(skillXml["@enchantSec"]);
		this._seStart				= ZnUtils.getXmlAttrInt(skillXml["@se_start"]);
		this._seMy					= ZnUtils.getXmlAttrInt(skillXml["@se_my"]);
		this._seBullet				= ZnUtils.getXmlAttrInt(skillXml["@se_bullet"]);
		this._seAction				= ZnUtils.getXmlAttrInt(skillXml["@se_action"]);
		this._seHit					= ZnUtils.getXmlAttrInt(skillXml["@se_hit"]);
		this._learnPer				= AScomp.toFloat(skillXml["@learnPer"]);
		this._learnMaxPer			= AScomp.toFloat(skillXml["@learnMaxPer"]);
		this._critical				= AScomp.toFloat(skillXml["@critical"]);
		// Only the exact lowercase text true sets the flag; any other text, such as True, leaves
		// it false.
		this._bTraitHierarchy		= (skillXml["@bTraitHierarchy"].ToString() == "true") ? true : false;
	}
}
